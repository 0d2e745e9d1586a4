/*
 * Managed layout of the device information record exchanged with native device-setup calls, kept
 * sequential with 8-byte packing to match native layout.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Headers
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 8)]
    internal struct SP_DEVINFO_DATA
    {
        public int Size;
        [MarshalAs(UnmanagedType.Struct)]
        public Guid ClassGuid;
        private uint _DevInst;
        public uint DevInst { get { return _DevInst; } }
        private IntPtr Reserved;
    }
}
