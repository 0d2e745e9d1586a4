using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// Plays the MP3 stream given to Start.
	/// </summary>
	public interface IAudioPlayback : IAudioDevice<AudioPlaybackStatus>, IComparable<IAudioPlayback>
	{
		void Pause();

		void Resume();
	}
}
