/*
 * Contract for creating and editing measurement routine files. A routine can be created empty,
 * copied from another routine, built from an IFileCAD alone or built from an inspection plan. It
 * can be edited with or without an IFileCAD. Every method resolves to a flag paired with a string
 * and accepts an optional nullable cancellation token and progress sink.
 */
namespace Honeycomb.Sdk.v1_0.Adapter.Application
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Service.Nodes;
    using Progress;

    public interface IApplicationMeasurementRoutine : IAdapterApplication, IAdapter
    {
        Task<Tuple<bool, string>> Create(IFileMeasurementRoutine i_File, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        /// <summary>
        /// The target routine comes first, then the source routine, then the IFileCAD.
        /// </summary>
        Task<Tuple<bool, string>> CreateFromMeasurmentRoutine(IFileMeasurementRoutine i_File, IFileMeasurementRoutine i_FileFrom, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<Tuple<bool, string>> CreateFromCad(IFileMeasurementRoutine i_File, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        /// <summary>
        /// Here the source plan comes before the IFileCAD, unlike
        /// IApplicationInspectionPlan.CreateFromInspectionPlan, where the IFileCAD is second and
        /// the source plan third.
        /// </summary>
        Task<Tuple<bool, string>> CreateFromInspectionPlan(IFileMeasurementRoutine i_File, IFileInspectionPlan i_From, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<Tuple<bool, string>> Edit(IFileMeasurementRoutine i_File, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
        Task<Tuple<bool, string>> EditWithCad(IFileMeasurementRoutine i_File, IFileCAD i_CADFile, CancellationToken? i_CancellationToken = null, IProgress<IProgressProvider> i_Progress = null);
    }
}
