/*
 * Wraps a raw native pointer to a COM IStream so it can be used through the framework's IStream
 * interface, calling each method through the object's vtable. Unlike the reader wrapper, these
 * methods return nothing. A missing pointer or missing delegate is reported through
 * HRESULT.E_NOINTERFACE.Throw or HRESULT.E_UNEXPECTED.Throw, and the native result is handed to
 * Throw as well, so errors surface however that method raises them. CopyTo and Clone also move
 * interface pointers across the managed boundary, and each releases the extra reference it takes
 * on.
 */
using System.Native.DirectShow;

namespace System.Native.DirectShow
{
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;

    [ComVisible(false)]
    public class IStreamImpl : VTableInterface, IStream
    {
        private delegate Int32 RevertProc(IntPtr pUnk);

        /// <summary>
        /// SizeParamIndex 2 names cb, the third delegate parameter when pUnk is counted, so the
        /// marshaller copies cb bytes of pv to and from native memory.
        /// </summary>
        private delegate Int32 ReadProc(
            IntPtr pUnk,

            [In]
            [Out]
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]
                byte[]
                    pv,

            [In]
                int cb,
            [In]
            [Out]
                IntPtr pcbRead
            );

        /// <summary>
        /// Marshalled like ReadProc: cb also sets how many bytes of pv are handed to native code.
        /// </summary>
        private delegate Int32 WriteProc(
            IntPtr pUnk,

            [In]
            [Out]
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)]
                byte[]
                    pv,

            [In]
                int cb,

            [In]
            [Out]
                IntPtr pcbWritten
            );

        /// <summary>
        /// dwOrigin carries the seek origin value, and plibNewPosition is a raw pointer so that a
        /// caller can pass IntPtr.Zero when it does not need the new position.
        /// </summary>
        private delegate Int32 SeekProc(
                IntPtr pUnk,
                long dlibMove,
                int dwOrigin,
                IntPtr plibNewPosition);

        private delegate Int32 SetSizeProc(
                IntPtr pUnk,
                long libNewSize);

        private delegate Int32 CopyToProc(
                IntPtr pUnk,
                IntPtr pstm,
                Int64 cb,
                IntPtr pcbRead,
                IntPtr pcbWritten);

        private delegate Int32 CommitProc(
                IntPtr pUnk,
                int grfCommitFlags);

        private delegate Int32 LockRegionProc(
                IntPtr pUnk,
                long libOffset,
                long cb,
                int dwLockType);

        private delegate Int32 UnlockRegionProc(
                IntPtr pUnk,
                long libOffset,
                long cb,
                int dwLockType);

        private delegate Int32 StatProc(
                IntPtr pUnk,
            [MarshalAs(UnmanagedType.LPStruct), Out] 
                out STATSTG pstatstg,
                int grfStatFlag);

        /// <summary>
        /// Returns the new stream's raw interface pointer, which Clone then wraps in a managed
        /// object.
        /// </summary>
        private delegate Int32 CloneProc(
                IntPtr pUnk,
            [Out] out IntPtr ppstm);

        public IStreamImpl(IntPtr pStream) : base(pStream) { }

        
        /// <summary>
        /// pcbRead is passed through untouched. Under IStream rules it may be IntPtr.Zero;
        /// otherwise native code writes there the number of bytes actually read, which can be fewer
        /// than cb.
        /// </summary>
        public void Read(byte[] pv, int cb, IntPtr pcbRead)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            // Indices follow the ISequentialStream and then IStream vtable order after IUnknown,
            // with Read at 3 through Clone at 13. Each index must match the signature of the
            // delegate it is read as.
            ReadProc readProc = GetProcDelegate<ReadProc>(3);
            if (readProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                // The int result is cast to HRESULT and passed to Throw, so the outcome of this
                // method is whatever HRESULT.Throw does with that code.
                HRESULT hr = (HRESULT)readProc(UnknownPtr, pv, cb, pcbRead);
                hr.Throw();
            }
        }
        public void Write(byte[] pv, int cb, IntPtr pcbWritten)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            WriteProc writeProc = GetProcDelegate<WriteProc>(4);
            if (writeProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                HRESULT hr = (HRESULT)writeProc(UnknownPtr, pv, cb, pcbWritten);
                hr.Throw();
            }
        }
        /// <summary>
        /// The new position, when wanted, is written through plibNewPosition as a 64-bit value
        /// rather than being returned.
        /// </summary>
        public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            SeekProc seekProc = GetProcDelegate<SeekProc>(5);
            if (seekProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                HRESULT hr = (HRESULT)seekProc(UnknownPtr, dlibMove, dwOrigin, plibNewPosition);
                hr.Throw();
            }
        }
        public void SetSize(long libNewSize)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            SetSizeProc setSizeProc = GetProcDelegate<SetSizeProc>(6);
            if (setSizeProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                HRESULT hr = (HRESULT)setSizeProc(UnknownPtr, libNewSize);
                hr.Throw();
            }
        }
        /// <summary>
        /// cb is the number of bytes to copy. The counts of bytes read and written come back
        /// through the two raw pointers, either of which may be IntPtr.Zero under IStream rules.
        /// </summary>
        public void CopyTo(IStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            CopyToProc copyToProc = GetProcDelegate<CopyToProc>(7);
            if (copyToProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                // GetIUnknownForObject adds a reference to the target stream, which is released
                // after the call.
                IntPtr pTarget = Marshal.GetIUnknownForObject(pstm);
                try
                {
                    HRESULT hr = (HRESULT)copyToProc(UnknownPtr, pTarget, cb, pcbRead, pcbWritten);
                    hr.Throw();
                }
                finally
                {
                    Marshal.Release(pTarget);
                }
            }
        }
        /// <summary>
        /// grfCommitFlags is passed to native code unchanged as a bit mask.
        /// </summary>
        public void Commit(int grfCommitFlags)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            CommitProc commitProc = GetProcDelegate<CommitProc>(8);
            if (commitProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                HRESULT hr = (HRESULT)commitProc(UnknownPtr, grfCommitFlags);
                hr.Throw();
            }
        }
        public void Revert()
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            RevertProc revertProc = GetProcDelegate<RevertProc>(9);
            if (revertProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                HRESULT hr = (HRESULT)revertProc(UnknownPtr);
                hr.Throw();
            }
        }
        /// <summary>
        /// LockRegion and UnlockRegion take the same offset, length and lock type. Under IStream
        /// rules, an unlock must repeat exactly the values that were used to lock.
        /// </summary>
        public void LockRegion(long libOffset, long cb, int dwLockType)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            LockRegionProc lockRegionProc = GetProcDelegate<LockRegionProc>(10);
            if (lockRegionProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                HRESULT hr = (HRESULT)lockRegionProc(UnknownPtr, libOffset, cb, dwLockType);
                hr.Throw();
            }
        }
        public void UnlockRegion(long libOffset, long cb, int dwLockType)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            UnlockRegionProc unlockRegionProc = GetProcDelegate<UnlockRegionProc>(11);
            if (unlockRegionProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
            }
            else
            {
                HRESULT hr = (HRESULT)unlockRegionProc(UnknownPtr, libOffset, cb, dwLockType);
                hr.Throw();
            }
        }
        public void Stat(out STATSTG pstatstg, int grfStatFlag)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            StatProc statProc = GetProcDelegate<StatProc>(12);
            if (statProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
                // This assignment satisfies C#'s rule that an out parameter be assigned on every
                // path the compiler treats as returning, since the compiler regards the Throw call
                // as one that may return.
                pstatstg = new STATSTG();
            }
            else
            {
                HRESULT hr = (HRESULT)statProc(UnknownPtr, out pstatstg, grfStatFlag);
                hr.Throw();
            }
        }
        public void Clone(out IStream ppstm)
        {
            if (UnknownPtr == IntPtr.Zero)
            {
                HRESULT.E_NOINTERFACE.Throw();
            }
            CloneProc cloneProc = GetProcDelegate<CloneProc>(13);
            if (cloneProc == null)
            {
                HRESULT.E_UNEXPECTED.Throw();
                // Assigned for the same definite-assignment reason as in Stat.
                ppstm = null;
            }
            else
            {
                // pTmp receives a pointer carrying a reference that this method owns, which is why
                // it is released once wrapped.
                IntPtr pTmp;
                HRESULT hr = (HRESULT)cloneProc(UnknownPtr, out pTmp);
                // A failing result reaches Throw before pTmp is wrapped or released.
                hr.Throw();
                // The clone is wrapped as a runtime callable wrapper. The raw pointer from the
                // native call is released once the wrapper holds its own reference.
                try
                {
                    ppstm = (IStream)Marshal.GetObjectForIUnknown(pTmp);
                }
                finally
                {
                    Marshal.Release(pTmp);
                }
            }
        }
    }
}
