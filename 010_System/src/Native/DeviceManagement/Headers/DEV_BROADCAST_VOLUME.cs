using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Headers
{
    /// <summary>
    /// <para>
    /// Contains information about a logical volume. This structure is a
    /// specific version of the <see cref="DEV_BROADCAST_HDR"/> structure for
    /// volumes.
    /// </para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    internal struct DEV_BROADCAST_VOLUME
    {
        /// <summary>
        /// <para>
        /// The size of this structure, in bytes.
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public int Size;

        /// <summary>
        /// <para>
        /// The device type – this member must be the first member after the size member
        /// of all device broadcast structures.
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public DBT_DEVTYP DeviceType;

        /// <summary>
        /// <para>
        /// Reserved.
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        private uint Reserved;

        /// <summary>
        /// <para>
        /// A bitmask that specifies the drive letter(s) for the affected volume(s), where
        /// bit 0 corresponds to drive A, bit 1 corresponds to drive B, and so forth.
        /// </para>
        /// <para>
        /// For example, if the volume(s) specified by this structure are assigned drive
        /// letters D, E, and F, then this parameter contains the hexadecimal value
        /// 0x0000038.
        /// </para>
        /// <para>
        /// To get the actual drive letter specified by a bit in the unit mask, compute
        /// the base letter by using the ASCII value for uppercase 'A', and add the bit
        /// position. In C/C++, this can be accomplished with the statement
        ///
        ///     cDriveLetter = ('A' + nBitPos).
        ///
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public int UnitMask;

        /// <summary>
        /// <para>
        /// A <see cref="DBTF"/> value.
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        public DBTF Flags;


        /// <summary>
        /// UnitMask is written in decimal, so drives D, E and F (bits 3, 4 and 5) show as 56 rather
        /// than 0x38. The size and the reserved field are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DeviceType: {0}, UnitMask: {1}, Flags: {2}", DeviceType, UnitMask, Flags);
        }
    }
}
