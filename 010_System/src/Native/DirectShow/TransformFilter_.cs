/*
 * Base class for a filter that turns each input sample into one output sample, with one input pin
 * and one output pin. OnInitializePins adds the input pin first and the output pin second, and
 * Input and Output find them by those positions. For each received sample, OnReceive has
 * InitializeOutputSample get a buffer from the downstream pin and copy the input's properties onto
 * it. It then calls the abstract Transform and delivers or skips the result. SampleSkipped,
 * QualityChanged and EosDelivered carry state between samples and are reset by Pause or Stop.
 * Pause and Stop take SyncRoot and then, nested inside it, ReceiveLock around the streaming start
 * and stop hooks.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Threading;
using Debug = System.Diagnostics.Debug;

namespace System.Native.DirectShow
{
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    [SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    public abstract class TransformFilter_ : BaseFilter_
    {
        /// <summary>
        /// Taken by Pause and Stop only while SyncRoot is already held, so within this class the
        /// lock order is SyncRoot, then ReceiveLock.
        /// </summary>
        private object _ReceiveLock = new object();
        /// <summary>
        /// Set when Pause delivers end-of-stream for a missing or unconnected input, so a repeated
        /// Pause doesn't send it again; Stop clears it.
        /// </summary>
        protected bool EosDelivered { get; set; }
        public TransformInputPin_ Input
        {
            get
            {
                // Pins[0] is the input pin because OnInitializePins adds it first; before any pin
                // is added this returns null.
                return Pins.Count >= 1 ? (TransformInputPin_)Pins[0] : null;
            }
        }
        public TransformOutputPin_ Output
        {
            get
            {
                // Pins[1] is the output pin, so this is null until both pins exist.
                return Pins.Count >= 2 ? (TransformOutputPin_)Pins[1] : null;
            }
        }
        /// <summary>
        /// Limits the QUALITY_CHANGE event to one per run; Pause clears it.
        /// </summary>
        protected bool QualityChanged { get; set; }
        public object ReceiveLock
        {
            get
            {
                return _ReceiveLock;
            }
        }
        /// <summary>
        /// True after Transform returned S_FALSE; the next InitializeOutputSample then asks for the
        /// PreviousInvalid flag on the delivery buffer.
        /// </summary>
        protected bool SampleSkipped { get; set; }

        protected TransformFilter_(string name) 
            : base(name)
        {
        }

        /// <summary>
        /// S_FALSE means not handled: TransformOutputPin_.Notify then passes the quality message
        /// upstream through the input pin.
        /// </summary>
        public virtual int AlterQuality(Quality q)
        {
            return (int)HRESULT.S_FALSE;
        }

        public virtual int BeginFlush()
        {
            // With no output pin, the flush is reported as successful and nothing is forwarded.
            return Output == null ? (int)HRESULT.NOERROR : Output.DeliverBeginFlush();
        }

        /// <summary>
        /// Called by the output pin with PIN_DIRECTION.Output before it breaks its own connection;
        /// the default does nothing.
        /// </summary>
        public virtual int BreakConnect(PIN_DIRECTION direction)
        {
            return (int)HRESULT.NOERROR;
        }

        public virtual int CheckConnect(PIN_DIRECTION direction, ref IPinImpl_ pPin)
        {
            return (int)HRESULT.NOERROR;
        }

        /// <summary>
        /// Called when an input media type is offered.
        /// </summary>
        public abstract int CheckInputType(AM_MEDIA_TYPE pmt);

        /// <summary>
        /// TransformOutputPin_.CheckMediaType calls this with the input pin's current type and the
        /// proposed output type.
        /// </summary>
        public abstract int CheckTransform(AM_MEDIA_TYPE mtIn, AM_MEDIA_TYPE mtOut);

        public virtual int CompleteConnect(PIN_DIRECTION direction, ref IPinImpl_ pPin)
        {
            return (int)HRESULT.NOERROR;
        }

        /// <summary>
        /// TransformOutputPin_ forwards its own DecideBufferSize here unchanged.
        /// </summary>
        public abstract int DecideBufferSize(ref IMemAllocatorImpl_ pAlloc, ref ALLOCATOR_PROPERTIES prop);

        public virtual int EndFlush()
        {
            var output = Output;
            Debug.Assert(output != null);

            return output.DeliverEndFlush();
        }

        public virtual int EndOfStream()
        {
            return Output == null ? (int)HRESULT.NOERROR : Output.DeliverEndOfStream();
        }

        /// <summary>
        /// Matches by substring with ordinal comparison, and "In" is tested first. "XForm In" goes
        /// to Input and "XForm Out" to Output, but any id containing "In" resolves to the input
        /// pin. Ids matching neither fall back to the base lookup.
        /// </summary>
        public override int FindPin(string id, out IPin_ ppPin)
        {
            int hr = (int)HRESULT.NOERROR;
            if (id.IndexOf("In", StringComparison.Ordinal) != -1)
            {
                ppPin = Input;
            }
            else if (id.IndexOf("Out", StringComparison.Ordinal) != -1)
            {
                ppPin = Output;
            }
            else
            {
                hr = base.FindPin(id, out ppPin);
            }

            return hr;
        }

        /// <summary>
        /// The output pin calls this only while the input pin is connected; otherwise it reports no
        /// more types.
        /// </summary>
        public abstract int GetMediaType(int iPosition, ref AM_MEDIA_TYPE pMediaType);

        /// <summary>
        /// Return NOERROR to deliver pOut, S_FALSE to drop this sample, or any other code to have
        /// it returned from OnReceive unchanged.
        /// </summary>
        public abstract int Transform(ref IMediaSampleImpl_ pIn, ref IMediaSampleImpl_ pOut);

        /// <summary>
        /// Asks the output pin for a delivery buffer and copies the input sample's timing and flags
        /// onto it. It uses a single SetProperties call when the buffer supports IMediaSample2, and
        /// individual setters otherwise.
        /// </summary>
        protected virtual int InitializeOutputSample(ref IMediaSampleImpl_ sample, out IMediaSampleImpl_ outputSample)
        {
            var sampleProps = Input.SampleProps;
            // A skipped previous sample makes the buffer request carry PreviousInvalid.
            var flags = SampleSkipped
              ? AMGBF.PreviousInvalid
              : (AMGBF)0;
            outputSample = null;

            // An input that is not a splice point adds NotAsyncPoint to the request.
            if ((sampleProps.dwSampleFlags & AMSamplePropertyFlags.SplicePoint) == 0)
            {
                flags |= AMGBF.NotAsyncPoint;
            }

            // Get a buffer from the downstream filter.
            IntPtr i_Pointer;
            // Start and stop times are passed only when flag bits 0x10 and 0x100 are set in the
            // input sample's flags; otherwise 0 is passed for each.
            int hr = Output.GetDeliveryBuffer(out i_Pointer, ((int)sampleProps.dwSampleFlags & 0x10) > 0 ? sampleProps.tStart : 0, ((int)sampleProps.dwSampleFlags & 0x100) > 0 ? sampleProps.tStop : 0, flags);
            // On failure outputSample is still null, so OnReceive's finally has nothing to
            // release.
            if (hr < 0)
            {
                return hr;
            }

            outputSample = new IMediaSampleImpl_(i_Pointer);

            Guid guid = typeof(IMediaSample2).GUID;
            IntPtr i_Pointer2;
            // Only an exact S_OK counts as support for IMediaSample2.
            if (outputSample.QueryInterface(ref guid, out i_Pointer2) == HRESULT.S_OK)
            {
                using (IMediaSample2Impl ms = new IMediaSample2Impl(i_Pointer2, true))
                {

                    int size = Marshal.SizeOf(typeof(AMSample2Properties));
                    // The unmanaged block is freed in the finally block whether or not
                    // GetProperties succeeds.
                    IntPtr data = Marshal.AllocCoTaskMem(size);

                    try
                    {
                        if (ms.GetProperties(size, data) >= 0)
                        {
                            AMSample2Properties sp = (AMSample2Properties)Marshal.PtrToStructure(data, typeof(AMSample2Properties));

                            sp.dwTypeSpecificFlags = sampleProps.dwTypeSpecificFlags;
                            sp.tStart = sampleProps.tStart;
                            sp.tStop = sampleProps.tStop;
                            // The output buffer keeps its own TypeChanged bit, and every other
                            // flag is copied from the input. For example, an input with
                            // SplicePoint and a buffer with TypeChanged end up with both.
                            sp.dwSampleFlags = (sp.dwSampleFlags & AMSamplePropertyFlags.TypeChanged) |
                                                          (sampleProps.dwSampleFlags & ~AMSamplePropertyFlags.TypeChanged);
                            // The length passed to SetProperties stops at dwStreamId, so only the
                            // fields placed before dwStreamId are written back.
                            sp.cbData = Marshal.OffsetOf(typeof(AMSample2Properties), "dwStreamId").ToInt32();

                            Marshal.StructureToPtr(sp, data, true);

                            ms.SetProperties(sp.cbData, data);
                        }
                    }
                    finally
                    {
                        Marshal.FreeCoTaskMem(data);
                    }
                }
            }
            else
            {
                // Fallback for buffers without IMediaSample2: each property is set separately,
                // gated on input flag bits 0x10, 0x1 and 0x4.
                if (((int)sampleProps.dwSampleFlags & 0x10) > 0)
                {
                    // Set the timestamps that will govern synchronization on the frame.
                    outputSample.SetTime(sampleProps.tStart, sampleProps.tStop);
                }
                if (((int)sampleProps.dwSampleFlags & 0x1) > 0)
                {
                    outputSample.SetSyncPoint(true);
                }

                // Copy the discontinuity & media-time properties.
                if (((int)sampleProps.dwSampleFlags & 0x4) > 0)
                {
                    outputSample.SetDiscontinuity(true);
                }

                long pMediaStartTime;
                long pMediaEndTime;
                // Media times are copied only when the input reports them with NOERROR.
                if (sample.GetMediaTime(out pMediaStartTime, out pMediaEndTime) == (int)HRESULT.NOERROR)
                    outputSample.SetMediaTime(pMediaStartTime, pMediaEndTime);
            }

            // With flag bit 0x4 set, SampleSkipped is cleared before Transform runs; that matters
            // when Transform then fails, since OnReceive leaves the flag alone on error codes.
            if (((int)sampleProps.dwSampleFlags & 0x4) > 0)
                SampleSkipped = false;

            return (int)HRESULT.S_OK;
        }

        public virtual int NewSegment(long tStart, long tStop, double dRate)
        {
            int hr = (int)HRESULT.NOERROR;
            // With no output pin, the new segment is accepted and not forwarded.
            if (Output != null)
                hr = Output.DeliverNewSegment(tStart, tStop, dRate);
            return hr;
        }

        protected override int OnInitializePins()
        {
            // The order of these calls fixes the Pins indexes that Input and Output rely on, and
            // the names contain the "In" and "Out" substrings that FindPin searches for.
            AddPin(new TransformInputPin_("XForm In", this));
            AddPin(new TransformOutputPin_("XForm Out", this));

            return (int)HRESULT.NOERROR;
        }

        public virtual int OnReceive(ref IMediaSampleImpl_ sample)
        {
            // The input pin's SampleProps are read here for the stream id, and again in
            // InitializeOutputSample.
            var sampleProps = Input.SampleProps;
            IMediaSampleImpl_ outputSample = null;

            try
            {
                // A sample with a nonzero stream id is delivered unchanged, with no output buffer
                // and no Transform call.
                if (sampleProps.dwStreamId != 0)
                    return Output.Deliver(ref sample);

                var hr = InitializeOutputSample(ref sample, out outputSample);
                if (hr < 0)
                    return hr;

                hr = Transform(ref sample, ref outputSample);

                if (hr == (int)HRESULT.NOERROR)
                {
                    hr = Output.Deliver(ref outputSample);
                    SampleSkipped = false;
                }
                else if ((int)HRESULT.S_FALSE == hr)
                {
                    SampleSkipped = true;

                    // A QUALITY_CHANGE event is raised only for the first skip since the last
                    // Pause.
                    if (!QualityChanged)
                    {
                        NotifyEvent(EventCode.QUALITY_CHANGE, IntPtr.Zero, IntPtr.Zero);
                        QualityChanged = true;
                    }

                    return (int)HRESULT.NOERROR;
                }

                return hr;
            }
            finally
            {
                // The output sample is released on every path, including after successful
                // delivery; the input sample is not released here.
                if (outputSample != null)
                    outputSample.Release();
            }
        }

        public override int Pause()
        {
            // Every branch resets SampleSkipped and QualityChanged before returning, including an
            // already paused filter.
            lock (SyncRoot)
            {
                int hr = (int)HRESULT.NOERROR;
                if (State == FilterState.Paused)
                {
                }
                else if (Input == null || !Input.IsConnected)
                {
                    // Input missing or unconnected: end-of-stream is sent downstream at most once,
                    // and the filter is paused without streaming.
                    if ((Output != null) && (EosDelivered == false))
                    {
                        Output.DeliverEndOfStream();
                        EosDelivered = true;
                    }
                    State = FilterState.Paused;
                }
                else if (!Output.IsConnected)
                {
                    // Input connected but output not: the filter is paused without StartStreaming
                    // or base.Pause.
                    State = FilterState.Paused;
                }
                else
                {
                    // StartStreaming runs only on the Stopped to Paused change, under ReceiveLock
                    // nested inside SyncRoot.
                    if (State == FilterState.Stopped)
                    {
                        // Make sure we're streaming before going into pause state...
                        lock (ReceiveLock)
                        {
                            hr = StartStreaming();
                        }
                    }
                    // If StartStreaming fails, base.Pause is skipped and its error is returned.
                    if (hr >= 0)
                        hr = base.Pause();
                }

                SampleSkipped = false;
                QualityChanged = false;

                return hr;
            }
        }

        /// <summary>
        /// Called by the output pin after its own media type is set; the default accepts.
        /// </summary>
        public virtual int SetMediaType(PIN_DIRECTION direction, AM_MEDIA_TYPE mt)
        {
            return (int)HRESULT.NOERROR;
        }
        
        /// <summary>
        /// Override to prepare for streaming; called from Pause when leaving Stopped.
        /// </summary>
        public virtual int StartStreaming()
        {
            return (int)HRESULT.NOERROR;
        }

        public override int Stop()
        {
            var thisLockHeld = false;
            try
            {
                // The ref flag makes the finally exit SyncRoot only if Enter actually took it.
                Monitor.Enter(SyncRoot, ref thisLockHeld);

                if (State == FilterState.Stopped)
                    return (int)HRESULT.NOERROR;

                TransformInputPin_ input = Input;
                TransformOutputPin_ output = Output;

                Debug.Assert(Input == null || Output != null);

                // With either pin unconnected, the filter only records Stopped and clears
                // EosDelivered, so a later Pause can send end-of-stream again.
                if (input == null || !input.IsConnected || !output.IsConnected)
                {
                    State = FilterState.Stopped;
                    EosDelivered = false;
                    return (int)HRESULT.NOERROR;
                }

                // The input pin goes inactive before ReceiveLock is taken; the output pin and
                // StopStreaming run under it.
                input.Inactive();

                var receiverLockHeld = false;
                try
                {
                    Monitor.Enter(ReceiveLock, ref receiverLockHeld);

                    Output.Inactive();
                    int hr = StopStreaming();
                    // The state changes only if StopStreaming succeeds; on failure the filter
                    // keeps its previous state with both pins already inactive.
                    if (hr >= 0)
                    {
                        State = FilterState.Stopped;
                        EosDelivered = false;
                    }
                    return hr;
                }
                finally
                {
                    if (receiverLockHeld) Monitor.Exit(ReceiveLock);
                }
            }
            finally
            {
                if (thisLockHeld) Monitor.Exit(SyncRoot);
            }
        }
        /// <summary>
        /// Override to undo StartStreaming; called from Stop under both locks.
        /// </summary>
        public virtual int StopStreaming()
        {
            return (int)HRESULT.NOERROR;
        }
    }
}
