/*
 * Converts audio written in one wave format into another through an Audio Compression Manager
 * (ACM) stream, and passes the converted bytes to the RIFF writer it derives from. The constructor
 * looks through the enumerated ACM drivers for one that lists the output format and an input
 * format with the same tag. It opens a conversion stream and allocates pinned input and output
 * buffers bound to prepared stream headers. Write fills input buffer 0 and converts it whenever it
 * is full, so a tail shorter than a buffer waits until Flush or Close converts it with the END
 * flag. Dispose unprepares the headers before releasing the stream, driver and buffers.
 */
using System.Runtime.InteropServices;

namespace System.Native.Audio
{
    internal class AcmStreamWriter : RiffStreamWriter
    {
        /// <summary>
        /// Number of input/output buffer pairs and stream headers that InitializeBuffers creates
        /// and Dispose releases.
        /// </summary>
        private const int HEADER_COUNT = 2;
        /// <summary>
        /// Input buffers hold a little more than this many seconds of input audio; see
        /// InitializeBuffers.
        /// </summary>
        private const int DEFAULT_BUFFER_SIZE_IN_SECONDS = 5;
        /// <summary>
        /// Fill level in bytes of the matching input buffer: bytes copied in and not yet converted.
        /// </summary>
        protected int[] PtrBuffers;
        /// <summary>
        /// Output side of the conversion, reported by Format.
        /// </summary>
        protected WAVEFORMATEX OutFormat;
        private SafeHandle _Stream;
        private SafeHandle _Driver;
        private ArrayBuffer[] _InBuffers;
        private ArrayBuffer[] _OutBuffers;
        private ACMSTREAMHEADER[] _Headers;
        /// <summary>
        /// False until the first conversion of a run, so that conversion carries the START flag;
        /// Flush sets it back to false after converting with END.
        /// </summary>
        private bool _SetConvertFlags;

        /// <summary>
        /// Reports the converted format rather than the input format.
        /// </summary>
        public override WAVEFORMATEX Format
        {
            get { return OutFormat; }
        }

        /// <summary>
        /// Both ref arguments name the same variable, so if the driver search rewrites the input
        /// format, the value stored as the output format changes with it.
        /// </summary>
        public AcmStreamWriter(System.IO.Stream stream, ref WAVEFORMATEX format) :
            this(stream, ref format, ref format)
        {
        }

        /// <summary>
        /// formatIn may be rewritten in place by the driver search, and the rewritten value is what
        /// AcmStreamOpen and the buffer sizing use; the caller sees it through the ref parameter.
        /// </summary>
        public AcmStreamWriter(System.IO.Stream stream, ref WAVEFORMATEX formatIn, ref WAVEFORMATEX formatOut) :
            base(stream, ref formatIn)
        {
            if (!TryFindMatchingAcmDriver(ref formatIn, ref formatOut, out _Driver))
            {
                // No driver lists both formats, so AcmStreamOpen receives a null driver handle.
                _Driver = null;
            }

            // This must come before InitializeBuffers, which sizes and prepares headers against
            // _Stream.
            _Stream = Win32.AcmStreamOpen(_Driver, ref formatIn, ref formatOut, IntPtr.Zero, 0, ACM_STREAMOPENF.NONREALTIME);
            OutFormat = formatOut;
            InitializeBuffers(ref formatIn, ACM_STREAMSIZEF.DESTINATION);
        }

        /// <summary>
        /// Flushes first so pending input is converted and written before the base writer closes.
        /// </summary>
        public override void Close()
        {
            Flush();
            base.Close();
        }

        public override void Flush()
        {
            // Converts the pending partial input buffer and ends the conversion stream.
            if (_Headers != null && PtrBuffers[0] > 0)
            {
                // Saves the full capacity so SrcLength can be shrunk to the pending byte count for
                // this one conversion and restored afterwards.
                int nBufferSize = _Headers[0].SrcLength;
                _Headers[0].SrcLength = PtrBuffers[0];
                // If nothing has been converted since the last run ended, this single partial
                // buffer is both the start and the end of the conversion.
                ACM_STREAMCONVERTF flag = _SetConvertFlags ?
                    ACM_STREAMCONVERTF.END :
                    ACM_STREAMCONVERTF.START | ACM_STREAMCONVERTF.END;
                Win32.AcmStreamConvert(_Stream, ref _Headers[0], flag);
                PtrBuffers[0] = 0;
                _Headers[0].SrcLength = nBufferSize;
                // With the flag cleared, the next Write begins a new run with START.
                _SetConvertFlags = false;
                // DstLengthUsed, set by the conversion, is the number of converted bytes in output
                // buffer 0.
                base.Write(_OutBuffers[0].Buffer, 0, _Headers[0].DstLengthUsed);
            }
            // Runs even when nothing is pending or after Dispose has cleared the headers.
            base.Flush();
        }

