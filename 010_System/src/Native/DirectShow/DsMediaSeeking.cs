using System;
using System.Runtime.InteropServices;

namespace System.Native.DirectShow {
    /// <summary>
    /// This interface is exposed by certain DirectShow filters.
    /// The IMediaSeeking interface provides methods for seeking within a stream.
    /// </summary>
    /// <remarks>
    /// SOFTWARE REQUIREMENTS
    /// Header: Declared in Strmif.h; include Dshow.h.
    /// </remarks>
    public class DsMediaSeeking : DsWrapperBase<IMediaSeeking> {

        public AMSeekingSeekingCapabilities Capabilities {
            get {
                AMSeekingSeekingCapabilities value;
                // Unattached or failed calls yield None, because GetCapabilities has already reset
                // the out value to None.
                return (AMSeekingSeekingCapabilities)(GetCapabilities(out value).Succeeded
                    ? (int)value
                    : 0);
            }
        }

        public long CurrentPosition {
            get {
                long value;
                return GetCurrentPosition(out value).Succeeded
                    ? value
                    : 0L;
            }
            set {
                // Stop flags are NoPositioning, so only the current position moves and this zero
                // stop value is ignored.
                long value2 = 0;
                // Copied because SetPositions takes its arguments by ref and a property value
                // cannot be passed that way.
                long value3 = value;
                SetPositions(ref value3, AMSeekingSeekingFlags.AbsolutePositioning, ref value2, AMSeekingSeekingFlags.NoPositioning);
            }
        }

        public long Duration {
            get {
                long value;
                return (Value != null) && ((HRESULT)Value.GetDuration(out value)).Succeeded
                    ? value
                    : 0L;
            }
        }

        /// <summary>
        /// Both available-range properties call GetAvailable again, so reading each one makes a
        /// separate call and the two may not match if the range moves in between.
        /// </summary>
        public long EarliestAvailable {
            get {
                long value, tempValue;
                return GetAvailable(out value, out tempValue).Succeeded
                    ? value
                    : 0L;
            }
        }

        public long LatestAvailable {
            get {
                long value, tempValue;
                return GetAvailable(out value, out tempValue).Succeeded
                    ? tempValue
                    : 0L;
            }
        }

        /// <summary>
        /// Gets the preferred time format of the stream, or Guid.Empty when it is not available.
        /// </summary>
        public Guid PreferredFormat {
            get {
                Guid value;
                return (Value != null) && ((HRESULT)Value.QueryPreferredFormat(out value)).Succeeded
                    ? value
                    : Guid.Empty;
            }
        }

        /// <summary>
        /// Returns the filter's current preroll time, in REFERENCE_TIME units.
        /// </summary>
        public long Preroll {
            get {
                long value;
                return (Value != null) && ((HRESULT)Value.GetPreroll(out value)).Succeeded
                    ? value
                    : 0L;
            }
        }

        /// <summary>
        /// Gets or sets the playback rate.
        /// </summary>
        public double Rate {
            get {
                double value;
                return (Value != null) && ((HRESULT)Value.GetRate(out value)).Succeeded
                    ? value
                    : 0.0;
            }
            set {
                if (Value != null) {
                    Value.SetRate(value);
                }
            }
        }

        /// <summary>
        /// Returns the current stop position.
        /// </summary>
        public long StopPosition {
            get {
                long value;
                return (Value != null) && ((HRESULT)Value.GetStopPosition(out value)).Succeeded
                    ? value
                    : 0L;
            }
        }

        /// <summary>
        /// Allows applications to query or set the current time format.
        /// </summary>
        public Guid TimeFormat {
            get {
                Guid value;
                return (Value != null) && ((HRESULT)Value.GetTimeFormat(out value)).Succeeded
                    ? value
                    : Guid.Empty;
            }
            set {
                if (Value != null) {
                    Value.SetTimeFormat(value);
                }
            }
        }

        /// <summary>
        /// Converts time from one format to another.
        /// </summary>
        /// <param name="pTarget">[out] Receives the converted time.</param>
        /// <param name="pTargetFormat">[in] Time format to convert to.</param>
        /// <param name="source">[in] Time to convert.</param>
        /// <param name="pSourceFormat">[in] Time format to convert from.</param>
        /// <returns>E_UNEXPECTED when no interface is attached; otherwise the interface's result.</returns>
        public HRESULT ConvertTimeFormat(out long pTarget, Guid pTargetFormat, long source, Guid pSourceFormat) {
            pTarget = 0L;
            return (Value != null) ? (HRESULT)Value.ConvertTimeFormat(out pTarget, DsGuid.FromGuid(pTargetFormat), source, DsGuid.FromGuid(pSourceFormat)) : HRESULT.E_UNEXPECTED;
        }

        public HRESULT GetAvailable(out long pEarliest, out long pLatest) {
            pEarliest = 0L;
            pLatest = 0L;
            // Outs are reset to 0 first so callers see defined values even when no interface is
            // attached.
            return (Value != null) ? (HRESULT)Value.GetAvailable(out pEarliest, out pLatest) : HRESULT.E_UNEXPECTED;
        }

        public HRESULT GetCapabilities(out AMSeekingSeekingCapabilities pCapabilities) {
            pCapabilities = AMSeekingSeekingCapabilities.None;
            return (Value != null) ? (HRESULT)Value.GetCapabilities(out pCapabilities) : HRESULT.E_UNEXPECTED;
        }

        public HRESULT GetCurrentPosition(out long pCurrent) {
            pCurrent = 0L;
            return (Value != null) ? (HRESULT)Value.GetCurrentPosition(out pCurrent) : HRESULT.E_UNEXPECTED;
        }

        public bool IsCapable(AMSeekingSeekingCapabilities value) {
            // Passed by ref, so the interface may narrow the flags; this only reports whether all
            // requested flags are supported and discards that result.
            return ((Value != null) && (Value.CheckCapabilities(ref value) == 0));
        }

        public bool IsFormatSupported(Guid value) {
            return ((Value != null) && (Value.IsFormatSupported(value) == 0));
        }

        public bool IsUsingTimeFormat(Guid value) {
            return ((Value != null) && (Value.IsUsingTimeFormat(value) == 0));
        }

        /// <summary>Sets the current position and the stop position.</summary>
        /// <param name="pCurrent">
        /// [in, out] Current position; on return, holds the position reported by the interface.
        /// </param>
        /// <param name="dwCurrentFlags">
        /// [in] Specifies how the current position is interpreted. (See AMSeekingSeekingFlags.)
        /// </param>
        /// <param name="pStop">
        /// [in, out] Stop position; on return, holds the position reported by the interface.
        /// </param>
        /// <param name="dwStopFlags">
        /// [in] Specifies how the stop position is interpreted. (See AMSeekingSeekingFlags.)
        /// </param>
        /// <returns></returns>
        public HRESULT SetPositions(ref long pCurrent, AMSeekingSeekingFlags dwCurrentFlags, ref long pStop, AMSeekingSeekingFlags dwStopFlags) {
            // Positions are wrapped in DsLong for the call and read back afterward, so the
            // interface can update them in place.
            DsLong tempDsLong = pCurrent;
            DsLong tempDsLong2 = pStop;
            HRESULT hRESULT = (Value != null) ? (HRESULT)Value.SetPositions(tempDsLong, dwCurrentFlags, tempDsLong2, dwStopFlags) : HRESULT.E_UNEXPECTED;
            // The caller's values are written back even when the call fails or no interface is
            // attached, leaving them unchanged in that case.
            pCurrent = tempDsLong;
            pStop = tempDsLong2;
            return hRESULT;
        }
    }
}
