/*
 * Counts how many users hold a device and mirrors that count into the CanAllocate and Allocated
 * flags of DeviceState. DeviceStateChanged is raised with the new and old state whenever the flags
 * differ. TryAllocate and TryUnallocate run under one lock, so a count and its flags always change
 * together.
 */
using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Hardware
{
    /// <summary>
    /// Keeps a device's state flags and allocation count. A device can be allocated while it is
    /// CanAllocate and fewer than MaxAllocationCount users hold it.
    /// </summary>
    public abstract class HardwareDeviceBase : Utilities.Disposable, IHardwareDevice
    {
        private readonly object _SyncRoot = new object();
        private HardwareStates _DeviceState;
        private int _AllocationCount;

        public event EventHandler<ValueChangedFromEventArgs<HardwareStates>> DeviceStateChanged;

        protected HardwareDeviceBase(HardwareStates initialState)
        {
            _DeviceState = initialState;
        }

        protected abstract int MaxAllocationCount { get; }

        public int AllocationCount
        {
            get { return _AllocationCount; }
        }

        public HardwareStates DeviceState
        {
            get { return _DeviceState; }
            protected set
            {
                var oldValue = _DeviceState;
                if (oldValue != value)
                {
                    _DeviceState = value;
                    var handler = DeviceStateChanged;
                    if (handler != null)
                    {
                        handler(this, new ValueChangedFromEventArgs<HardwareStates>(value, oldValue));
                    }
                }
            }
        }

        public virtual void RefreshDeviceState()
        {
        }

        public bool TryAllocate()
        {
            lock (_SyncRoot)
            {
                // The subclass can update its flags here before the check; the base version does
                // nothing.
                RefreshDeviceState();
                if ((DeviceState & HardwareStates.CanAllocate) == 0 || _AllocationCount >= MaxAllocationCount)
                {
                    return false;
                }

                // With MaxAllocationCount 1, the count goes from 0 to 1, Allocated is set and
                // CanAllocate is cleared, so the next call fails on the flag test.
                _AllocationCount++;
                var state = DeviceState | HardwareStates.Allocated;
                if (_AllocationCount >= MaxAllocationCount)
                {
                    state &= ~HardwareStates.CanAllocate;
                }
                // The setter raises DeviceStateChanged while the lock is still held, so handlers
                // run inside it.
                DeviceState = state;
                return true;
            }
        }

        public bool TryUnallocate()
        {
            lock (_SyncRoot)
            {
                // Releasing with no holders returns false, so the count never goes below zero.
                if (_AllocationCount == 0)
                {
                    return false;
                }

                _AllocationCount--;
                // Any release sets CanAllocate again. Allocated stays set until the last holder
                // leaves, so with a maximum of 2, a count going from 2 to 1 keeps Allocated.
                var state = DeviceState | HardwareStates.CanAllocate;
                if (_AllocationCount == 0)
                {
                    state &= ~HardwareStates.Allocated;
                }
                DeviceState = state;
                return true;
            }
        }
    }
}
