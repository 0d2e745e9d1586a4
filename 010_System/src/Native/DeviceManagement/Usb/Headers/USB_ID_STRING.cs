/*
 * Language-tagged string; with default layout, two padding bytes follow LanguageId, and Buffer
 * marshals inline as 255 ANSI characters.
 */
namespace System.Native.DeviceManagement.Usb.Headers
{
    using System;
    using System.Runtime.InteropServices;
    
    internal struct USB_ID_STRING
    {
        public ushort LanguageId;
        public int LengthInBytes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0xff)]
        public string Buffer;
    }
}
