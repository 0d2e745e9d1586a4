/*
 * Wraps one native wave buffer and the WAVEHDR that points at it, both held in unmanaged memory
 * allocated through Win32.Alloc. The constructor allocates the data block first, so its address
 * can be stored in the header before the header is allocated. Data reads the header back on every
 * access and copies out BufferLength bytes.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace System.Native
{
    internal class AllocatedHeader : Disposable
    {
        public byte[] Data 
        {
            get
            {
                // BufferLength is read from the unmanaged header each time, not from a managed
                // field.
                var data = new byte[this.Header.BufferLength];
                Win32.Copy(this._DataPtr, data, 0, data.Length);
                return data;
            }
        }

        private SafeHandle HeaderPtr { get; set; }

        private SafeHandle _DataPtr;

        private WAVEHDR Header
        {
            get
            {
                return Win32.PtrToStruct<WAVEHDR>(this.HeaderPtr);
            }
        }

        public AllocatedHeader(byte[] data)
            : this(data, data.Length)
        {
        }

        public AllocatedHeader(int bufferSize)
            : this(null, bufferSize)
        {
        }

        public AllocatedHeader(byte[] data, int datalength)
        {
            this._DataPtr = Win32.Alloc(datalength);
            // With null or empty input the buffer is allocated at full size but nothing is copied
            // into it.
            if (data != null && data.Length > 0)
            {
                Win32.Copy(data, 0, this._DataPtr, datalength);
            }

            var hdr = new WAVEHDR { Data = this._DataPtr.DangerousGetHandle(), BufferLength = datalength };
            this.HeaderPtr = Win32.Alloc((object)hdr, true);
        }

        protected override void Dispose(bool disposing)
        {
            // Both handles are released even when disposing is false.
            this._DataPtr.Dispose();
            this.HeaderPtr.Dispose();
        }
    }
}
