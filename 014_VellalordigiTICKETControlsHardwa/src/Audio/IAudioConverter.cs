using System;
using System.IO;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// Converts a recorded stream into the stored voice note format, asynchronously.
	/// </summary>
	public interface IAudioConverter : IHardwareDevice, IComparable<IAudioConverter>
	{
		IAsyncResult BeginConvert(Stream inputStream, AudioCaptureQuality quality, Stream outputStream, Action<int> onProgressChanged, AsyncCallback callback, object state);

		/// <summary>
		/// The failure of the conversion, or null when it succeeded.
		/// </summary>
		Exception EndConvert(IAsyncResult asyncResult);
	}
}
