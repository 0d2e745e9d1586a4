/*
 * Mirrors a native structure holding a size, a focus handle and one packed 32-bit flags word. The
 * properties read and write single bits of that word. Create fills Size and sets every flag.
 */
using System;
using System.Runtime.InteropServices;

namespace System.Native
{
    internal struct SHACTIVATEINFO
        {
        public uint Size;
        public IntPtr LastFocus;
        // Native bit-fields: SipUp (bit 0), SipOnDeactivation (bit 1), Active (bit 2), Reserved (bits 3-31).
        private uint Flags;

        public uint SipUp
            {
            get { return Flags & 1u; }
            // Only bit 0 of the value is kept, so setting 3 stores 1.
            set { Flags = (Flags & ~1u) | (value & 1u); }
            }

        public uint SipOnDeactivation
            {
            get { return (Flags >> 1) & 1u; }
            // The value is cut to its low bit and then shifted into bit 1.
            set { Flags = (Flags & ~2u) | ((value & 1u) << 1); }
            }

        public bool Active
            {
            get { return (Flags & 4u) != 0; }
            set { Flags = value ? (Flags | 4u) : (Flags & ~4u); }
            }

        private uint Reserved
            {
            get { return Flags >> 3; }
            // Keeps bits 0 to 2 and places the value above them. After Create sets the three
            // flags, Flags is 7, and Reserved = 29 gives 7 | (29 << 3) = 239.
            set { Flags = (Flags & 7u) | (value << 3); }
            }

        public static SHACTIVATEINFO Create()
            {
            var info = new SHACTIVATEINFO();
            // Size is filled with the struct's own marshaled size.
            info.Size = (uint)Marshal.SizeOf(typeof(SHACTIVATEINFO));
            info.SipUp = 1;
            info.SipOnDeactivation = 1;
            info.Active = true;
            info.Reserved = 29;
            return info;
            }
        }
}
