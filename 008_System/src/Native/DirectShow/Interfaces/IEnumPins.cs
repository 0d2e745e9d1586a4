using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow
{
    /// <summary>
    /// Enumerates pins on a filter. To receive this interface, call the IBaseFilter::EnumPins method.
    /// </summary>
    [ComImport, ComVisible(true),
    Guid("56A86892-0AD4-11CE-B03A-0020AF0BA770"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumPins
    {
        /// <summary>
        /// Retrieves the next cPins pins in the enumeration sequence.
        /// </summary>
        /// <param name="cPins">Number of pins to retrieve.</param>
        /// <param name="ppPins">Receives a pointer to the IPin interface of the requested pin.</param>
        /// <param name="pcFetched">Receives the actual number of pins retrieved.</param>
        /// <returns>
        /// S_OK. The method retrieved the requested number of items in the sequence.
        /// S_FALSE. The number of items in the sequence was less than the number 
        /// requested. Use the result of pcFetched to see how many items were retrieved.
        /// E_POINTER. An invalid pointer was specified in one or both of the
        /// ppPin and pcFetched parameters.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Next(
            [In] int cPins,
            [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IPin[] ppPins,
            [In] IntPtr pcFetched);

        /// <summary>
        /// Skips over one or more pins in the enumeration sequence.
        /// </summary>
        /// <param name="cPins">The number of pins to be skipped.</param>
        /// <returns>
        /// NOERROR. The method skipped the requested number of items in the sequence.
        /// S_FALSE. The number of items in the sequence was less than the number 
        /// requested. Use the pcFetched parameter to see how many items were retrieved.
        /// </returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Skip(
            [In] int cPins);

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
        int Clone(out IEnumPins ppEnum);
    }
}
