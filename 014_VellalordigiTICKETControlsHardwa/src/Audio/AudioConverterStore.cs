/*
 * Holds the one shared store of audio converters; the private constructor leaves Default as its
 * only instance.
 */
using Vellalor.digiTICKET.Controls.Hardware.Providers;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	public sealed class AudioConverterStore : HardwareStore<IAudioConverter>
	{
		private static readonly AudioConverterStore _Default = new AudioConverterStore();

		private AudioConverterStore()
		{
		}

		public static AudioConverterStore Default
		{
			get { return _Default; }
		}
	}
}
