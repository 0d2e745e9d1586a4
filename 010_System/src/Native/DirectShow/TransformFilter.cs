using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace System.Native.DirectShow
{
	/// <summary>
	/// Base for one-in, one-out filters: pin 0 is always the input pin and pin 1 the output pin, as
	/// created by OnInitializePins.
	/// </summary>
	[ComVisible(false), ClassInterface(ClassInterfaceType.None), SecurityPermission(SecurityAction.Demand, UnmanagedCode = true), SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
	public abstract class TransformFilter : BaseFilter
	{
		#region Fields

		/// <summary>
		/// Held while streaming starts or stops so those steps do not run at the same time as work
		/// that takes this lock.
		/// </summary>
		private object _ReceiveLock = new object();
		/// <summary>
		/// Set once end-of-stream has been sent from Pause with no connected input; Stop clears it
		/// so the next Pause can send it again.
		/// </summary>
		private bool _EosDelivered;
		/// <summary>
		/// Limits the quality-change event to one per run; Pause resets it.
		/// </summary>
		private bool _QualityChanged;
		/// <summary>
		/// Set when Transform drops a frame; the next output buffer is requested with the
		/// previous-frames-skipped flag.
		/// </summary>
		private bool _SampleSkipped;

		#endregion

		#region Properties

		protected bool EosDelivered { get { return _EosDelivered; } set { _EosDelivered = value; } }

		public TransformInputPin Input
		{
			// Null until OnInitializePins has filled the pin list.
			get { return Pins.Count >= 1 ? (TransformInputPin)Pins[0] : null; }
		}

		public TransformOutputPin Output
		{
			get { return Pins.Count >= 2 ? (TransformOutputPin)Pins[1] : null; }
		}

		protected bool QualityChanged { get { return _QualityChanged; } set { _QualityChanged = value; } }

		public object ReceiveLock { get { return _ReceiveLock; } }

		protected bool SampleSkipped { get { return _SampleSkipped; } set { _SampleSkipped = value; } }

		#endregion
		#region Methods

		protected TransformFilter(string name)
			: base(name) { }

		/// <summary>
		/// Provides a method to change the rate at which the upstream filter sends samples to the Transform Filter based on its internal state.
		/// </summary>
		/// <param name="q">The quality message.</param>
		public virtual int AlterQuality(Quality q)
		{
			return HRESULT.S_FALSE;
		}

		/// <summary>
		/// Pass the flush call downstream, base classes should over-ride
		/// Transform filters are one and one out and are implemented as flush first because
		/// it is cheaper this way and delivers the EndFlush downstream fewer times
		/// You should not need to over-ride this unless you do something really weird
		/// </summary>
		public virtual int BeginFlush()
		{
			// With no output pin there is nowhere to forward the flush, so it counts as success.
			return Output != null ?
				Output.DeliverBeginFlush() :
				HRESULT.NOERROR;
		}

		/// <summary>
		/// This is called when either pin is about to be disconnected
		/// </summary>
		public virtual int BreakConnect(PIN_DIRECTION direction)
		{
			return HRESULT.NOERROR;
		}

		/// <summary>
		/// This is called when either pin is about to be connected
		/// </summary>
		public virtual int CheckConnect(PIN_DIRECTION direction, ref IPinImpl pPin)
		{
			return HRESULT.NOERROR;
		}

		public virtual int CompleteConnect(PIN_DIRECTION direction, ref IPinImpl pPin)
		{
			return HRESULT.NOERROR;
		}

		/// <summary>
		/// Pass the EndFlush call downstream, Only One Output pin
		/// If you have a subclass, Call this at the end of your EndFlush Delivery
		/// </summary>
		public virtual int EndFlush()
		{
			TransformOutputPin outputPin = Output;
			// Unlike BeginFlush, this assumes the output pin exists and fails if it does not.
			Diagnostics.Debug.Assert(outputPin != null);
			return outputPin.DeliverEndFlush();
		}

		/// <summary>
		/// pass EndOfStream downstream, If you need to know about EndOfStream youd should override
		/// </summary>
		public virtual int EndOfStream()
		{
			return Output != null ?
				Output.DeliverEndOfStream() :
				HRESULT.NOERROR;
		}

		/// <summary>
		/// Finds a pin by its identifier: ids containing "In" give the input pin,
		/// ids containing "Out" give the output pin, anything else is left to the base filter
		/// </summary>
		/// <param name="id">The pin identifier</param>
		/// <param name="ppPin">The pin found</param>
		public override int FindPin(string id, out IPin ppPin)
		{
			int value;
			// Ordinal substring match, so any id containing "In" wins before "Out" is tried;
			// "XForm In" and "XForm Out" map to pins 0 and 1.
			if (id.IndexOf("In", StringComparison.Ordinal) != -1)
			{
				ppPin = Input;
				value = HRESULT.NOERROR;
			}
			else if (id.IndexOf("Out", StringComparison.Ordinal) != -1)
			{
				ppPin = Output;
				value = HRESULT.NOERROR;
			}
			else
			{
				value = base.FindPin(id, out ppPin);
			}
			return value;
		}

		/// <summary>
		/// Gets an output buffer from the downstream allocator and copies timing and flags from the
		/// current input sample onto it. On failure the allocator's result is returned and
		/// outMediaSample stays null.
		/// </summary>
		protected virtual int InitializeOutputSample(ref IMediaSampleImpl sample, out IMediaSampleImpl outMediaSample)
		{
			outMediaSample = null;

			// Tells the allocator when frames were dropped since the last delivery.
			AMGBF dwFlags = SampleSkipped ? AMGBF.PrevFramesSkipped : 0;

			AMSample2Properties inputProps = Input.SampleProps;
			// Only splice points from the input are flagged as sync points when asking for the
			// buffer.
			if ((inputProps.dwSampleFlags & AMSamplePropertyFlags.SplicePoint) == 0)
				dwFlags |= AMGBF.NotAsyncPoint;

			// Start and stop times are passed only when the input marks them valid; otherwise
			// null.
			DsLong rtStart = (inputProps.dwSampleFlags & AMSamplePropertyFlags.TimeValid) == AMSamplePropertyFlags.TimeValid ? (DsLong)inputProps.tStart : null;
			DsLong rtStop = (inputProps.dwSampleFlags & AMSamplePropertyFlags.StopValid) == AMSamplePropertyFlags.StopValid ? (DsLong)inputProps.tStop : null;

			IntPtr pSample;
			int hr = Output.GetDeliveryBuffer(out pSample, rtStart, rtStop, dwFlags);
			bool succeeded = hr >= 0;
			if (succeeded)
			{
				outMediaSample = new IMediaSampleImpl(pSample);
				Guid riid = typeof(IMediaSample2).GUID;
				IntPtr pUnk;
				// Copies properties in one step through IMediaSample2 when available, else sets
				// each property through IMediaSample.
				if (outMediaSample.QueryInterface(ref riid, out pUnk) == HRESULT.S_OK)
				{
					using (IMediaSample2Impl sample2 = new IMediaSample2Impl(pUnk, true))
					{
						int size = Marshal.SizeOf(typeof(AMSample2Properties));
						IntPtr pProps = Marshal.AllocCoTaskMem(size);
						try
						{
							int propsResult = sample2.GetProperties(size, pProps);
							if (propsResult >= 0)
							{
								AMSample2Properties outputProps = (AMSample2Properties)Marshal.PtrToStructure(pProps, typeof(AMSample2Properties));
								outputProps.tStart = inputProps.tStart;
								outputProps.tStop = inputProps.tStop;
								outputProps.dwTypeSpecificFlags = inputProps.dwTypeSpecificFlags;
								// Keeps only the type-changed bit from the output sample and
								// copies every input flag except the 8 bit (mask -9 clears bit 3).
								outputProps.dwSampleFlags = (outputProps.dwSampleFlags & AMSamplePropertyFlags.TypeChanged | inputProps.dwSampleFlags & (AMSamplePropertyFlags)(-9));
								// cbData is cut at dwStreamId, so SetProperties writes only the
								// fields before it and leaves the stream id unchanged.
								outputProps.cbData = Marshal.OffsetOf(typeof(AMSample2Properties), "dwStreamId").ToInt32();
								Marshal.StructureToPtr(outputProps, pProps, true);
								sample2.SetProperties(outputProps.cbData, pProps);
							}
						}
						finally
						{
							Marshal.FreeCoTaskMem(pProps);
						}
					}
				}
				else
				{
					bool timeValid = (inputProps.dwSampleFlags & AMSamplePropertyFlags.TimeValid) == AMSamplePropertyFlags.TimeValid;
					if (timeValid)
					{
						outMediaSample.SetTime(inputProps.tStart, inputProps.tStop);
					}
					bool splicePoint = (inputProps.dwSampleFlags & AMSamplePropertyFlags.SplicePoint) == AMSamplePropertyFlags.SplicePoint;
					if (splicePoint)
					{
						outMediaSample.SetSyncPoint(true);
					}
					bool discontinuity = (inputProps.dwSampleFlags & AMSamplePropertyFlags.DataDiscontinuity) == AMSamplePropertyFlags.DataDiscontinuity;
					if (discontinuity)
					{
						outMediaSample.SetDiscontinuity(true);
						SampleSkipped = false;
					}
					long mediaStart;
					long mediaStop;
					// Media time is copied only when GetMediaTime returns NOERROR exactly.
					int mediaTime = sample.GetMediaTime(out mediaStart, out mediaStop);
					bool hasMediaTime = mediaTime == HRESULT.NOERROR;
					if (hasMediaTime)
					{
						outMediaSample.SetMediaTime(mediaStart, mediaStop);
					}
				}
				// A discontinuity resets the skip state on both paths.
				bool isDiscontinuous = (inputProps.dwSampleFlags & AMSamplePropertyFlags.DataDiscontinuity) == AMSamplePropertyFlags.DataDiscontinuity;
				if (isDiscontinuous)
				{
					SampleSkipped = false;
				}
				hr = HRESULT.S_OK;
			}
			return hr;
		}

		public virtual int NewSegment(long tStart, long tStop, double dRate)
		{
			return Output != null ?
				Output.DeliverNewSegment(tStart, tStop, dRate) :
				HRESULT.NOERROR;
		}

		protected override int OnInitializePins(out List<BasePin> pins)
		{
			pins = new List<BasePin>();
			lock (SyncRoot)
			{
				// Input pin
				pins.Add(new TransformInputPin("XForm In", this));

				// Output pin
				pins.Add(new TransformOutputPin("XForm Out", this));
			}
			return HRESULT.NOERROR;
		}

		/// <summary>
		/// Handles one input sample: samples with a nonzero stream id go downstream unchanged;
		/// others are transformed into a new buffer. The output buffer is always released here,
		/// whatever the result.
		/// </summary>
		public virtual int OnReceive(ref IMediaSampleImpl sample)
		{
			IMediaSampleImpl outMediaSample = null;
			int value;
			try
			{
				// Only stream id 0 carries media data to transform.
				if (Input.SampleProps.dwStreamId != 0)
				{
					value = Output.Deliver(ref sample);
				}
				else if (HRESULT.Succeeded(value = InitializeOutputSample(ref sample, out outMediaSample)))
				{
					if ((value = Transform(ref sample, ref outMediaSample)) == HRESULT.NOERROR)
					{
						value = Output.Deliver(ref outMediaSample);
						SampleSkipped = false;
					}
					else if (value == HRESULT.S_FALSE)
					{
						SampleSkipped = true;
						// Sends the quality-change event only for the first dropped frame since
						// the last Pause.
						if (!QualityChanged)
						{
							NotifyEvent(EventCode.QUALITY_CHANGE, IntPtr.Zero, IntPtr.Zero);
							QualityChanged = true;
						}
						value = HRESULT.NOERROR;
					}
				}
			}
			finally
			{
				if (outMediaSample != null)
				{
					outMediaSample.Release();
				}
			}
			return value;
		}

		/// <summary>
		/// Runs under SyncRoot. StartStreaming is called only when going from Stopped with both
		/// pins connected, and base.Pause runs only if it succeeds.
		/// </summary>
		public override int Pause()
		{
			int value;
			lock (SyncRoot)
			{
				value = HRESULT.NOERROR;

				if (State != FilterState.Paused)
				{
					// If we have no input pin or it isn't connected yet, then we are paused
					if (Input == null || !Input.IsConnected)
					{
						if (Output != null && !EosDelivered)
						{
							// We don't have any input pin, we can deliver the EOS now (which will
							// change our state to EC_COMPLETE)
							Output.DeliverEndOfStream();
							EosDelivered = true;
						}
						State = FilterState.Paused;
					}
					else if (!Output.IsConnected)
					{
						State = FilterState.Paused;
					}
					// If we are going into a paused state from stopped, tell the derived class
					// that it should commence streaming.
					else
					{
						if (State == FilterState.Stopped)
						{
							lock (ReceiveLock)
							{
								value = StartStreaming();
							}
						}
						if (HRESULT.Succeeded(value))
						{
							value = base.Pause();
						}
					}
				}
				// Both flags reset on every Pause call, even when the state did not change.
				SampleSkipped = false;
				QualityChanged = false;
			}
			return value;
		}

		public virtual int SetMediaType(PIN_DIRECTION direction, AMMediaType mt)
		{
			return HRESULT.NOERROR;
		}

		public virtual int StartStreaming()
		{
			return HRESULT.NOERROR;
		}

		/// <summary>
		/// Input is made inactive first, outside ReceiveLock, so no new samples start. The output
		/// is then made inactive and StopStreaming called under ReceiveLock. If StopStreaming fails
		/// the state stays unchanged.
		/// </summary>
		public override int Stop()
		{
			int value;
			lock (SyncRoot)
			{
				if (State != FilterState.Stopped)
				{
					TransformInputPin inputPin = Input;
					TransformOutputPin outputPin = Output;
					// An input pin without an output pin breaks the two-pin rule.
					Diagnostics.Debug.Assert(Input == null || Output != null);
					if (inputPin == null || !inputPin.IsConnected || outputPin.IsConnected == false)
					{
						State = FilterState.Stopped;
						EosDelivered = false;
						value = HRESULT.NOERROR;
					}
					else
					{
						inputPin.Inactive();
						lock (ReceiveLock)
						{
							Output.Inactive();
							value = StopStreaming();
							if (HRESULT.Succeeded(value))
							{
								State = FilterState.Stopped;
								EosDelivered = false;
							}
						}
					}
				}
				else
				{
					value = HRESULT.NOERROR;
				}
			}
			return value;

		}

		/// <summary>
		/// Called when we stop streaming.
		/// </summary>
		public virtual int StopStreaming()
		{
			return HRESULT.NOERROR;
		}

		#endregion

		#region DirectShow

		#region Methods

		/// <summary>
		/// Check that you can support this input type
		/// Normally you will check the major type and the subtype
		/// </summary>
		public abstract int CheckInputType(AMMediaType pmt);

		/// <summary>
		/// Check that you can support the transform from this input to this output
		/// </summary>
		public abstract int CheckTransform(AMMediaType src, AMMediaType dst);
		/// <summary>
		/// Tell the output pin's allocator what size buffers we require. Can only do this
		/// when the input is connected
		/// </summary>
		/// <param name="pAlloc">the allocator for the output pin</param>
		/// <param name="prop">The Allocator properties required for this transform</param>
		public abstract int DecideBufferSize(ref IMemAllocatorImpl pAlloc, ref AllocatorProperties prop);

		/// <summary>
		/// Provides an iterated media type TransformInputPin and Transform filter, by type not index
		/// </summary>
		/// <param name="iPosition">positional identifier 0,1,2...</param>
		/// <param name="pMediaType">the returned media type</param>
		public abstract int GetMediaType(int iPosition, out AMMediaType pMediaType);
		/// <summary>
		/// This function is the main one in the transform filter simply because it
		/// does the conversion on a sample by sample basis - while most other functions
		/// almost set themselves up and are then ignored we have to do this for EVERY sample
		/// 
		/// Returning an error causes the whole graph to stop - so return NOERROR on everything
		/// but errors where you are totally stopping the graph(not where the sample is duff!)
		/// </summary>
		public abstract int Transform(ref IMediaSampleImpl pIn, ref IMediaSampleImpl pOut);
		#endregion

		#endregion
	}
}
