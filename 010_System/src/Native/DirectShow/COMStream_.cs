/*
 * Adapts a COM IStream pointer to a .NET Stream so that managed code, such as BaseFilter_'s Load
 * and Save, can read and write it. Every member forwards to an IStreamImpl wrapper, and the stream
 * holds its own COM reference from construction until Dispose releases it. The native Read and
 * Write calls take a buffer from its start, so both methods bridge a non-zero offset with a
 * temporary array. Seek and Read receive their results through small blocks of COM task memory.
 */
namespace System.Native.DirectShow
{
    #region Referenced Namespaces

    using System;
    using System.IO;
    using System.Runtime.InteropServices;

    #endregion

    [ComVisible(false), ClassInterface(ClassInterfaceType.None)]
    public class COMStream_ : Stream
    {
        #region Member Variables

        /// <summary>
        /// The wrapped IStream; set to null once Dispose has released it.
        /// </summary>
        private IStreamImpl _Reader;

        #endregion

        #region Object Model

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return true;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override long Length
        {
            get
            {
                // The size comes from the stream's STATSTG instead of from seeking, so the
                // position is unchanged.
                System.Runtime.InteropServices.ComTypes.STATSTG stat;
                _Reader.Stat(out stat, 1);
                return stat.cbSize;
            }
        }

        public override long Position
        {
            get
            {
                // Seeking 0 bytes from the current position moves nothing and returns the
                // position. SeekOrigin's Begin, Current and End line up with the IStream seek
                // origins, which lets Seek cast the enum straight through.
                return Seek(0L, SeekOrigin.Current);
            }
            set
            {
                Seek(value, SeekOrigin.Begin);
            }
        }
        #endregion Object Model

        #region Constructor

        public COMStream_(IntPtr pStream)
            : this(new IStreamImpl(pStream))
        {
        }

        public COMStream_(IStreamImpl _reader)
            : base()
        {
            _Reader = _reader;

            // The caller may/will release the IStream pointer when
            // they're done; AddRef it so it stays around for our own
            // internal use.
            if (_Reader != null)
            {
                _Reader.AddRef();
            }
        }

        #endregion Constructor

        #region Stream Member

        public override void Flush()
        {
            // Flush is a no-op
        }

        /// <summary>
        /// With offset 0 the data lands directly in buffer. Otherwise it goes into a temporary
        /// array of count bytes, and only the bytes actually read are copied to buffer at offset.
        /// Returns that count, or 0 at end of stream, for a count of 0, or after disposal.
        /// </summary>
        public override int Read(byte[] buffer, int offset, int count)
        {
            int retval = 0;
            int bufferCount = count;
            if (bufferCount > 0 && _Reader != null)
            {
                // Receives the number of bytes the native Read produced.
                IntPtr pcbRead = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(int)));
                try
                {
                    byte[] buf = buffer;
                    if (offset != 0)
                    {
                        buf = new byte[bufferCount];
                    }
                    _Reader.Read(buf, bufferCount, pcbRead);
                    int cbRead = Marshal.ReadInt32(pcbRead);
                    if (cbRead > 0 && offset != 0)
                    {
                        Array.Copy(buf, 0, buffer, offset, cbRead);
                    }
                    retval = cbRead;
                }
                finally
                {
                    if( pcbRead != IntPtr.Zero)
                    {
                        Marshal.FreeCoTaskMem(pcbRead);
                    }
                }
            }
            return retval;
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            long retval;
            // Receives the new absolute position, which Seek returns.
            IntPtr ptr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(Int64)));
            try
            {
                _Reader.Seek(offset, (int)origin, ptr);
                retval = Marshal.ReadInt64(ptr);
            }
            finally
            {
                if(ptr != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(ptr);
                }
            }
            return (retval);
        }

        public override void SetLength(long value)
        {
            _Reader.SetSize(value);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            int bufferCount = count;
            if (bufferCount > 0 && _Reader != null)
            {
                byte[] buf = buffer;
                if (offset != 0)
                {
                    buf = new byte[bufferCount];
                    Array.Copy(buffer, offset, buf, 0, bufferCount);
                }
                // IntPtr.Zero tells IStream not to report how many bytes were written.
                _Reader.Write(buf, bufferCount, IntPtr.Zero);
            }
        }
        #endregion Stream Member

        /// <summary>
        /// Releases the reference taken in the constructor exactly once; nulling the field makes a
        /// second Dispose skip the COM release.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_Reader != null)
            {
                _Reader.Release();
                _Reader = null;
            }
            base.Dispose(disposing);
        }

    }
}