        private void InitializeBuffers(ref WAVEFORMATEX formatIn, ACM_STREAMSIZEF streamSizeFlags)
        {
            // Rounds five seconds of input down to whole blocks and adds one block, giving a block
            // multiple strictly larger than five seconds. Example: AvgBytesPerSec 176400 and
            // BlockAlign 4 give 882000 / 4 = 220500, plus 1 is 220501, times 4 is 882004 bytes.
            int inSize = (((formatIn.AvgBytesPerSec * DEFAULT_BUFFER_SIZE_IN_SECONDS) / formatIn.BlockAlign) + 1) * formatIn.BlockAlign;
            // The output buffer size is whatever AcmStreamSize reports for inSize with the given
            // flag; the constructor passes DESTINATION.
            int outSize = Win32.AcmStreamSize(_Stream, inSize, streamSizeFlags);

            PtrBuffers = new int[HEADER_COUNT];
            _InBuffers = new ArrayBuffer[HEADER_COUNT];
            _OutBuffers = new ArrayBuffer[HEADER_COUNT];
            _Headers = new ACMSTREAMHEADER[HEADER_COUNT];

            for (int i = 0; i < HEADER_COUNT; ++i)
            {
                // Each ArrayBuffer pins its array so the addresses stored in the header stay valid
                // while ACM reads and writes them.
                _InBuffers[i] = new ArrayBuffer(inSize);
                _OutBuffers[i] = new ArrayBuffer(outSize);

                //Header
                _Headers[i] = new ACMSTREAMHEADER
                {
                    Size = Marshal.SizeOf(typeof(ACMSTREAMHEADER)),
                    Src = _InBuffers[i].Handle,
                    SrcLength = _InBuffers[i].Size,
                    Dest = _OutBuffers[i].Handle,
                    DstLength = _OutBuffers[i].Size
                };
                // Preparing binds the header and its buffers to this stream; Dispose undoes this
                // only for headers whose status shows PREPARED.
                Win32.AcmStreamPrepareHeader(_Stream, ref _Headers[i]);
            }
        }

        /// <summary>
        /// Copies input into buffer 0 in chunks and converts and emits the buffer whenever it is
        /// full at the top of an iteration. Example with capacity 882004 and count 1000000: the
        /// first pass copies 882004 bytes. The second pass finds the buffer full, converts it
        /// (START on the first run), writes the output and copies the remaining 117996 bytes. Those
        /// stay pending for a later Write or Flush.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            int nTotalLength = 0;
            // A zero or negative count writes nothing and leaves pending data untouched.
            if (count <= 0)
            {
                return;
            }

            int nTempLen;
            do
            {
                // Full capacity, restored after any conversion that shrank SrcLength.
                int nBufferSize = _Headers[0].SrcLength;

                if (PtrBuffers[0] == _Headers[0].SrcLength || (count - nTotalLength) == 0)
                {
                    if ((count - nTotalLength) == 0)
                    {
                        _Headers[0].SrcLength = PtrBuffers[0];
                    }

                    ACM_STREAMCONVERTF flag;
                    // The first conversion of a run carries START; after that the flag depends on
                    // the remaining input and the fill level.
                    if (!_SetConvertFlags)
                    {
                        flag = ACM_STREAMCONVERTF.START;
                        _SetConvertFlags = true;
                    }
                    else
                    {
                        flag = (count - nTotalLength) <= 0 && PtrBuffers[0] <= 0 ?
                            ACM_STREAMCONVERTF.END :
                            ACM_STREAMCONVERTF.BLOCKALIGN;
                    }

                    // Convert the Buffer..
                    Win32.AcmStreamConvert(_Stream, ref _Headers[0], flag);

                    // The buffer is empty again, and capacity is restored before the copy below
                    // measures the free space.
                    PtrBuffers[0] = 0;
                    _Headers[0].SrcLength = nBufferSize;
                    base.Write(_OutBuffers[0].Buffer, 0, _Headers[0].DstLengthUsed);
                }

                // Copies whichever is smaller: the free space in buffer 0 or the input still to be
                // consumed.
                nTempLen = Math.Min((_Headers[0].SrcLength - PtrBuffers[0]), (count - nTotalLength));
                Array.Copy(buffer, offset + nTotalLength, _InBuffers[0].Buffer, PtrBuffers[0], nTempLen);

                nTotalLength += nTempLen;
                PtrBuffers[0] += nTempLen;
            } while ((count - nTotalLength) > 0);
        }

