using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	public sealed class AudioPlaybackStore : HardwareStore<IAudioPlayback>
	{
		/// <summary>
		/// The one shared instance; the private constructor keeps any other from being made.
		/// </summary>
		private static readonly AudioPlaybackStore _Default = new AudioPlaybackStore();

		private AudioPlaybackStore()
		{
		}

		public static AudioPlaybackStore Default
		{
			get { return _Default; }
		}
	}
}
