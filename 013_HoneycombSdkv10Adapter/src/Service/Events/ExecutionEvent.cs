namespace Honeycomb.Sdk.v1_0.Adapter.Service.Events
{
    /// <summary>
    /// Records the report of an execution.
    /// </summary>
    public abstract class ExecutionEvent : AssetEventBase
    {
        public abstract void SendReport(string i_ReportFilePath, string i_Result, string i_Failed, string i_Passed);
    }
}
