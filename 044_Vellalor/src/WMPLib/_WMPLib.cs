/*
 * Declares the Windows Media Player play-state enum and its change-event delegate as embedded
 * interop types, matched to the COM library by scope identifier and name.
 */
using System.Runtime.InteropServices;

namespace WMPLib {
	[TypeIdentifier("6bf52a50-394a-11d3-b153-00c04f79faa6", "WMPLib.WMPPlayState")]
	public enum WMPPlayState {
		wmppsUndefined = 0,
		wmppsStopped,
		wmppsPaused,
		wmppsPlaying,
		wmppsScanForward,
		wmppsScanReverse,
		wmppsBuffering,
		wmppsWaiting,
		wmppsMediaEnded,
		wmppsTransitioning,
		wmppsReady,
		wmppsReconnecting,
		/// <summary>
		/// Values count up from zero in declaration order, so wmppsLast equals 12.
		/// </summary>
		wmppsLast
	}

	[TypeIdentifier("6bf52a50-394a-11d3-b153-00c04f79faa6", "WMPLib._WMPOCXEvents_PlayStateChangeEventHandler")]
	public delegate void _WMPOCXEvents_PlayStateChangeEventHandler([In] int NewState);
}
