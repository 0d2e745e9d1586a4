using System;

namespace Vellalor.digiTICKET.Controls.Hardware
{
    [Flags]
    public enum HardwareStates
    {
        None = 0,
        Configured = 0x1,
        CanAllocate = 0x2,
        InUse = 0x4,
        Allocated = 0x8,
        Available = 0x10,
        Enabled = 0x20,
        Exists = 0x40,
        Attached = 0x80,
        Initialized = 0x100,
        Running = 0x200,
        Listening = 0x400,
        Operating = 0x800,
        DataRequested = 0x1000,
        ActiveMonitoring = 0x2000,
        Closed = 0x4000,
        Missing = 0x8000,
        InvalidOrientation = 0x10000,
        IsAvailable = Configured, // what the scanner manager keeps a scanner for: 014's devices hold Configured while they exist
        ReadyToUse = Configured | CanAllocate,
    }
}
