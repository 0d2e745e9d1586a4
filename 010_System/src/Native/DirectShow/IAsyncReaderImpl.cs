/*
 * Wraps a raw native pointer to a DirectShow IAsyncReader and forwards each interface call through
 * its vtable. Every method first checks that the wrapped pointer is set and returns E_NOINTERFACE
 * if it is not. It then asks the VTableInterface base for a delegate at the method's slot and
 * returns E_UNEXPECTED if none comes back. Otherwise it returns the native HRESULT as an int
 * rather than throwing. Out parameters are cleared before these checks, so a caller sees zero
 * values on any early return.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Native.DirectShow;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;

    [ComVisible(false)]
    public class IAsyncReaderImpl
        : VTableInterface, IAsyncReader
    {
        /// <summary>
        /// Each delegate mirrors one native method, with the interface pointer added as the first
        /// argument because COM passes the object pointer explicitly.
        /// </summary>
        private delegate Int32 BeginFlushProc(IntPtr pUnk);
        private delegate Int32 EndFlushProc(IntPtr pUnk);
        private delegate Int32 LengthProc(IntPtr pUnk, out Int64 pTotal, out Int64 pAvailable);
        private delegate Int32 RequestAllocatorProc(IntPtr pUnk, [In] IntPtr pPreferred, [MarshalAs(UnmanagedType.LPStruct), In] AllocatorProperties pProps, out IntPtr ppActual);
        private delegate Int32 RequestProc(IntPtr pUnk, [In] IntPtr pSample, [In] IntPtr dwUser);
        private delegate Int32 SyncReadAlignedProc(IntPtr pUnk, [In] IntPtr pSample);
        private delegate Int32 SyncReadProc(IntPtr pUnk, [In] Int64 llPosition, [In] Int32 lLength, [Out] IntPtr pBuffer);
        private delegate Int32 WaitForNextProc(IntPtr pUnk, [In] Int32 dwTimeout, out IntPtr ppSample, out IntPtr pdwUser);

        public IAsyncReaderImpl(IntPtr pAsyncReader) : base(pAsyncReader) { }
        public int RequestAllocator(IntPtr pPreferred, AllocatorProperties pProps, out IntPtr ppActual)
        {
            ppActual = IntPtr.Zero;
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            // Slot numbers follow the IAsyncReader vtable order after the three IUnknown methods
            // in slots 0 to 2, so RequestAllocator is 3 and EndFlush is 10. A wrong index would
            // call a different native method through a mismatched signature.
            RequestAllocatorProc proc = GetProcDelegate<RequestAllocatorProc>(3);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            // Under COM rules, the caller owns a reference on any non-null pointer written to
            // ppActual and must release it.
            return (int)proc(UnknownPtr, pPreferred, pProps, out ppActual);
        }
        public int Request(IntPtr pSample, IntPtr dwUser)
        {
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            RequestProc proc = GetProcDelegate<RequestProc>(4);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            return (int)proc(UnknownPtr, pSample, dwUser);
        }
        /// <summary>
        /// Pairs with Request: the dwUser value given to Request comes back in pdwUser together
        /// with the completed sample, which lets a caller match completions to their requests.
        /// </summary>
        public int WaitForNext(int dwTimeout, out IntPtr ppSample, out IntPtr pdwUser)
        {
            ppSample = IntPtr.Zero;
            pdwUser = IntPtr.Zero;
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            WaitForNextProc proc = GetProcDelegate<WaitForNextProc>(5);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            return (int)proc(UnknownPtr, dwTimeout, out ppSample, out pdwUser);
        }
        public int SyncReadAligned(IntPtr pSample)
        {
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            SyncReadAlignedProc proc = GetProcDelegate<SyncReadAlignedProc>(6);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            return (int)proc(UnknownPtr, pSample);
        }
        public int SyncRead(Int64 llPosition, Int32 lLength, IntPtr pBuffer)
        {
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            SyncReadProc proc = GetProcDelegate<SyncReadProc>(7);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            return (int)proc(UnknownPtr, llPosition, lLength, pBuffer);
        }
        public int Length(out Int64 pTotal, out Int64 pAvailable)
        {
            pTotal = new Int64();
            pAvailable = new Int64();
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            LengthProc proc = GetProcDelegate<LengthProc>(8);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            return (int)proc(UnknownPtr, out pTotal, out pAvailable);
        }
        /// <summary>
        /// BeginFlush and EndFlush occupy slots 9 and 10 and are called in that order around a
        /// flush of pending requests.
        /// </summary>
        public int BeginFlush()
        {
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            BeginFlushProc proc = GetProcDelegate<BeginFlushProc>(9);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            return (int)proc(UnknownPtr);            
        }
        public int EndFlush()
        {
            if (UnknownPtr == IntPtr.Zero)
                return (int)HRESULT.E_NOINTERFACE;
            EndFlushProc proc = GetProcDelegate<EndFlushProc>(10);
            if (proc == null)
                return (int)HRESULT.E_UNEXPECTED;
            return (int)proc(UnknownPtr);            
        }
    }
}
