using System;
using System.Runtime.InteropServices;

namespace System.Native
{
    /// <summary>
    /// Field order and sizes mirror the native structure, so adding, removing or reordering fields
    /// breaks the marshalled layout.
    /// </summary>
    internal struct SHACTIVATEINFO
        {
        public uint Size;
        public IntPtr LastFocus;
        public uint SipUp;
        public uint SipOnDeactivation;
        [MarshalAs(UnmanagedType.Bool)]
        public bool Active;
        private uint Reserved;

        public static SHACTIVATEINFO Create()
            {
            var info = new SHACTIVATEINFO();
            // Size must be the marshalled size of the whole struct, including the private field.
            info.Size = (uint)Marshal.SizeOf(typeof(SHACTIVATEINFO));
            info.SipUp = 1;
            info.SipOnDeactivation = 1;
            info.Active = true;
            info.Reserved = 29;
            return info;
            }
        }
}
