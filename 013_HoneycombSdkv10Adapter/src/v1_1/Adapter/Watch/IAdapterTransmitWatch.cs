namespace Honeycomb.Sdk.v1_1.Adapter.Watch
{
    using System;
    using System.Threading.Tasks;
    using v1_0;
    using v1_0.Adapter.Application.Progress;

    public interface IAdapterTransmitWatch : IAdapter
    {
        event EventHandler WatchActivated;
        event EventHandler WatchDeactivated;

        /// <summary>
        /// The watch, as a task that is not started yet; it ends after Stop.
        /// </summary>
        Task Start(IProgress<IProgressProvider> i_Progress);
        void Stop();
    }
}
