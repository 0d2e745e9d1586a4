/*
 * Gives one shared store of audio capture devices, created once in a static field behind a private
 * constructor. It also reports the longest allowed voice note as a TimeSpan built from the
 * configured seconds value each time it is read.
 */
using System;
using Vellalor.digiTICKET.Controls.Hardware.Providers;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	public sealed class AudioCaptureStore : HardwareStore<IAudioCapture>
	{
		private static AudioCaptureStore _Default = new AudioCaptureStore();

		private AudioCaptureStore()
		{
		}

		public static AudioCaptureStore Default
		{
			get { return _Default; }
		}

		public static TimeSpan MaxVoiceNoteDuration
		{
            get { return TimeSpan.FromSeconds(Configuration.Configuration.Current.Laptop.Ticket.DataEntry.VoiceNotes.DurationSeconds); }
		}
	}
}
