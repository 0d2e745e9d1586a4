/*
 * Wraps the media seeking interface. Its properties turn a missing object or a failed call into 0,
 * Guid.Empty or an empty capability set, and their setters discard the result. Its HRESULT methods
 * preset their out values and return E_UNEXPECTED while no object is held. CurrentPosition and the
 * Available pair are built on top of those methods.
 */
using System;
using System.Native.DirectShow;

namespace System.Native.DirectShow
{
    /// <summary>Represents the IMediaSeeking_ that wraps COM object and perfoms semantic validation.</summary>
    public class DsMediaSeeking_
        : DsWrapperBase_<IMediaSeeking_>
    {
        /// <summary>
        /// A failed GetCapabilities yields the capability value 0, going through Int32 so the cast
        /// to the flags type is direct.
        /// </summary>
        public AMSeekingSeekingCapabilities Capabilities
        { get { AMSeekingSeekingCapabilities result; return unchecked((AMSeekingSeekingCapabilities)(GetCapabilities(out result).Succeeded ? (Int32)result : 0)); } }
        public Int64 CurrentPosition 
        {
            get { Int64 result; return GetCurrentPosition(out result).Succeeded ? result : 0; }
            // The current position is set absolutely, and the stop is marked NoPositioning, so the
            // 0 passed for it is ignored and the stop position stays as it was.
            set { Int64 current = 0; Int64 none = value; SetPositions(ref none, AMSeekingSeekingFlags.AbsolutePositioning, ref current, AMSeekingSeekingFlags.NoPositioning); }
        }
        public Int64 Duration
        { get { Int64 result; return this.Value != null && Value.GetDuration(out result) >= 0 ? result : 0; } }
        /// <summary>
        /// Each of these two properties makes its own GetAvailable call and keeps only one of the
        /// two results.
        /// </summary>
        public Int64 EarliestAvailable
        { get { Int64 earliest, latest; return GetAvailable(out earliest, out latest).Succeeded ? earliest : 0; } }
        public Int64 LatestAvailable
        { get { Int64 earliest, latest; return GetAvailable(out earliest, out latest).Succeeded ? latest : 0; } }
        public Guid PreferredFormat
        { get { Guid result; return this.Value != null && Value.QueryPreferredFormat(out result) >= 0 ? result : Guid.Empty; } }
        public Int64 Preroll
        { get { Int64 result; return this.Value != null && Value.GetPreroll(out result) >= 0 ? result : 0; } }
        public Double Rate
        {
            get { Double result; return this.Value != null && Value.GetRate(out result) >= 0 ? result : 0; }
            set { if (this.Value != null) Value.SetRate(value); }
        }
        public Int64 StopPosition
        { get { Int64 result; return this.Value != null && Value.GetStopPosition(out result) >= 0 ? result : 0; } }
        public Guid TimeFormat
        {
            get { Guid result; return this.Value != null && Value.GetTimeFormat(out result) >= 0 ? result : Guid.Empty; }
            set { if (this.Value != null) { Guid guid = value; Value.SetTimeFormat(ref guid); } }
        }

        public HRESULT ConvertTimeFormat(out Int64 pTarget, Guid pTargetFormat, Int64 source, Guid pSourceFormat)
        {
            pTarget = 0;
            return this.Value != null ? (HRESULT)Value.ConvertTimeFormat(out pTarget, ref pTargetFormat, source, ref pSourceFormat) : (HRESULT)HRESULT.E_UNEXPECTED;
        }
        public HRESULT GetAvailable(out Int64 pEarliest, out Int64 pLatest)
        {
            pEarliest = 0;
            pLatest = 0;
            return this.Value != null ? (HRESULT)Value.GetAvailable(out pEarliest, out pLatest) : (HRESULT)HRESULT.E_UNEXPECTED;
        }
        public HRESULT GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities)
        {
            pCapabilities = AMSeekingSeekingCapabilities.None;
            return this.Value != null ? (HRESULT)Value.GetCapabilities(out pCapabilities) : (HRESULT)HRESULT.E_UNEXPECTED;
        }
        public HRESULT GetCurrentPosition(out Int64 pCurrent)
        {
            pCurrent = 0;
            return this.Value != null ? (HRESULT)Value.GetCurrentPosition(out pCurrent) : (HRESULT)HRESULT.E_UNEXPECTED;
        }
        public Boolean IsCapable(AMSeekingSeekingCapabilities value)
        {
            // Only an exact 0 (S_OK) counts as capable; S_FALSE (1, partial support) and every
            // error give false.
            return this.Value != null && Value.CheckCapabilities(ref value) == 0;
        }
        public Boolean IsFormatSupported(Guid value)
        {
            // As with IsCapable, only S_OK counts, so a positive success code gives false.
            return this.Value != null ? Value.IsFormatSupported(ref value) == 0 : false;
        }
        public Boolean IsUsingTimeFormat(Guid value)
        {
            return this.Value != null ? Value.IsUsingTimeFormat(ref value) == 0 : false;
        }
        public HRESULT SetPositions(ref Int64 pCurrent, AMSeekingSeekingFlags dwCurrentFlags, ref Int64 pStop, AMSeekingSeekingFlags dwStopFlags)
        {
            // The interface receives copies, and pCurrent and pStop are reassigned from those
            // copies afterwards. The caller therefore gets back the values it passed in, while any
            // stop value the interface writes lands only in the local stop.
            Int64 _pCurrent = pCurrent, _pStop = pStop;
            Int64 stop = _pStop;
            HRESULT hr = this.Value != null ? (HRESULT)Value.SetPositions(_pCurrent, dwCurrentFlags, ref stop, dwStopFlags) : (HRESULT)HRESULT.E_UNEXPECTED;
            pCurrent = _pCurrent;
            pStop = _pStop;
            return hr;
        }
    }
}
