/*
 * Encodes a PCM WAVE stream to MP3 through the native Shine library on a thread-pool thread,
 * treating each sample as two bytes. BeginEncode builds a ShineEncoderAsyncResult and queues
 * EncodeThread. EncodeThread parses the RIFF and fmt headers, steps past the data chunk header,
 * derives the Shine configuration from the format and a quality fraction, feeds fixed-size
 * interleaved sample blocks to the encoder, writes each encoded chunk to the output stream and
 * flushes at the end. Progress is reported in whole percent, cancellation stops reading but still
 * flushes, and failures are stored rather than thrown. EndEncode waits, closes the result and
 * returns that stored error.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace System.Native.Audio
{
    /// <summary>
    /// A C# wrapper around the Shine MP3 Encoder
    /// Initialize the ShineEncoder with the sample rate and channels to encode.
    /// Then call encode for each frame, and packet to packet - rinse and repeat.
    /// Finally call finish to get the end of the file.
    /// </summary>
    public class ShineEncoder
    {
        /// <summary>
        /// Bytes per sample per channel, used to size the input buffer and to turn bytes read into
        /// whole frames.
        /// </summary>
        const int SAMPLE_SIZE = sizeof(short);


        /// <summary>
        /// Compared with four header bytes read through BitConverter.ToUInt32 by ReadWaveHeader and
        /// ReadDataSize.
        /// </summary>
        const uint RIFF = 1179011410; // 52 49 46 46 'RIFF'
        const uint WAVE = 1163280727; // 57 41 56 45 'WAVE'
        const uint FMT  = 544501094;  // 66 6D 74 20 'fmt '
        const uint DATA = 1635017060; // 64 61 74 61 'data'

        /// <summary>
        /// Managed copy buffer for encoded output; the byte count of each pass and of the flush
        /// must fit in it for Marshal.Copy to succeed.
        /// </summary>
        const int ENCODED_BUFFER_SIZE = 4096;


        /// <summary>
        /// Carries one encode job: the streams, quality, progress callback and token until the
        /// worker takes them, then the error and completion state that EndEncode reads. _State
        /// moves from NONE to BEGIN_CALLED in Begin and then to PROCESS_THREAD in EncodeThread, so
        /// each object runs one encode.
        /// </summary>
        private sealed class ShineEncoderAsyncResult
            : IAsyncResult
        {
            private const int BEGIN_CALLED = 1;
            private const int NONE = 0;
            private const int PROCESS_THREAD = 2;


            private int _State = NONE;
            
            private Stream _InputStream;
            private float _Quality;
            private Stream _OutputStream;
            private System.Action<int> _ProgressChangeCallback;
            
            private AsyncCallback _AsyncCallback;
            private readonly CancellationToken _CancelToken;
            /// <summary>
            /// Created lazily by AsyncWaitHandle and stays null if nobody asks for it; Complete
            /// sets it only when it exists.
            /// </summary>
            private ManualResetEvent _AsyncWaitHandle = null;

            /// <summary>
            /// Both flags go from 0 to 1 only through Interlocked.CompareExchange, so cleanup and
            /// completion each take effect once.
            /// </summary>
            private int _CleanedUp = 0;
            private int _Completed = 0;
            
            /// <summary>
            /// First exception caught by the worker, unwrapped from TargetInvocationException; it
            /// stays null after a successful or cancelled run.
            /// </summary>
            public Exception Error { get; private set; }
            /// <summary>
            /// Always call Close when you are finished with asyncronous call to make sure
            /// resources get cleaned up in case user doesn't use .Net delegate. (If User
            /// does use .Net delegate, .Net will not call this on their behalf).
            /// </summary>
            public ShineEncoderAsyncResult(Stream inputStream, float quality, Stream outputStream, System.Action<int> progressChangeCallback, AsyncCallback asyncCallback, CancellationToken cancelToken, object asyncState)
            {
                AsyncState = asyncState;
                _InputStream = inputStream;
                _Quality = quality;
                _OutputStream = outputStream;
                _ProgressChangeCallback = progressChangeCallback;

                _AsyncCallback = asyncCallback;
                _CancelToken = cancelToken;
            }

            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle
            {
                get
                {
                    if (_AsyncWaitHandle == null)
                    {
                        // create the WaitHandle on demand
                        ManualResetEvent waitHandle = new ManualResetEvent(false);

                        // Some async operations are very short and may be completed by the time they ask for the WaitHandle.
                        // If that is the case, no need to go through the effort of a kernal object.
                        // All of this gets tricky because we don't want to introduce race conditions, so we need to do
                        // things in the right order.  First, we create the WaitHandle. Second, we publish it (via
                        // an Interlocked.CompareExchange). Third, we check IsCompleted - if it is true then the handle
                        // couldn't have missed the signal.
                        if (Interlocked.CompareExchange(ref _AsyncWaitHandle, waitHandle, null) != null)
                        {
                            // Use the prepublished WaitHandle
                            // Close out the one we created for safety
                            waitHandle.Close();
                        }
                    }

                    //
                    //It is possible that the operation completed before the handle
                    //was grabbed / assigned in the if statement above, and in that case
                    //the waithandle would never get set. Set it again to be sure.
                    //
                    if (IsCompleted == true)
                    {
                        _AsyncWaitHandle.Set();
                    }

                    return _AsyncWaitHandle;
                }
            }
            /// <summary>
            /// Complete is called only from EncodeThread, with true, so this ends up false.
            /// </summary>
            public bool CompletedSynchronously { get; private set; }
            public bool IsCompleted
            {
                get
                {
                    return _Completed == 1;
                }

            }
            /// <summary>
            /// Worker body queued by Begin, which must already have set BEGIN_CALLED. All encoding
            /// work is inside the try, so any failure becomes Error and Complete(true) still runs
            /// to signal waiters and invoke the callback.
            /// </summary>
            private void EncodeThread(object state)
            {
                if (Interlocked.CompareExchange(ref _State, PROCESS_THREAD, BEGIN_CALLED) != BEGIN_CALLED)
                    throw new InvalidOperationException("Process already called");


                try
                {
                    // The inputs are moved into locals and the fields cleared, so this result no
                    // longer references the streams or the callback once the worker has started.
                    Stream input = _InputStream;
                    Stream output = _OutputStream;
                    var progress = _ProgressChangeCallback;

                    _InputStream = null;
                    _OutputStream = null;
                    _ProgressChangeCallback = null;

                    var timer = new Stopwatch();
                    timer.Start();

                    // First load the wave file and get the format information
                    WAVEFORMATEX format = ReadWaveHeader(input);
                    // ReadWaveHeader has left the stream just after the fmt chunk; this consumes
                    // the 8-byte data chunk header so reading starts at the first sample. Any
                    // other chunk between fmt and data makes it throw FormatException.
                    ReadDataSize(input);

                    // wave gets the channel count and rate, mpeg gets the mode and bitrate; an
                    // unlisted sample rate throws from GetBitrate here, before any native encoder
                    // exists, and ends up in Error.
                    var settings = new ENCODING_CONFIG()
                    {
                        wave = CreateConfig(ref format),
                        mpeg = CreateConfig(ref format, _Quality)
                    };

                    // Progress counts bytes consumed from this position, the first sample byte.
                    var startPosition = input.Position;
                    int lastProgress = 0;

                    // Initialise the encoder
                    var encoder = NativeMethods.Initialize(ref settings);
                    // Initialize returns the native context that every later call takes; this try
                    // makes Close release it even when encoding throws.
                    try
                    {
                        // This is important - don't assume it will always be the same for each packet
                        var samplesPerPass = NativeMethods.GetSamplesPerPass(encoder);
                        var channels = (ushort)format.Channels;
                        // Bytes per interleaved frame, for example 2 × 2 = 4 for stereo.
                        var lengthSize = channels * SAMPLE_SIZE;
                        var outputChannels = settings.wave.channels;
                        // One pass worth of frames; if Shine reports 1152 samples per pass for
                        // stereo, this is 1152 × 2 × 2 = 4608 bytes.
                        var inputSize = samplesPerPass * outputChannels * SAMPLE_SIZE;
                        var inputSamples = new byte[inputSize];

                        // Pinned once so the native encoder reads from one fixed address on every
                        // pass; the finally below frees the pin.
                        var inputSamplesGC = GCHandle.Alloc(inputSamples, GCHandleType.Pinned);
                        try
                        {
                            var inputSamplesPtr = inputSamplesGC.AddrOfPinnedObject();

                            var outputBuffer = new byte[ENCODED_BUFFER_SIZE];
                            int bytesRead;
                            // Dividing the byte count by lengthSize makes bytesRead a count of
                            // whole frames, so a read shorter than one frame yields 0 and ends the
                            // loop. Cancellation is checked before every read.
                            while (_CancelToken.IsCancellationRequested == false && (bytesRead = input.Read(inputSamples, 0, inputSize) / lengthSize) > 0)
                            {
                                // A short read leaves the previous pass's samples in the tail;
                                // clearing from the last whole frame to the end makes the encoder
                                // see silence there. With 4-byte frames, 250 frames read into 4608
                                // bytes zero bytes 1000 to 4607.
                                if (bytesRead < samplesPerPass)
                                    Array.Clear(inputSamples, bytesRead * lengthSize, inputSize - bytesRead * lengthSize);
                                
                                int written;
                                // The encoder always consumes a full pass from the pinned buffer
                                // and returns a native pointer plus the count of encoded bytes it
                                // holds; those bytes are copied to the managed buffer and written
                                // to output.
                                var inputDataPtr = NativeMethods.EncodeBufferInterleaved(encoder, inputSamplesPtr, out written);
                                Marshal.Copy(inputDataPtr, outputBuffer, 0, written);
                                output.Write(outputBuffer, 0, written);

                                if (progress != null)
                                {
                                    // Measured against the whole input length, so the header bytes
                                    // before startPosition keep this under 100 until the final
                                    // report; 500000 bytes consumed of 1000044 gives 49.998,
                                    // truncated to 49.
                                    var current = (int)((float)(input.Position - startPosition) / (float)input.Length * 100f);
                                    // Only a change in the whole percent reaches the callback, so
                                    // repeated values are suppressed.
                                    if (current != lastProgress)
                                    {
                                        lastProgress = current;
                                        progress(lastProgress);
                                    }
                                }
                            }

                            // Flush and write remaining cached data
                            int count;
                            // Runs whether the loop stopped at end of input or on cancellation,
                            // writing out whatever the encoder still holds.
                            var ptr = NativeMethods.Flush(encoder, out count);
                            Marshal.Copy(ptr, outputBuffer, 0, count);
                            output.Write(outputBuffer, 0, count);

                            // Forces a final 100 so the caller sees completion even when the last
                            // computed percentage fell short.
                            if (progress != null)
                            {
                                if (lastProgress != 100)
                                {
                                    lastProgress = 100;
                                    progress(lastProgress);
                                }
                            }
                        }
                        finally
                        {
                            // Guards the free so the pin is released once, even if encoding threw
                            // after pinning.
                            if(inputSamplesGC.IsAllocated)
                                inputSamplesGC.Free();
                        }
                    }
                    finally
                    {
                        // Close the encoder before returning
                        NativeMethods.Close(encoder);
                    }
                    // Elapsed time goes only to debug output.
                    timer.Stop();
                    Debug.Write(string.Format("Conversion time {0}ms", timer.ElapsedMilliseconds));
                }

                catch(TargetInvocationException tie)
                {
                    // The null checks keep the first error if one was already recorded.
                    if (Error == null )
                        Error = tie.InnerException;
                }
                catch (Exception exc)
                {
                    if (Error == null)
                        Error = exc;
                }

                // Reached after success, cancellation or any caught exception, so waiters are
                // always released.
                Complete(true);
            }
            

            /// <summary>
            /// Allowed once per object; a second call throws. Returns this so BeginEncode can hand
            /// it straight back.
            /// </summary>
            public IAsyncResult Begin()
            {
                if (Interlocked.CompareExchange(ref _State, BEGIN_CALLED, NONE) != NONE)
                    throw new InvalidOperationException("Begin already called");
                
                // EncodeThread runs on a thread-pool thread and Begin returns without waiting for
                // it.
                ThreadPool.QueueUserWorkItem(EncodeThread, null);
                return this;
            }

            /// <summary>
            /// Releases the event and drops the state and callback references; reached only through
            /// Close, and only once.
            /// </summary>
            private void Cleanup()
            {
                //
                //If we created an event, we need to close it
                //
                if (_AsyncWaitHandle != null)
                {
                    //This is safe because Close runs from EndEncode, once the wait is over, or
                    //from the finalizer, once no one holds this result.
                    _AsyncWaitHandle.Dispose();
                    _AsyncWaitHandle = null;
                }

                // After Close, AsyncState reads null.
                AsyncState = null;
                _AsyncCallback = null;
            }

            internal void Close()
            {
                // Guards against running cleanup twice, since EndEncode and the finalizer can both
                // call Close.
                if (Interlocked.CompareExchange(ref _CleanedUp, 1, 0) == 0)
                {// Dispose ourselves; we only want one call to cleanup resources
                    //According to http://stackoverflow.com/questions/950616/what-is-sufficient-code-for-a-c-sharp-iasyncresult-implementation
                    //Looks like people suggest not cleaning up on dtor because can mess up GC perf.
                    //Also Looks like there is some disagreement if need following suppress or not
                    //http://stackoverflow.com/questions/151051/when-should-i-use-gc-suppressfinalize
                    Cleanup();
                    GC.SuppressFinalize(this);
                }
            }
            
            private void Complete(bool isAsync)
            {
                // A second completion throws, so the handle is set and the callback invoked once.
                if (Interlocked.CompareExchange(ref _Completed, 1, 0) != 0)
                    throw new InvalidOperationException("Complete called more than onece");
                // Set before the handle is signalled and the callback invoked, so both already see
                // the final flags.
                CompletedSynchronously = !isAsync;
                
                //
                //If someone has requested the wait handle, set it.
                //
                if (_AsyncWaitHandle != null)
                    _AsyncWaitHandle.Set();

                //
                //If the user supplied an async callback request it be invoked.
                //
                if (_AsyncCallback != null)
                    _AsyncCallback(this);
            }

            /// <summary>
            /// Blocks the caller until the worker has called Complete.
            /// </summary>
            public void WaitForCompletion()
            {
                // When already completed this returns without creating the event; otherwise the
                // AsyncWaitHandle getter re-checks IsCompleted after publishing the event, so a
                // completion between this check and the wait is not missed.
                if (Interlocked.CompareExchange(ref _Completed, 0, 0) == 0) //Just want to know if _Completed is false
                    AsyncWaitHandle.WaitOne();
            }

            //http://stackoverflow.com/questions/433617/when-is-the-finalize-method-called-in-c-sharp
            //Can't Access _AsyncWaitHandle yet because finalizer may be running on another thread!
            ~ShineEncoderAsyncResult()
            {
                Close();
            }
        }

        
	    /// <summary>
	    /// Starts an encode and returns at once; quality picks the bitrate through GetBitrate, both
	    /// onProgressChanged and callback run on the worker thread, and EndEncode must be called
	    /// with the result to get the outcome.
	    /// </summary>
	    public static IAsyncResult BeginEncode(Stream inputStream, float quality, Stream outputStream, System.Action<int> onProgressChanged, CancellationToken cancelToken, AsyncCallback callback, object state)
	    {
            return new ShineEncoderAsyncResult(inputStream, quality, outputStream, onProgressChanged, callback, cancelToken, state).Begin();
	    }
        /// <summary>
        /// Same as the static overload but with CancellationToken.None, so the encode cannot be
        /// cancelled; it uses no instance state.
        /// </summary>
        public IAsyncResult BeginEncode(Stream inputStream, float quality, Stream outputStream, System.Action<int> onProgressChanged, AsyncCallback callback, object state)
        {
            return new ShineEncoderAsyncResult(inputStream, quality, outputStream, onProgressChanged, callback, CancellationToken.None, state).Begin();
        }

        /// <summary>
        /// Blocks until the worker finishes, then closes the result. Errors are returned, not
        /// thrown, so null means the encode ran to the end or was cancelled. Any IAsyncResult not
        /// made by BeginEncode throws InvalidOperationException.
        /// </summary>
        public static Exception EndEncode(IAsyncResult ar)
        {
            var asyncResult = ar as ShineEncoderAsyncResult;
            if (asyncResult == null)
                throw new InvalidOperationException();
            // Closing only after this wait keeps the wait handle open while a caller may still be
            // waiting on it.
            asyncResult.WaitForCompletion();
            // Closed only once the wait is over, so a wait handle taken before the end still works.
            asyncResult.Close();

            return asyncResult.Error;
        }

        /// <summary>
        /// Reads the 8-byte chunk header that must come next: the data tag, then the Int32 chunk
        /// length, which is returned.
        /// </summary>
        public static int ReadDataSize(Stream stream)
        {
            var header = new byte[8];
            stream.Read(header, 0, header.Length);

            var data = BitConverter.ToUInt32(header, 0);
            if(data != DATA)
                throw new FormatException("Invalid file format - no DATA header");

            return BitConverter.ToInt32(header, 4);
        }

        /// <summary>
        /// Reads 36 bytes covering the RIFF header, the fmt chunk header and the 16 core fmt bytes,
        /// checks each field in file order, then reads any extra fmt bytes so the stream ends just
        /// after the fmt chunk. Only PCM with at most two channels passes; other formats throw
        /// NotSupportedException and malformed values FormatException.
        /// </summary>
        public static WAVEFORMATEX ReadWaveHeader(Stream stream)
        {
            if (stream.Length < 47)
                throw new FormatException("Invalid file format");

            var header = new byte[4 * 9];
            stream.Read(header, 0, header.Length);

            // Is it a RIFF file
            uint riff = BitConverter.ToUInt32(header, 0);
            if (riff != RIFF)
                throw new FormatException("Invalid file format - no RIFF header");

            // File size - 8
            var filesiz = BitConverter.ToInt32(header, 4);
            if (filesiz < 0)
                throw new FormatException("Invalid file size");

            // Check it's a wave file
            var wave = BitConverter.ToUInt32(header, 8);
            if (wave != WAVE)
                throw new FormatException("Invalid file format - no WAVE header");

            // The first part of the header, up to the data itself
            // This may change slightly depending on the wave file
            // I can handle uncompressed PCM .. others, not yet! :)
            var fmt = BitConverter.ToUInt32(header, 12);
            if (fmt != FMT)
                throw new FormatException("Invalid file format - no fmt header");

            // Length of the fmt body; 16 means no extra bytes, while 18, for example, makes the
            // code below read 2 more.
            var subchunk1_size = BitConverter.ToInt32(header, 16);
            if (subchunk1_size < 16)
                throw new FormatException("Invalid file format - incorrect wave format size");

            var audioFormat = (WAVE_FORMAT)BitConverter.ToUInt16(header, 20);
            if (audioFormat != WAVE_FORMAT.PCM)
                throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Wave format compression '{0}' is not supported", audioFormat));

            var numChannels = (CHANNELS)BitConverter.ToUInt16(header, 22);
            if ((ushort)numChannels > 2)
                throw new NotSupportedException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Wave format channels '{0}' is not supported", numChannels));
            
            var sampleRate = BitConverter.ToInt32(header, 24);
            if (sampleRate < 0)
                throw new FormatException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid file format - sample rate value of '{0}' is invalid", sampleRate));

            var byteRate = BitConverter.ToInt32(header, 28);
            if (byteRate < 0)
                throw new FormatException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid file format - byte rate value of '{0}' is invalid", byteRate));
    
            var blockAlign = BitConverter.ToUInt16(header, 32);
            var bitsPerSample = BitConverter.ToInt16(header, 34);
            if (bitsPerSample < 0)
                throw new FormatException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid file format - bits per sample value of '{0}' is invalid", bitsPerSample));
            // Bytes per sample rounded up: 16 bits gives 2, 12 gives 2, 8 gives 1. blockAlign must
            // be a multiple, so 16-bit with blockAlign 4 passes and 3 fails.
            var byteAlign = (bitsPerSample + 7) / 8;
            if (blockAlign % byteAlign != 0)
                throw new FormatException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Invalid file format - block align value of '{0}' is invalid", blockAlign));

            // Starts as an empty array so Extra is never null, even with no extra bytes.
            var extra = new byte[0];
            var extraHeaderLength = (short)(subchunk1_size - 16);
            if (extraHeaderLength > 0)
            {
                extra = new byte[extraHeaderLength];
                stream.Read(extra, 0, extraHeaderLength);
            }
            return new WAVEFORMATEX
                {
                    FormatTag = audioFormat,
                    Channels = numChannels,
                    SamplesPerSec = sampleRate,
                    AvgBytesPerSec = byteRate,
                    BlockAlign = blockAlign,
                    BitsPerSample = bitsPerSample,
                    ExtraSize = extraHeaderLength,
                    Extra = extra
                };
	    }

        /// <summary>
        /// Sequential layout keeps channels then samplerate in declared order inside
        /// ENCODING_CONFIG.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct WAVE_INFO
        {
            public int channels;
            public int samplerate;
        }
        /// <summary>
        /// Passed to Shine as the mpeg mode; CreateConfig picks only MONO or STEREO.
        /// </summary>
        public enum MODES
        {
            STEREO = 0,
            JOINT_STEREO = 1,
            DUAL_CHANNEL = 2,
            MONO = 3
        }
        [StructLayout(LayoutKind.Sequential)]
        internal struct MPEG_CONFIG
        {
            public MODES mode;
            public int bitr;
            public int emph;
            public int copyright;
            public int original;
        }
        /// <summary>
        /// Passed by reference to Initialize, with the wave fields first and the mpeg fields after
        /// them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct ENCODING_CONFIG
        {
            public WAVE_INFO wave;
            public MPEG_CONFIG mpeg;
        }

        /// <summary>
        /// P/Invoke entry points into Shine.dll; the IntPtr from Initialize is the context taken by
        /// the calls that follow, and Close releases it.
        /// </summary>
        private static class NativeMethods
        {
            private const string SHINE_DLL = "Shine.dll";

            [DllImport(SHINE_DLL, EntryPoint = "shine_close", SetLastError = true)]
            internal static extern void Close(IntPtr s);

            [DllImport(SHINE_DLL, EntryPoint = "shine_encode_buffer", SetLastError = true)]
            private static extern IntPtr EncodeBuffer(ref ENCODING_CONTEXT context, IntPtr data, out int written);

            [DllImport(SHINE_DLL, EntryPoint = "shine_encode_buffer_interleaved", SetLastError = true)]
            internal static extern IntPtr EncodeBufferInterleaved(IntPtr context, IntPtr data, out int written);

            [DllImport(SHINE_DLL, EntryPoint = "shine_flush", SetLastError = true)]
            internal static extern IntPtr Flush(IntPtr context, out int written);

            [DllImport(SHINE_DLL, EntryPoint = "shine_samples_per_pass", SetLastError = true)]
            internal static extern int GetSamplesPerPass(IntPtr context);

            [DllImport(SHINE_DLL, EntryPoint = "shine_initialise", SetLastError = true)]
            internal static extern IntPtr Initialize(ref ENCODING_CONFIG config);

            [StructLayout(LayoutKind.Sequential)]
            internal struct BIT_STREAM
            {
                private IntPtr dataPtr;
                public int data_size;
                public int data_position;
                public uint cache;
                public int cache_bits;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct CHANNEL_GRANULE_INFO
            {
                public GRANULE_INFO tt;
            }

            /// <summary>
            /// ByValArray SizeConst fixes each array's element count inline, so the field order and
            /// these counts decide the marshalled layout.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            internal struct ENCODING_CONTEXT
            {
                public WAVE_INFO wave;
                public MPEG_INFO mpeg;
                public BIT_STREAM bs;
                public SIDE_INFO side_info;
                public int sideinfo_len;
                public int mean_bits;
                public PSY_RATIO ratio;
                public SCALE_FACTORS scalefactor;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                public IntPtr[] buffer;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public double[] pe;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2304)]
                public int[] l3_enc;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3456)]
                public uint[] l3_sb_sample;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2304)]
                public uint[] mdct_freq;
                public int ResvSize;
                public int ResvMax;
                public LAYER3_LOOP l3loop;
                public MDCT mdct;
                public SUB_BAND subband;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct GRANULE_INFO
            {
                public uint part2_3_length;
                public uint big_values;
                public uint count1;
                public uint global_gain;
                public uint scalefac_compress;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
                public uint[] table_select;
                public uint region0_count;
                public uint region1_count;
                public uint preflag;
                public uint scalefac_scale;
                public uint count1table_select;
                public uint GetPart2Length;
                public uint sfb_lmax;
                public uint address1;
                public uint address2;
                public uint address3;
                public int quantizerStepSize;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                public uint[] slen;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct LAYER3_LOOP
            {
                public IntPtr xr;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 576)]
                public uint[] xrsq;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 576)]
                public uint[] xrabs;
                public uint xrmax;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                public uint[] en_tot;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 42)]
                public uint[] en;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 42)]
                public uint[] xm;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                public uint[] xrmaxl;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                public double[] steptab;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                public uint[] steptabi;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10000)]
                public int[] int2idx;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct MDCT
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 648)]
                public uint[] cos_l;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct MPEG_INFO
            {
                public int version;
                public int layer;
                public int GranulesPerFrame;
                public int mode;
                public int bitr;
                public int emph;
                public int padding;
                public int bits_per_frame;
                public int bits_per_slot;
                public double frac_slots_per_frame;
                public double slot_lag;
                public int whole_slots_per_frame;
                public int bitrate_index;
                public int samplerate_index;
                public int crc;
                public int ext;
                public int mode_ext;
                public int copyright;
                public int original;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct PSY_RATIO
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 84)]
                public double[] l;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct SCALE_FACTORS
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 88)]
                public uint[] l;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 156)]
                public uint[] s;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct SIDE_GRANULE_INFO
            {
                public CHANNEL_GRANULE_INFO ch0;
                public CHANNEL_GRANULE_INFO ch1;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct SIDE_INFO
            {
                public uint private_bits;
                public int resvDrain;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
                public uint[] scfsi;
                public SIDE_GRANULE_INFO gr0;
                public SIDE_GRANULE_INFO gr1;
            }

            [StructLayout(LayoutKind.Sequential)]
            internal struct SUB_BAND
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                public int[] off;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2048)]
                public uint[] filter;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)]
                public uint[] x;
            }
        }

        private static MPEG_CONFIG CreateConfig(ref WAVEFORMATEX waveFormat, float quality)
        {
            var config = new MPEG_CONFIG { bitr = GetBitrate(waveFormat.SamplesPerSec, quality), copyright = 0, emph = 0 };
            config.mode = waveFormat.Channels == CHANNELS.MONO ? MODES.MONO : MODES.STEREO;
            config.original = 1;
            return config;
        }


        /// <summary>
        /// Chooses a bitrate table by sample rate: 16000, 22050 and 24000 use the lower table,
        /// 32000, 44100 and 48000 the upper one, and any other rate throws
        /// InvalidOperationException. GetQualityValue then picks the entry.
        /// </summary>
        public static int GetBitrate(int samplerate, float quality)
        {
            int[] values;
            switch(samplerate)
            {
                case 16000:
                case 22050:
                case 24000:
                {
                    values = new[] { 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
                    break;
                }
                case 32000:
                case 44100:
                case 48000:
                {
                    // MPEG v1
                    values = new[] { 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
                    break;
                }
                default:
                    throw new InvalidOperationException("Unsupported sample rate");
            }

            return GetQualityValue(quality, values);
        }

        /// <summary>
        /// Scales quality by the table length plus 0.99, truncates, then clamps into range. With 14
        /// entries, 0.5 gives 7.495 and index 7 (112 in the upper table), 1.0 gives 14.99, clamped
        /// to 13 (320), and 0 or any negative value gives index 0.
        /// </summary>
        static T GetQualityValue<T>(float quality, T[] values)
        {
            var index = (int)(quality * (values.Length + 0.99f));
            index = Math.Min(values.Length - 1, Math.Max(0, index));
            return values[index];
        }

        /// <summary>
        /// Copies the channel count and rate from the parsed header; the encode loop reads this
        /// channel count back to size its input buffer.
        /// </summary>
        private static WAVE_INFO CreateConfig(ref WAVEFORMATEX waveFormat)
        {
            return new WAVE_INFO
            {
                channels = (ushort)waveFormat.Channels,
                samplerate = waveFormat.SamplesPerSec,
            };
        }
	}
}
