using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Headers
{
    /// <summary>
    /// Size must be set to the marshalled size before the struct is passed in. All fields here are
    /// private, so nothing shown in this file sets it.
    /// </summary>
    [ StructLayout (LayoutKind.Sequential) ]
    internal struct SP_DRVINSTALL_PARAMS 
    {
        // This field is the size of the structure
        private int                 Size;       
        
        // This field is for the drivers who wants to rank to compete to get installed
        // as the device's driver. Any nonzero value is in lower-to-higher order. 
        // 0 value will use default ranking (4). There is no way to retrieve back the rank
        // this api had set.
        private uint                Rank;       
        private uint                Flags;      // (See DNF_XXX)
        /// <summary>
        /// Pointer-sized value, so the struct layout differs between 32-bit and 64-bit processes.
        /// </summary>
        private nuint               PrivateData;
        private uint                Reserved;
    }
}
