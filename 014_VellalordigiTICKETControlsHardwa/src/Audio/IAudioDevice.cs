using System;
using System.IO;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Hardware.Audio
{
	/// <summary>
	/// What capture and playback devices share: a status, a volume from 0 to 255, and the progress
	/// of the running operation within Duration.
	/// </summary>
	public interface IAudioDevice<TStatus> : IHardwareDevice
	{
		TStatus Status { get; }

		byte Volume { get; set; }

		TimeSpan Progress { get; }

		TimeSpan Duration { get; }

		event EventHandler<ValueChangedEventArgs<TStatus>> StatusChanged;

		event EventHandler ProgressChanged;

		void Start(Stream value);

		void Stop();
	}
}
