using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// Capture device that records at most a voice note's duration. Complete and Canceling are
	/// announced and the status then turns back to Inactive, ready for the next capture.
	/// </summary>
	public abstract class AudioCaptureBase : AudioDeviceBase<AudioCaptureStatus>, IAudioCapture
	{
		public AudioCaptureQuality Quality { get; set; }

		public override TimeSpan Duration
		{
			get { return AudioCaptureStore.MaxVoiceNoteDuration; }
		}

		protected override AudioCaptureStatus IdleStatus
		{
			get { return AudioCaptureStatus.Inactive; }
		}

		public abstract void Cancel();

		int IComparable<IAudioCapture>.CompareTo(IAudioCapture other)
		{
			return CompareTo(other);
		}

		protected abstract int CompareTo(IAudioCapture other);

		protected override void OnStatusChanged(AudioCaptureStatus value)
		{
			if (AutoUpdateProgress)
			{
				switch (value)
				{
					case AudioCaptureStatus.Inactive:
						break;

					case AudioCaptureStatus.Capturing:
						ResetProgressTimer();
						StartProgressTimer();
						break;

					case AudioCaptureStatus.Complete:
					case AudioCaptureStatus.Canceling:
						StopProgressTimer();
						break;

					default:
						throw new ArgumentOutOfRangeException("value");
				}
			}

			base.OnStatusChanged(value);

			if (value == AudioCaptureStatus.Complete || value == AudioCaptureStatus.Canceling)
			{
				Status = AudioCaptureStatus.Inactive;
			}
		}
	}
}
