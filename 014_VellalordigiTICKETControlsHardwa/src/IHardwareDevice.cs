using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Hardware
{
    /// <summary>
    /// A device found by a provider: its state flags and how many users hold it.
    /// </summary>
    public interface IHardwareDevice : IDisposable
    {
        HardwareStates DeviceState { get; }

        int AllocationCount { get; }

        event EventHandler<ValueChangedFromEventArgs<HardwareStates>> DeviceStateChanged;

        bool TryAllocate();

        bool TryUnallocate();

        void RefreshDeviceState();
    }
}
