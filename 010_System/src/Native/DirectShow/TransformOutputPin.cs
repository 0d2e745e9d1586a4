/*
 * Output pin of a transform filter: it hands connection, media-type, buffer and quality decisions
 * to its owning filter and forwards every seeking call to the seeking object held by the filter's
 * input pin. Each IMediaSeeking member reads Filter.Input.Seeking, sets any out values to a
 * default, and then either delegates or returns E_NOINTERFACE when no seeking object is present.
 * The connection hooks require the input pin to be connected already, so the input side must
 * connect before this pin can connect, offer types or accept one.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace System.Native.DirectShow
{
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    [SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    public class TransformOutputPin : BaseOutputPin, IMediaSeeking
    {
        #region Group

        /// <summary>
        /// The cast relies on the constructor having been given a TransformFilter; any other owner
        /// would make this property throw InvalidCastException.
        /// </summary>
        protected TransformFilter Filter => (TransformFilter) base.Filter;

        /// <summary>
        /// This is the same object the IMediaSeeking members below read through
        /// Filter.Input.Seeking, and it can be null.
        /// </summary>
        protected IMediaSeekingImpl Seeking => Filter.Input.Seeking;

        #endregion Group

        #region Constructor

        public TransformOutputPin(string name, TransformFilter filter) : base(name, filter)
        {
        }

        #endregion Constructor

        #region Methods - IMediaSeeking Members

        public int CheckCapabilities(ref AMSeekingSeekingCapabilities pCapabilities)
        {
            var seeking = Filter.Input.Seeking;
            // When no seeking object exists, pCapabilities is returned unchanged along with
            // E_NOINTERFACE.
            return (seeking != null) ? seeking.CheckCapabilities(ref pCapabilities) : (int) HRESULT.E_NOINTERFACE;
        }

        public int ConvertTimeFormat(out long pTarget, DsGuid pTargetFormat, long source, DsGuid pSourceFormat)
        {
            var seeking = Filter.Input.Seeking;
            // C# requires out parameters to be assigned on every path, so they are defaulted
            // first; when the call is delegated, the callee overwrites them.
            pTarget = 0;
            return (seeking != null)
                ? seeking.ConvertTimeFormat(out pTarget, pTargetFormat, source, pSourceFormat)
                : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetAvailable(out long pEarliest, out long pLatest)
        {
            var seeking = Filter.Input.Seeking;
            pLatest = 0;
            pEarliest = 0;
            return (seeking != null) ? seeking.GetAvailable(out pEarliest, out pLatest) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities)
        {
            var seeking = Filter.Input.Seeking;
            pCapabilities = AMSeekingSeekingCapabilities.None;
            return (seeking != null) ? seeking.GetCapabilities(out pCapabilities) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetCurrentPosition(out long pCurrent)
        {
            IMediaSeeking seeking = Filter.Input.Seeking;
            pCurrent = 0;
            return (seeking != null) ? seeking.GetCurrentPosition(out pCurrent) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetDuration(out long pDuration)
        {
            var seeking = Filter.Input.Seeking;
            pDuration = 0;
            return (seeking != null) ? seeking.GetDuration(out pDuration) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetPositions(out long pCurrent, out long pStop)
        {
            var seeking = Filter.Input.Seeking;
            pCurrent = 0;
            pStop = 0;
            return (seeking != null) ? seeking.GetPositions(out pCurrent, out pStop) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetPreroll(out long pllPreroll)
        {
            var seeking = Filter.Input.Seeking;
            pllPreroll = 0;
            return (seeking != null) ? seeking.GetPreroll(out pllPreroll) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetRate(out double pdRate)
        {
            var seeking = Filter.Input.Seeking;
            pdRate = 0;
            return (seeking != null) ? seeking.GetRate(out pdRate) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetStopPosition(out long pStop)
        {
            var seeking = Filter.Input.Seeking;
            pStop = 0;
            return (seeking != null) ? seeking.GetStopPosition(out pStop) : (int) HRESULT.E_NOINTERFACE;
        }

        public int GetTimeFormat(out Guid pFormat)
        {
            var seeking = Filter.Input.Seeking;
            pFormat = Guid.Empty;
            return (seeking != null) ? seeking.GetTimeFormat(out pFormat) : (int) HRESULT.E_NOINTERFACE;
        }

        public int IsFormatSupported(Guid pFormat)
        {
            var seeking = Filter.Input.Seeking;
            return (seeking != null) ? seeking.IsFormatSupported(pFormat) : (int) HRESULT.E_NOINTERFACE;
        }

        public int IsUsingTimeFormat(Guid pFormat)
        {
            var seeking = Filter.Input.Seeking;
            return (seeking != null) ? seeking.IsUsingTimeFormat(pFormat) : (int) HRESULT.E_NOINTERFACE;
        }

        public int QueryPreferredFormat(out Guid pFormat)
        {
            var seeking = Filter.Input.Seeking;
            pFormat = Guid.Empty;
            return (seeking != null) ? seeking.QueryPreferredFormat(out pFormat) : (int) HRESULT.E_NOINTERFACE;
        }

        /// <summary>
        /// Positions and flags are passed through untouched; only the input pin's seeking object
        /// interprets them.
        /// </summary>
        public int SetPositions(DsLong pCurrent, AMSeekingSeekingFlags dwCurrentFlags, DsLong pStop,
                                AMSeekingSeekingFlags dwStopFlags)
        {
            var seeking = Filter.Input.Seeking;
            return (seeking != null)
                ? seeking.SetPositions(pCurrent, dwCurrentFlags, pStop, dwStopFlags)
                : (int) HRESULT.E_NOINTERFACE;
        }

        public int SetRate(double dRate)
        {
            var seeking = Filter.Input.Seeking;
            return (seeking != null) ? seeking.SetRate(dRate) : (int) HRESULT.E_NOINTERFACE;
        }

        public int SetTimeFormat(Guid pFormat)
        {
            var seeking = Filter.Input.Seeking;
            return (seeking != null) ? seeking.SetTimeFormat(pFormat) : (int) HRESULT.E_NOINTERFACE;
        }

        #endregion Methods - IMediaSeeking Members

        #region Methods - Overriden Members

        public override int BreakConnect()
        {
            // Only checked in debug builds; the filter is notified of the output disconnect before
            // the base pin clears its own connection state.
            Debug.Assert(IsStopped);

            Filter.BreakConnect(PIN_DIRECTION.Output);

            return base.BreakConnect();
        }

        public override int CheckConnect(ref IPinImpl pin)
        {
            // Negotiation is refused with E_UNEXPECTED until the input pin has connected, because
            // the output format depends on the input format.
            var input = Filter.Input;
            Debug.Assert(input != null);

            if (input.IsConnected)
            {
                var hr = Filter.CheckConnect(PIN_DIRECTION.Output, ref pin);

                // A negative HRESULT from the filter vetoes the connection and skips the base
                // check; zero or positive continues into the base pin.
                return (hr >= 0) ? base.CheckConnect(ref pin) : hr;
            }
            else
            {
                return (int) HRESULT.E_UNEXPECTED;
            }
        }

        public override int CheckMediaType(AMMediaType mt)
        {
            var input = Filter.Input;
            Debug.Assert(input != null);

            // The filter judges the proposed output type against the input's current type, so
            // E_INVALIDARG is returned while the input has no type.
            return (!input.IsConnected) ? (int) HRESULT.E_INVALIDARG : Filter.CheckTransform(input.CurrentMediaType, mt);
        }

        public override int CompleteConnect(ref IPinImpl pReceivePin)
        {
            // The filter sees the completed connection first, and a failure stops the base pin
            // from finishing it.
            var hr = Filter.CompleteConnect(PIN_DIRECTION.Output, ref pReceivePin);

            return (hr >= 0) ? base.CompleteConnect(ref pReceivePin) : hr;
        }

        public override int DecideBufferSize(ref IMemAllocatorImpl pAlloc, ref AllocatorProperties prop)
        {
            // Allocator sizing is left entirely to the filter, which may change both the allocator
            // and the requested properties.
            return Filter.DecideBufferSize(ref pAlloc, ref prop);
        }

        public override int GetMediaType(int iPosition, out AMMediaType pMediaType)
        {
            // The out value is set to null so that the unconnected path still assigns it.
            pMediaType = null;

            var input = Filter.Input;
            Debug.Assert(input != null);

            // VFW_S_NO_MORE_ITEMS is a success code that ends enumeration. For example, before the
            // input connects, a request for position 0 reports that no types are available.
            return (input.IsConnected) ? Filter.GetMediaType(iPosition, out pMediaType) : (int) HRESULT.VFW_S_NO_MORE_ITEMS;
        }

        public override int Notify(IntPtr pSelf, Quality q)
        {
            // If AlterQuality returns S_FALSE, the filter did not handle the quality message, so
            // it is passed upstream through the input pin. Any other result, success or failure,
            // is returned as is.
            var hr = Filter.AlterQuality(q);
            if (hr == (int) HRESULT.S_FALSE)
            {
                var input = Filter.Input;
                Debug.Assert(input != null);

                hr = input.PassNotify(q);
            }
            return hr;
        }

        public override int SetMediaType(AMMediaType mt)
        {
            var input = Filter.Input;
            Debug.Assert(input != null);
            // These debug checks state the precondition that the input already has a valid type
            // whenever an output type is set.
            Debug.Assert(input.CurrentMediaType != null);
            Debug.Assert(input.CurrentMediaType.IsValid());

            // The base pin records the type first. If it fails, the filter is never told, so the
            // filter only learns of types the pin actually accepted.
            var hr = base.SetMediaType(mt);

            return (hr >= 0) ? Filter.SetMediaType(PIN_DIRECTION.Output, mt) : hr;
        }

        #endregion Methods - Overriden Members
    }
}
