using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Hardware.Imaging
{
	/// <summary>
	/// A camera that previews into a viewer control between Start and Stop; Capture writes a
	/// photo to a stream and PhotoCaptureCompleted reports the outcome. StatusText is shown in the
	/// viewer, in Font, once a photo is taken.
	/// </summary>
	public interface IPhotoCapture : IHardwareDevice, IComparable<IPhotoCapture>
	{
		event EventHandler<ExceptionEventArgs> PhotoCaptureCompleted;

		Size CaptureResolution { get; set; }

		Font Font { get; set; }

		string StatusText { get; set; }

		void Start(Control viewer);

		void Capture(Stream outputStream);

		void Stop();
	}
}
