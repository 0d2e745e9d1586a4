using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow.Interfaces
{
    /// <summary>
    /// Enumerates the media types that a pin suggests. To receive this interface, 
    /// call the IPin::EnumMediaTypes method.
    /// </summary>
    [ComImport, ComVisible(true),
    Guid("89C31040-846B-11CE-97D3-00AA0055595A"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumMediaTypes
    {
        /// <summary>
        /// Retrieves the next cMediaTypes types in the enumeration sequence 
        /// also retrieves the actual number of media types returned.
        /// </summary>
        /// <param name="cMediaTypes">Number of media types retrieved.</param>
        /// <param name="ppMediaTypes">
        /// Receives an array of pointers to AM_MEDIA_TYPE structures, 
        /// one for each media type. The caller must allocate the array. 
        /// </param>
        /// <param name="pcFetched">Receives the actual number of media types retrieved.</param>
        /// <returns>
        /// S_OK. The method retrieved the requested number of items in the sequence.
        /// S_FALSE. The number of items in the sequence was less than the number 
        /// requested. Use the pcFetched parameter to see how many items were retrieved.
        /// E_POINTER. An invalid pointer was specified in either the ppMediaTypes or 
        /// pcFetched parameter.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Next(
            [In] int cMediaTypes,
            out IntPtr ppMediaTypes,
            out int pcFetched);

        /// <summary>
        /// Skips over one or more media types in the enumeration sequence.
        /// </summary>
        /// <param name="cMediaTypes">The number of media types to be skipped.</param>
        /// <returns>
        /// NOERROR. The method skipped the requested number of items in the sequence.
        /// S_FALSE. The number of items in the sequence was less than the number 
        /// requested. Use the pcFetched parameter to see how many items were retrieved.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Skip(
            [In] int cMediaTypes);

        /// <summary>
        /// Resets the enumeration sequence to the beginning.
        /// </summary>
        /// <returns>
        /// S_OK. The enumeration state was successfully reset.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Reset();

        /// <summary>
        /// Creates a new enumerator that has the same enumeration state as the current enumerator.
        /// </summary>
        /// <param name="ppEnum">Receives a pointer to the new enumerator interface.</param>
        /// <returns>
        /// NOERROR. The enumerator was successfully copied.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Clone(out IEnumMediaTypes ppEnum);
    }
}
