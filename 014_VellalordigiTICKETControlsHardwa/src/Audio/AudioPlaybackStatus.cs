namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// Inactive while nothing plays; Completed is announced when a playback ends or is stopped, and
	/// the device then turns back to Inactive.
	/// </summary>
	public enum AudioPlaybackStatus
	{
		Inactive,
		Playing,
		Paused,
		Completed
	}
}
