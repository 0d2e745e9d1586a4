/*
 * Mirrors a SetupAPI driver-detail record for marshalling, with the fields in native order.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Headers
{
    [ StructLayout (LayoutKind.Sequential) ] 
    internal struct SP_DRVINFO_DETAIL_DATA  
    {
        public int                  Size;                       
        public System.Runtime.InteropServices.
            ComTypes.FILETIME       InfDate;                    
        public uint                 CompatIDsOffset;            
        public uint                 CompatIDsLength;            
        /// <summary>
        /// nuint is pointer-sized, so the offsets of all later fields differ between 32-bit and
        /// 64-bit processes.
        /// </summary>
        public nuint                Reserved;                   
        /// <summary>
        /// The struct sets no CharSet, so these ByValTStr strings marshal as ANSI, one byte per
        /// character.
        /// </summary>
        [ MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256) ]
        public string               SectionName;                
        [ MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260) ]
        public string               InfFileName;                
        [ MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256) ]
        public string               DrvDescription;
        [ MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1) ]
        public string               HardwareID;
    }
}
