using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Headers
{
    /// <summary>
    /// <para>
    /// Contains information about a user-defined device broadcast event. This structure is a
    /// generic version of <see cref="DEV_BROADCAST_HDR"/> that wraps custom in formation
    /// structures.
    /// </para>
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    internal struct DEV_BROADCAST_USERDEFINED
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
        /// A zero-terminated string of char that specifies a unique string for
        /// the current event.
        /// </para>
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 255)]
        public string Name;


        /// <summary>
        /// Diagnostic text only: the size and the reserved field are left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("DeviceType: {0}, Name: {1}", DeviceType, Name);
        }
    }
}
