using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// Records raw audio into the stream given to Start, for at most Duration.
	/// </summary>
	public interface IAudioCapture : IAudioDevice<AudioCaptureStatus>, IComparable<IAudioCapture>
	{
		AudioCaptureQuality Quality { get; set; }

		void Cancel();
	}
}
