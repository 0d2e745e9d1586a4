/*
 * Thin wrappers over the DirectShow interfaces a filter graph exposes. Each one gets its interface
 * by casting the graph builder in Allocate and drops it in Release. While nothing is held, most
 * members return a neutral default or an error HRESULT. DsBasicAudio also caches balance and
 * volume, and implements mute by writing a fixed low volume while keeping the caller's level for
 * unmuting. DsMediaControl turns the graph state into simple flags, waiting out intermediate
 * transitions, and EventCodeEventArgs carries a graph event code to subscribers.
 */
namespace System.Native.DirectShow
{
    using System.Drawing;
    using System.Runtime.InteropServices;

    public abstract class DsWrapperBase<T>
        where T : class
    {
        /// <summary>
        /// Value is the wrapper's only state; null means no graph is bound.
        /// </summary>
        internal bool IsAllocated
        {
            get
            {
                return Value != null;
            }
        }

        protected T Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Casting a COM object makes the runtime query it for T, so a graph lacking that interface
        /// makes this cast throw InvalidCastException.
        /// </summary>
        internal virtual void Allocate(IGraphBuilder value)
        {
            Value = (T)value;
        }

        /// <summary>
        /// Only clears the reference; no COM release is performed here.
        /// </summary>
        internal virtual void Release()
        {
            Value = null;
        }
    }

