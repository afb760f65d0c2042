namespace Honeycomb.Core.Interfaces {
  /// <summary>
  /// Callers import this namespace; a namespace reaches another assembly only through a type it holds.
  /// </summary>
  internal static class NamespaceDoc {
  }
}
