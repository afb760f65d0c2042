namespace Beehive.Interfaces {
  using Galvonia.Messenger;
  using Galvonia.UnityBootstrap;

  /// <summary>
  ///   Contains the mediator messages to be used in the Beehive.
  /// </summary>
  public enum MediatorMessages {
    /// <summary>
    /// Member order sets each integer value, so add new members at the end.
    /// </summary>
    MeasurementRoutineDeleted,
    StopExecution
  }
}