    [ComVisible(false)]
    public class DsBasicAudio 
        : DsWrapperBase<IBasicAudio>
    {
        public event EventHandler BalanceChanged;

        public event EventHandler VolumeChanged;

        /// <summary>
        /// The cache holds the last value read or written. The matching Known flag says whether
        /// that value came from a successful device call, and while the flag is false, the next
        /// read asks the device again.
        /// </summary>
        private int _Balance;

        private bool _BalanceKnown;

        private bool _Mute;

        private int _Volume;

        private bool _VolumeKnown;

        public int Balance
        {
            get
            {
                int retVal;
                // Returns the cached value when known. Otherwise it reads the device, caches only
                // on success, and returns 0 when the read fails or no interface is held.
                if (_BalanceKnown)
                {
                    retVal = _Balance;
                }
                else
                {
                    int balance;
                    HRESULT hResult;
                    if (TryGetBalance(out balance, out hResult))
                    {
                        _BalanceKnown = true;
                        retVal = _Balance = balance;
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
                return retVal;
            }

            set
            {
                // Writes when the value differs or the cache is not trusted. The requested value
                // is stored and BalanceChanged raised even if the write fails; the flag then stays
                // false.
                if (!_BalanceKnown || (_Balance != value))
                {
                    HRESULT hResult;
                    _BalanceKnown = TrySetBalance(value, out hResult);
                    _Balance = value;
                    OnBalanceChanged();
                }
            }
        }

        /// <summary>
        /// Mute lives only in this field. Toggling it writes to the device through OnMuteChanged.
        /// </summary>
        public bool Mute
        {
            get
            {
                return _Mute;
            }

            set
            {
                if (_Mute != value)
                {
                    _Mute = value;
                    OnMuteChanged(value);
                }
            }
        }

        public int Volume
        {
            get
            {
                int retVal;
                // While muted, the device holds the mute level, so the stored caller volume is
                // returned instead of being read back.
                if (_VolumeKnown || _Mute)
                {
                    retVal = _Volume;
                }
                else
                {
                    int volume;
                    HRESULT hResult;
                    if (TryGetVolume(out volume, out hResult))
                    {
                        _VolumeKnown = true;
                        retVal = _Volume = volume;
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
                return retVal;
            }

            set
            {
                if (!_VolumeKnown || (_Volume != value))
                {
                    // While muted, the new level is only stored, and OnMuteChanged applies it on
                    // unmute. VolumeChanged still fires.
                    if (!_Mute)
                    {
                        HRESULT hResult;
                        _VolumeKnown = TrySetVolume(value, out hResult);
                    }
                    _Volume = value;
                    OnVolumeChanged();
                }
            }
        }

        protected virtual void OnBalanceChanged()
        {
            var eh = BalanceChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Muting writes -10000 to the device and unmuting writes _Volume back; either way,
        /// _VolumeKnown records whether the write succeeded. Example: at volume -2000, muting
        /// writes -10000 while Volume still reads -2000, and unmuting writes -2000 again. If the
        /// volume was never read or set, _Volume is 0 and unmuting writes 0.
        /// </summary>
        private void OnMuteChanged(bool value)
        {
            HRESULT hResult;
            _VolumeKnown = value ? TrySetVolume(-10000, out hResult) : TrySetVolume(_Volume, out hResult);
        }

        protected virtual void OnVolumeChanged()
        {
            var eh = VolumeChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each Try* helper succeeds only when an interface is held and the call succeeds. With no
        /// interface, hResult stays E_INVALIDARG, which separates that case from a device error
        /// code.
        /// </summary>
        private bool TryGetBalance(out int result, out HRESULT hResult)
        {
            result = 0;
            hResult = HRESULT.E_INVALIDARG;
            return ((Value != null) && (hResult = (HRESULT)Value.get_Balance(out result)).Succeeded);
        }

        private bool TryGetVolume(out int result, out HRESULT hResult)
        {
            result = 0;
            hResult = HRESULT.E_INVALIDARG;
            return ((Value != null) && (hResult = (HRESULT)Value.get_Volume(out result)).Succeeded);
        }

        private bool TrySetBalance(int value, out HRESULT hResult)
        {
            hResult = HRESULT.E_INVALIDARG;
            return ((Value != null) && (hResult = (HRESULT)Value.put_Balance(value)).Succeeded);
        }

        private bool TrySetVolume(int value, out HRESULT hResult)
        {
            hResult = HRESULT.E_INVALIDARG;
            return ((Value != null) && (hResult = (HRESULT)Value.put_Volume(value)).Succeeded);
        }
    }

    [ComVisible(false)]
    public class DsBasicVideo
        : DsWrapperBase<IBasicVideo>
    {
        /// <summary>
        /// Sentinel values for a failed read. The Try* methods detect failure by comparing against
        /// them, so a genuine result equal to a sentinel would also read as failure.
        /// </summary>
        private static readonly Rectangle _InvalidRectangle = new Rectangle(-999, -999, 0, 0);

        private static readonly Size _InvalidSize = new Size(-1, -1);

        /// <summary>
        /// Each getter returns 0, Rectangle.Empty or Size.Empty when no interface is held or the
        /// call fails.
        /// </summary>
        public double AvgTimePerFrame
        {
            get
            {
                double result;
                HRESULT hResult;
                return TryGetAvgTimePerFrame(out result, out hResult) ? result : 0;
            }
        }

        public int BitErrorRate
        {
            get
            {
                int result;
                HRESULT hResult;
                return TryGetBitErrorRate(out result, out hResult) ? result : 0;
            }
        }

        public int BitRate
        {
            get
            {
                int result;
                HRESULT hResult;
                return TryGetBitRate(out result, out hResult) ? result : 0;
            }
        }

        public Rectangle DestinationBounds
        {
            get
            {
                Rectangle result;
                HRESULT hResult;
                return TryGetDestinationPosition(out result, out hResult) ? result : Rectangle.Empty;
            }

            set
            {
                SetDestinationPosition(value);
            }
        }

        public Rectangle SourceBounds
        {
            get
            {
                Rectangle result;
                HRESULT hResult;
                return TryGetSourcePosition(out result, out hResult) ? result : Rectangle.Empty;
            }

            set
            {
                SetSourcePosition(value);
            }
        }

        public Size VideoSize
        {
            get
            {
                Size result;
                HRESULT hResult;
                return TryGetVideoSize(out result, out hResult) ? result : Size.Empty;
            }
        }

        /// <summary>
        /// Rectangle X, Y, Width and Height map to the interface's left, top, width and height. It
        /// returns E_UNEXPECTED when no interface is held, and otherwise the interface's own
        /// HRESULT.
        /// </summary>
        public HRESULT SetDestinationPosition(Rectangle value)
        {
            return (Value != null) ? (HRESULT)Value.SetDestinationPosition(value.X, value.Y, value.Width, value.Height) : HRESULT.E_UNEXPECTED;
        }

        public HRESULT SetSourcePosition(Rectangle value)
        {
            return (Value != null) ? (HRESULT)Value.SetSourcePosition(value.X, value.Y, value.Width, value.Height) : HRESULT.E_UNEXPECTED;
        }
        
        private bool TryGetAvgTimePerFrame(out double result, out HRESULT hResult)
        {
            result = 0;
            hResult = HRESULT.E_INVALIDARG;
            return ((Value != null) && (hResult = (HRESULT)Value.get_AvgTimePerFrame(out result)).Succeeded);
        }

        private bool TryGetBitErrorRate(out int result, out HRESULT hResult)
        {
            result = 0;
            hResult = HRESULT.E_INVALIDARG;
            return ((Value != null) && (hResult = (HRESULT)Value.get_BitErrorRate(out result)).Succeeded);
        }

        private bool TryGetBitRate(out int result, out HRESULT hResult)
        {
            result = 0;
            hResult = HRESULT.E_INVALIDARG;
            return ((Value != null) && (hResult = (HRESULT)Value.get_BitRate(out result)).Succeeded);
        }

        private bool TryGetDestinationPosition(out Rectangle result, out HRESULT hResult)
        {
            hResult = HRESULT.E_INVALIDARG;

            int left;
            int top;
            int width;
            int height;
            // The four out values become Rectangle's X, Y, Width and Height in that order.
            result = ((Value != null) && (hResult = (HRESULT)Value.GetDestinationPosition(out left, out top, out width, out height)).Succeeded) ? new Rectangle(left, top, width, height) : _InvalidRectangle;

            return result != _InvalidRectangle;
        }

        private bool TryGetSourcePosition(out Rectangle result, out HRESULT hResult)
        {
            hResult = HRESULT.E_INVALIDARG;

            int left;
            int top;
            int width;
            int height;
            result = ((Value != null) && (hResult = (HRESULT)Value.GetSourcePosition(out left, out top, out width, out height)).Succeeded) ? new Rectangle(left, top, width, height) : _InvalidRectangle;

            return result != _InvalidRectangle;
        }

        private bool TryGetVideoSize(out Size result, out HRESULT hResult)
        {
            hResult = HRESULT.E_INVALIDARG;

            int width;
            int height;
            result = ((Value != null) && (hResult = (HRESULT)Value.GetVideoSize(out width, out height)).Succeeded) ? new Size(width, height) : _InvalidSize;

            return result != _InvalidSize;
        }
    }

    public class DsMediaControl
        : DsWrapperBase<IMediaControl>
    {
        public bool IsPaused
        {
            get
            {
                return State == FilterState.Paused;
            }
        }

        public bool IsRunning
        {
            get
            {
                return State == FilterState.Running;
            }
        }

        public bool IsStopped
        {
            get
            {
                return State == FilterState.Stopped;
            }
        }

        /// <summary>
        /// Each GetState call waits up to 200 ms. VFW_S_STATE_INTERMEDIATE means a transition is
        /// still in progress, so it polls until a final state or an error. Failures and an unbound
        /// interface both read as Stopped, so IsStopped is also true when no graph is open.
        /// </summary>
        public FilterState State
        {
            get
            {
                FilterState filterState = FilterState.Stopped;
                int hr = (int)HRESULT.E_INVALIDARG;
                if (Value != null)
                {
                    do
                    {
                        hr = Value.GetState(200, out filterState);
                    } while (hr == (int)HRESULT.VFW_S_STATE_INTERMEDIATE);
                }
                return (((HRESULT)hr).Succeeded ? filterState : FilterState.Stopped);
            }
        }

        public virtual HRESULT Pause()
        {
            // Every command here returns E_UNEXPECTED when no interface is held, and otherwise the
            // graph's own result.
            return Value != null ? (HRESULT)Value.Pause() : HRESULT.E_UNEXPECTED;
        }

        public HRESULT RenderFile(string strFilename)
        {
            return Value != null ? (HRESULT)Value.RenderFile(strFilename) : HRESULT.E_UNEXPECTED;
        }

        public virtual HRESULT Run()
        {
            return Value != null ? (HRESULT)Value.Run() : HRESULT.E_UNEXPECTED;
        }

        public virtual HRESULT Stop()
        {
            return Value != null ? (HRESULT)Value.Stop() : HRESULT.E_UNEXPECTED;
        }

        public virtual HRESULT StopWhenReady()
        {
            return Value != null ? (HRESULT)Value.StopWhenReady() : HRESULT.E_UNEXPECTED;
        }
    }

    /// <summary>
    /// Carries one graph event code to MediaEventReceived subscribers, such as the playback base
    /// class, which stops on completion or error codes.
    /// </summary>
    public class EventCodeEventArgs
        : EventArgs
    {
        public EventCode EventCode
        {
            get;
            private set;
        }

        public EventCodeEventArgs(EventCode eventCode)
        {
            EventCode = eventCode;
        }
    }
}
