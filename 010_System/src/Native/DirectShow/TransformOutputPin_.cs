/*
 * An output pin for TransformFilter_ with two roles. It forwards every media-seeking call to the
 * seeking object of the filter's input pin, and it routes connection and media-type work to the
 * owning filter. Each seeking method returns E_NOINTERFACE when the input pin has no seeking
 * object, and sets its out values to zero, None or Guid.Empty. The connection methods refuse or
 * report nothing while the input pin is unconnected, because output types are derived from the
 * input's current media type.
 */
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace System.Native.DirectShow
{
    [ComVisible(false)]
    [ClassInterface(ClassInterfaceType.None)]
    [SecurityPermission(SecurityAction.Demand, UnmanagedCode = true)]
    [SecurityPermission(SecurityAction.InheritanceDemand, UnmanagedCode = true)]
    public class TransformOutputPin_ : BaseOutputPin_, IMediaSeeking_
    {
        /// <summary>
        /// Read again on every call, so it reflects the input pin's current seeking object; each
        /// method copies it to a local so the null check and the call use the same value.
        /// </summary>
        protected IMediaSeekingImpl_ Seeking
        {
            get
            {
                return ((TransformFilter_)Filter).Input.Seeking;
            }
        }

        public TransformOutputPin_(string name, TransformFilter_ filter) 
          : base(name, filter)
        {
        }

        public int CheckCapabilities(ref AMSeekingSeekingCapabilities pCapabilities)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.CheckCapabilities(ref pCapabilities);

            // With no upstream seeking object, capabilities are left untouched and E_NOINTERFACE
            // is returned.
            return (int)HRESULT.E_NOINTERFACE;
        }

        public int ConvertTimeFormat(out long pTarget, ref Guid pTargetFormat, long source, ref Guid pSourceFormat)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.ConvertTimeFormat(out pTarget, ref pTargetFormat, source, ref pSourceFormat);

            // Out parameters must be assigned before returning, so the fallback zeroes them.
            pTarget = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetAvailable(out long pEarliest, out long pLatest)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetAvailable(out pEarliest, out pLatest);

            pLatest = pEarliest = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetCapabilities(out pCapabilities);

            // None reports no seeking capability to the caller.
            pCapabilities = AMSeekingSeekingCapabilities.None;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetCurrentPosition(out long pCurrent)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetCurrentPosition(out pCurrent);

            pCurrent = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetDuration(out long pDuration)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetDuration(out pDuration);

            pDuration = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetPositions(out long pCurrent, out long pStop)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetPositions(out pCurrent, out pStop);

            pCurrent = 0; pStop = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetPreroll(out long pllPreroll)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetPreroll(out pllPreroll);

            pllPreroll = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetRate(out double pdRate)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetRate(out pdRate);

            pdRate = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetStopPosition(out long pStop)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetStopPosition(out pStop);

            pStop = 0;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int GetTimeFormat(out Guid pFormat)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.GetTimeFormat(out pFormat);

            // Guid.Empty stands for no time format when nothing upstream answers.
            pFormat = Guid.Empty;

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int IsFormatSupported(ref Guid pFormat)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.IsFormatSupported(ref pFormat);

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int IsUsingTimeFormat(ref Guid pFormat)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.IsUsingTimeFormat(ref pFormat);

            return (int)HRESULT.E_NOINTERFACE;
        }

        public int QueryPreferredFormat(out Guid pFormat)
        {
            var seeking = Seeking;
            if (seeking != null)
                return seeking.QueryPreferredFormat(out pFormat);

            pFormat = Guid.Empty;

            return (int)HRESULT.E_NOINTERFACE;
        }

        /// <summary>
        /// Only values are passed here and pStop is ref, so the fallback has nothing to zero and
        /// returns E_NOINTERFACE directly.
        /// </summary>
        public int SetPositions(long pCurrent, AMSeekingSeekingFlags dwCurrentFlags, ref long pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            var seeking = Seeking;

            return seeking != null
              ? seeking.SetPositions(pCurrent, dwCurrentFlags, ref pStop, dwStopFlags)
              : (int)HRESULT.E_NOINTERFACE;
        }

        public int SetRate(double dRate)
        {
            var seeking = Seeking;

            return seeking != null
              ? seeking.SetRate(dRate)
              : (int)HRESULT.E_NOINTERFACE;
        }

        public int SetTimeFormat(ref Guid pFormat)
        {
            var seeking = Seeking;

            return seeking != null
              ? seeking.SetTimeFormat(ref pFormat)
              : (int)HRESULT.E_NOINTERFACE;
        }

        /// <summary>
        /// The filter is told first, and its return value is ignored; the base pin's result decides
        /// the outcome.
        /// </summary>
        public override int BreakConnect()
        {
            PropPageSupport_.Assert(IsStopped);

            ((TransformFilter_)Filter).BreakConnect(PIN_DIRECTION.Output);

            return base.BreakConnect();
        }

        public override int CheckConnect(ref IPinImpl_ pin)
        {
            PropPageSupport_.Assert(((TransformFilter_)Filter).Input != null);

            // The output pin can't connect before the input pin has a connection; it returns
            // E_UNEXPECTED.
            if (!((TransformFilter_)Filter).Input.IsConnected)
                return (int)HRESULT.E_UNEXPECTED;

            // The filter's hook runs before the base check, and a failing code stops the
            // connection there.
            int hr = ((TransformFilter_)Filter).CheckConnect(PIN_DIRECTION.Output, ref pin);
            if (hr < 0)
                return hr;

            return base.CheckConnect(ref pin);
        }

        public override int CheckMediaType(ref AM_MEDIA_TYPE mt)
        {
            PropPageSupport_.Assert(((TransformFilter_)Filter).Input != null);

            // Without a connected input, every proposed output type is rejected with E_INVALIDARG.
            if (!((TransformFilter_)Filter).Input.IsConnected)
                return (int)HRESULT.E_INVALIDARG;

            // The filter decides whether the input's current type can be turned into the proposed
            // type.
            return ((TransformFilter_)Filter).CheckTransform(((TransformFilter_)Filter).Input.CurrentMediaType, mt);
        }

        public override int CompleteConnect(ref IPinImpl_ pReceivePin)
        {
            // The base connection is completed only after the filter's hook succeeds.
            int hr = ((TransformFilter_)Filter).CompleteConnect(PIN_DIRECTION.Output, ref pReceivePin);
            if (hr < 0)
                return hr;

            return base.CompleteConnect(ref pReceivePin);
        }

        public override int DecideBufferSize(ref IMemAllocatorImpl_ pAlloc, ref ALLOCATOR_PROPERTIES prop)
        {
            return ((TransformFilter_)Filter).DecideBufferSize(ref pAlloc, ref prop);
        }

        public override int GetMediaType(int iPosition, ref AM_MEDIA_TYPE pMediaType)
        {
            PropPageSupport_.Assert(((TransformFilter_)Filter).Input != null);

            // VFW_S_NO_MORE_ITEMS while the input is unconnected makes enumeration offer no output
            // types.
            if (!((TransformFilter_)Filter).Input.IsConnected)
                return (int)HRESULT.VFW_S_NO_MORE_ITEMS;

            return ((TransformFilter_)Filter).GetMediaType(iPosition, ref pMediaType);
        }

        public override int Notify(IntPtr pSelf, Quality q)
        {
            // Any result other than S_FALSE counts as handled and is returned. With the default
            // AlterQuality, every quality message goes upstream through the input pin.
            int hr = ((TransformFilter_)Filter).AlterQuality(q);
            if (hr != (int)HRESULT.S_FALSE)
                return hr;

            PropPageSupport_.Assert(((TransformFilter_)Filter).Input != null);
            return ((TransformFilter_)Filter).Input.PassNotify(q);
        }

        public override int SetMediaType(ref AM_MEDIA_TYPE mt)
        {
            PropPageSupport_.Assert(((TransformFilter_)Filter).Input != null);

            PropPageSupport_.Assert(((TransformFilter_)Filter).Input.CurrentMediaType.IsValid());

            // The filter hears of the new type only if the base pin accepted it.
            int hr = base.SetMediaType(ref mt);
            if (hr < 0)
                return hr;

            return ((TransformFilter_)Filter).SetMediaType(PIN_DIRECTION.Output, mt);
        }
    }
}
