/*
 * Progress report extension flagging whether the machine is online.
 */
using System;

namespace Honeycomb.Sdk.v1_0.Adapter.Application.Progress.Extensions
{
    public interface IProgressMachineOnline : IProgressProvider
    {
        bool IsMachineOnline { get; set; }
    }
}
