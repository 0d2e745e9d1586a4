/*
 * Holds an unmanaged data buffer and a separately allocated WAVEHDR that points at it, both from
 * Win32.Alloc and both released by Dispose. The header records the requested length, and Data and
 * Header re-marshal from unmanaged memory on every access.
 */
using System.Runtime.InteropServices;

namespace System.Native
{
    internal class AllocatedHeader
        : Disposable
    {
        SafeHandle _DataPtr;

        /// <summary>
        /// Each read returns a new array of Header.BufferLength bytes, filled by MarshalSafe.Write
        /// over the data pointer.
        /// </summary>
        public byte[] Data
        {
            get
            {
                var result = new byte[Header.BufferLength];
                MarshalSafe.Write(_DataPtr, result, 0, result.Length);
                return result;
            }
        }

        WAVEHDR Header { get { return MarshalSafe.ToStruct<WAVEHDR>(HeaderPtr); } }
        SafeHandle HeaderPtr { get; set; }

        public AllocatedHeader(byte[] data)
            :this(data, data.Length)
        {
        }

        public AllocatedHeader(int bufferSize)
            :this(null, bufferSize)
        { }

        /// <summary>
        /// datalength sets both the allocation size and the copied count; a null or empty array
        /// allocates without copying, which is how the bufferSize overload works.
        /// </summary>
        public AllocatedHeader(byte[] data, int datalength)
        {
            //This appers to work (will work with Marshal.StructureForPtr) because WAVEHDR only has managed refs
            _DataPtr = Win32.Alloc(datalength);
            if(data != null && data.Length > 0)
            {
                MarshalBinary.Copy(data, 0, _DataPtr, datalength);
            }


            
            var header = new WAVEHDR
            {
                Data = _DataPtr.DangerousGetHandle(),
                BufferLength = datalength
            };

            // The header is built after the data buffer because it must record that buffer's
            // address.
            HeaderPtr = Win32.Alloc(header);
        }

        protected override void Dispose(bool disposing)
        {
            _DataPtr.Dispose();
            HeaderPtr.Dispose();
        }
    }
}
