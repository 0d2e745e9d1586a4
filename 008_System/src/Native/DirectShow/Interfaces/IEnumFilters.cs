using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    /// <summary>
    /// Enumerates the filters in a filter graph. To receive this interface, 
    /// call the IGraphBuilder::EnumFilters method
    /// </summary>
    [ComImport, ComVisible(true),
    Guid("56A86893-0AD4-11CE-B03A-0020AF0BA770"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumFilters
    {
        /// <summary>
        /// Retrieves the next cFilters filters in the enumeration sequence. It also retrieves 
        /// the actual number of filters returned. 
        /// </summary>
        /// <param name="cFilters">Number of filters to be returned.</param>
        /// <param name="ppFilter">Receives a pointer to the IBaseFilter interface of the requested filter</param>
        /// <param name="pcFetched">Receives the actual number of filters retrieved. </param>
        /// <returns>
        /// S_OK. The method retrieved the requested number of items in the sequenc.
        /// S_FALSE. The number of items in the sequence was less than the number 
        /// requested. Use the pcFetched parameter to see how many items were retrieved.
        /// E_POINTER. An invalid pointer was specified in either  the ppFilter parameter or 
        /// the pcFetched parameter. ppFilter must not be null, and pcFetched must not be either, 
        /// nor may they point to an invalid pointer such as an uninitialized buffer variable. 
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Next(
            [In] int cFilters,
            [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IBaseFilter[] ppFilter,
            [In] IntPtr pcFetched);

        /// <summary>
        /// Skips over a specified number of filters in the enumeration sequence. 
        /// </summary>
        /// <param name="cFilters">Number of filters to skip.</param>
        /// <returns>
        /// NOERROR. The method skipped the requested number of items in the sequence.
        /// S_FALSE. The number of items in the sequence was less than the number 
        /// requested. Use the pcFetched parameter to see how many items were retrieved.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Skip(
            [In] int cFilters);

        /// <summary>
        /// Resets the enumeration sequence to the beginning. 
        /// </summary>
        /// <returns>
        /// S_OK. The enumeration state was successfully reset.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Reset();

        /// <summary>
        /// Creates a new enumerator that has the same enumeration state as the current enumerator.
        /// </summary>
        /// <param name="ppEnum">Receives a pointer to the new enumerator.</param>
        /// <returns>
        /// NOERROR. The enumerator was successfully copied.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Clone(out IEnumFilters ppEnum);
    }
}
