using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    /// <summary>
    /// Specifies the file name that the filter writes to. This interface is implemented by a number of 
    /// DirectShow filters to control where they write data.
    /// </summary>
    [ComImport, ComVisible(true),
    Guid("A2104830-7C70-11CF-8BCE-00AA00A3F1A6"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileSinkFilter
    {
        /// <summary>
        /// Sets the file name and media type for the output file. Most recorders do this automatically.
        /// </summary>
        /// <param name="pszFileName">
        /// Address of a unicode string containing the path and file name of 
        /// the output file. 
        /// </param>
        /// <param name="pmt">
        /// Address of an AM_MEDIA_TYPE structure containing the media type. 
        /// This parameter can be null.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetFileName(
            [In, MarshalAs(UnmanagedType.LPWStr)]string pszFileName,
            [In] IntPtr pmt);

        /// <summary>
        /// Gets the file name and media type for the output file.
        /// </summary>
        /// <param name="pszFileName">
        /// Pointer to a pointer to a unicode string containing the current path and name of 
        /// the output file. 
        /// </param>
        /// <param name="pmt">
        /// Pointer to an AM_MEDIA_TYPE structure containing the media type.
        /// This parameter can be null.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetCurFile(
            [MarshalAs(UnmanagedType.LPWStr)]out string pszFileName,
            [In] IntPtr pmt);
    }
}