        /// <summary>
        /// Base disposal runs first. Native cleanup then keeps a fixed order: headers are
        /// unprepared while the stream is still open, the stream and driver are released, and only
        /// then are the pinned buffers the headers pointed into unpinned.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Dispose of Managed Resources.
            if (disposing)
            {
                if (_Stream != null)
                {
                    if (_Headers != null)
                    {
                        for (int i = 0; i < HEADER_COUNT; ++i)
                        {
                            // Only headers still marked prepared are unprepared.
                            if ((_Headers[i].Status & ACMSTREAMHEADER_STATUSF.PREPARED) != 0)
                            {
                                Win32.AcmStreamUnprepareHeader(_Stream, ref _Headers[i]);
                            }
                        }
                        _Headers = null;
                    }
                    _Stream.Dispose();
                    _Stream = null;
                }

                if (_Driver != null)
                {
                    _Driver.Dispose();
                    _Driver = null;
                }

                if (_InBuffers != null)
                {
                    for (int i = 0; i < HEADER_COUNT; ++i)
                    {
                        _InBuffers[i].Dispose();
                    }
                    _InBuffers = null;
                }

                if (_OutBuffers != null)
                {
                    for (int i = 0; i < HEADER_COUNT; ++i)
                    {
                        _OutBuffers[i].Dispose();
                    }
                    _OutBuffers = null;
                }
            }
        }

        /// <summary>
        /// Opens each enumerated driver and walks its standard formats, looking for one equal to
        /// formatOut and for the first whose FormatTag equals formatIn's. The first driver that
        /// yields both is returned open, and its matching input format is copied into formatIn;
        /// every other opened driver is disposed. An exception while listing a driver's formats
        /// counts as no match for that driver. With no match it returns false and leaves formatIn
        /// unchanged.
        /// </summary>
        private static bool TryFindMatchingAcmDriver(ref WAVEFORMATEX formatIn, ref WAVEFORMATEX formatOut, out SafeHandle result)
        {
            result = null;
            WAVEFORMATEX inputFormat = new WAVEFORMATEX();
            bool hasValidDriverIdentifier = false;
            bool hasValidFormat = false;

            foreach (IntPtr driverId in Win32.AcmDriverIdEnum(0, 0))
            {
                SafeHandle lhAcmDriver = Win32.AcmDriverOpen(driverId);
                hasValidDriverIdentifier = false;
                hasValidFormat = false;
                try
                {
                    // Go through all formats supported by the driver
                    foreach (WAVEFORMATEX driverFormat in Win32.AcmDriverStandardFormats(lhAcmDriver))
                    {
                        // Scanning stops as soon as both conditions have been met, in whichever
                        // order they are found.
                        if (!hasValidFormat)
                        {
                            // Find a matching driver for the requested output format
                            if (formatOut.Equals(driverFormat))
                            {
                                hasValidFormat = true;
                                if (hasValidDriverIdentifier)
                                {
                                    break;
                                }
                            }
                        }

                        if (!hasValidDriverIdentifier)
                        {
                            // Find a matching target input format: the first format that has a matching formatTag
                            if (driverFormat.FormatTag == formatIn.FormatTag)
                            {
                                // Only the first format with the input tag is kept, even when
                                // later formats share that tag.
                                inputFormat = driverFormat;
                                hasValidDriverIdentifier = true;
                                if (hasValidFormat)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    hasValidDriverIdentifier = false;
                    hasValidFormat = false;
                }

                if (hasValidDriverIdentifier && hasValidFormat)
                {
                    // Copy parameters from the found format
                    formatIn.AvgBytesPerSec = inputFormat.AvgBytesPerSec;
                    formatIn.BitsPerSample = inputFormat.BitsPerSample;
                    formatIn.BlockAlign = inputFormat.BlockAlign;
                    formatIn.Channels = inputFormat.Channels;
                    // Extra is cloned so formatIn does not share the byte array held by the
                    // driver's format value.
                    formatIn.Extra = inputFormat.Extra.Clone() as byte[];
                    formatIn.FormatTag = inputFormat.FormatTag;
                    formatIn.SamplesPerSec = inputFormat.SamplesPerSec;
                    formatIn.ExtraSize = inputFormat.ExtraSize;

                    // Set result
                    result = lhAcmDriver;

                    // We are done when a matching driver for the request output format has been found
                    break;
                }

                // Only drivers that are not returned are disposed; the flags are reset for the
                // next driver.
                lhAcmDriver.Dispose();
            }

            return result != null;
        }

        /// <summary>
        /// A byte array pinned for its whole lifetime so its address can be handed to native code;
        /// disposal releases the pin but keeps the array.
        /// </summary>
        private class ArrayBuffer : Disposable
        {
            private System.Runtime.InteropServices.DisposableGCHandle _Handle;
            public int Size;
            public byte[] Buffer;

            public IntPtr Handle
            {
                get
                {
                    // After Dispose the handle is null, and asking for the address throws.
                    if (_Handle == null)
                    {
                        throw new ObjectDisposedException(typeof(ArrayBuffer).Name);
                    }
                    return _Handle.AddrOfPinnedObject();
                }
            }

            public ArrayBuffer(int size)
            {
                this.Size = size;

                this.Buffer = new byte[size];
                _Handle = System.Runtime.InteropServices.DisposableGCHandle.Alloc(this.Buffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            }

            protected override void Dispose(bool disposing)
            {
                if (_Handle != null)
                {
                    _Handle.Dispose();
                    _Handle = null;
                }
            }
        }
    }
}
