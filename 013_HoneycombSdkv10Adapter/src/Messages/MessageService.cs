namespace Honeycomb.Sdk.v1_0.Adapter.Messages
{
    public enum MessageService
    {
        /// <summary>
        /// Values are implicit, so inserting a member shifts the numbers of all that follow.
        /// </summary>
        ItemSelected,
        ServiceChanged,
        LoggedIn,
        GoToTab,
        ExecutionStatus,
        StartExecution,
        ExecutionCompleted,
        /// <summary>
        /// This is a command from the device adapter that is executed in core explorer.
        /// </summary>
        UiCommandExplore,
        StartEdit,
        EditCompleted,
        ReportRecieved,
        Executing,
        Execute,
        PreventLogout
    }
}
