/*
 * Contract for creating and editing inspection plan files. A plan is created either fresh with an
 * IFileCAD or from an existing plan, and edited with or without an IFileCAD. Each method resolves
 * to a flag paired with a string and takes the optional nullable cancellation token and progress
 * sink.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Service.Nodes;
    using Progress;

    public interface IApplicationInspectionPlan : IAdapterApplication, IAdapter
    {
        Task<Tuple<bool, string>> Create(IFileInspectionPlan i_File, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        /// <summary>
        /// i_File is the target and i_From the source plan, and the IFileCAD comes second.
        /// i_CADFile has no default value, so callers must always pass it, even when it is null.
        /// </summary>
        Task<Tuple<bool, string>> CreateFromInspectionPlan(IFileInspectionPlan i_File, IFileCAD i_CADFile, IFileInspectionPlan i_From, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<Tuple<bool, string>> Edit(IFileInspectionPlan i_File, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<Tuple<bool, string>> EditWithCad(IFileInspectionPlan i_File, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
