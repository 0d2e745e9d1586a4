using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    /// <summary>
    /// The IAMStreamConfig interface configures the video or audio output stream on a capture 
    /// filter. The interface also exposes methods to get the filter's capabilities. 
    /// You implement this interface if you are developing a capture filter.
    /// </summary>
    [ComImport, ComVisible(true),
    Guid("C6E13340-30AC-11d0-A18C-00A0C9118956"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMStreamConfig
    {
        /// <summary>
        /// Sets the data format of the output pin.
        /// </summary>
        /// <param name="mediaType">
        /// If the pin is unconnected, the capture filter sets the format. Otherwise, the filter 
        /// uses its normal connection logic. Users can also enumerate the pin's media types. 
        /// This member defines both the directions and their limits.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SetFormat(
            [In] ref AM_MEDIA_TYPE mediaType);

        /// <summary>
        /// Retrieves the current media format on the pin.
        /// </summary>
        /// <param name="mediaType">
        /// Receives a pointer to the AM_MEDIA_TYPE structure to which the current format info will be 
        /// copied.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetFormat(
            out IntPtr mediaType);

        /// <summary>
        /// Gets the capabilities of the video stream capture device. 
        /// </summary>
        /// <param name="count">
        /// Receives the number of format capabilities that the stream supports.
        /// </param>
        /// <param name="size">
        /// Receives the size, in bytes, of the VideoStreamConfigCaps structure.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetNumberOfCapabilities(
            out int count,
            out int size);

        /// <summary>
        /// Gets the capabilities of the video stream capture device. 
        /// Caller must allocate the memory returned in the pscc parameter.
        /// </summary>
        /// <param name="index">
        /// Zero-based index into the array of capabilities (returned in the pscc parameter). 
        /// Call <see cref="GetNumberOfCapabilities"/> to get the range of values for this parameter.
        /// </param>
        /// <param name="mediaType">
        /// Receives a pointer to the AM_MEDIA_TYPE structure to which the current format info will be 
        /// copied.
        /// </param>
        /// <param name="streamConfigCaps">
        /// The caller must allocate the memory, which must be greater than or equal in size to the 
        /// third parameter "size" returned by the preceding GetNumberOfCapabilities call.
        /// </param>
        /// <returns>Returns a COM error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetStreamCaps(
            [In] int index,
            out IntPtr mediaType,
            [In] IntPtr streamConfigCaps);
    }
}
