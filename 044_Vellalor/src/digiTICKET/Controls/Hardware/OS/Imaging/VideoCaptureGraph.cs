/*
 * Builds a DirectShow capture graph from a camera filter: an optional rotation filter, then a
 * sample grabber fixed to RGB32 video, whose output is rendered for preview. InitGraph wires the
 * filters in that order and reads the negotiated frame size and pixel format, and CloseGraph tears
 * the filters down again. TryCapture and the sample callback pass one still frame between them
 * through two auto-reset events. The caller arms one event, and the callback converts the next
 * frame to a Bitmap and signals the other. The preview window is letterboxed to keep the video's
 * aspect ratio.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Management;
using System.Native;
using System.Native.DirectShow;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Hardware.OS;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Imaging {
	public class VideoCaptureGraph : DsFilterGraphBase {
		private PixelFormat _ActualPixelFormat;
		/// <summary>
		/// Set by TryCapture to ask the sample callback to keep the next frame. Because it
		/// auto-resets, each request takes at most one frame.
		/// </summary>
		private AutoResetEvent _CaptureResetEvent = new AutoResetEvent(initialState: false);
		private DsFilter _CaptureDevice;
		private ScreenOrientation _DeviceOrientation;
		private Bitmap _Image;
		private readonly PixelFormat _PixelFormat;
		/// <summary>
		/// Signalled by the sample callback once _Image holds the requested frame.
		/// </summary>
		private AutoResetEvent _ResetEvent = new AutoResetEvent(initialState: false);
		private DsSampleGrabberFilter _SampleGrabber;
		/// <summary>
		/// Filled in InitGraph from the grabber's negotiated media type and used to interpret every
		/// frame buffer.
		/// </summary>
		private Size _Size;
		private DsTextOverFilter _TextOverFilter;
		private DsVideoRotationFilter _VideoRotationFilter;
		public Size CaptureResolution {
			get;
			private set;
		}
		public DsFilter CaptureDevice {
			get {
				return _CaptureDevice;
			}
			// The device can be replaced only while the graph is stopped; otherwise
			// VFW_E_NOT_STOPPED is raised.
			set {
				if (!IsStopped) {
					HRESULT.VFW_E_NOT_STOPPED.Throw();
				}
				_CaptureDevice = value;
			}
		}
		public ScreenOrientation DeviceOrientation {
			get {
				return _DeviceOrientation;
			}
			set {
				if (_DeviceOrientation != value) {
					_DeviceOrientation = value;
					OnCameraOrientationChanged();
				}
			}
		}
		public Font Font {
			get;
			set;
		}
		public bool OverlayTextVisible {
			get;
			set;
		}
		public string Text {
			get;
			set;
		}
		public VideoCaptureGraph(Size captureResolution, PixelFormat pixelFormat, ScreenOrientation deviceOrientation, [NotNull] DsFilter device) {
			Font = SystemFonts.CaptionFont;
			CaptureResolution = captureResolution;
			_PixelFormat = pixelFormat;
			_DeviceOrientation = deviceOrientation;
			_CaptureDevice = device ?? throw new ArgumentNullException("device");
		}
		protected override HRESULT CloseGraph() {
			// Each filter field is swapped to null before disposal, so a repeated close finds
			// nothing left to dispose. The grabber's callback is unhooked before the grabber is
			// disposed.
			using (DsSampleGrabberFilter sampleGrabber = Interlocked.Exchange(ref _SampleGrabber, null)) {
				if (sampleGrabber != null) {
					sampleGrabber.OnSample -= OnSampleGrabberOnSample;
				}
			}
			Interlocked.Exchange(ref _VideoRotationFilter, null)?.Dispose();
			Interlocked.Exchange(ref _TextOverFilter, null)?.Dispose();
			if (_CaptureDevice != null) {
				// The device filter is kept for reuse by the next InitGraph but detached from the
				// graph.
				_CaptureDevice.FilterGraph = null;
			}
			return base.CloseGraph();
		}
		protected override HRESULT InitGraph([NotNull] IGraphBuilder graphBuilder) {
			if (graphBuilder == null) {
				throw new ArgumentNullException("graphBuilder");
			}
			DsFilter dsFilter = _CaptureDevice;
			if (dsFilter == null) {
				throw new InvalidOperationException("Capture device not set");
			}
			((ICaptureGraphBuilder2)new CaptureGraphBuilder2()).SetFiltergraph(graphBuilder);
			dsFilter.FilterGraph = graphBuilder;
			// On the two tablet models matched here, a rotation filter is always added with no
			// rotation. Other machines get one only when the orientation maps to a real rotation.
			bool isDtriTablet = ManagementClassHelper.Manufacturer.Equals("DTRI", StringComparison.InvariantCultureIgnoreCase) && (ManagementClassHelper.Model.Equals("DT363GL", StringComparison.InvariantCultureIgnoreCase) || ManagementClassHelper.Model.Equals("DT362GL", StringComparison.InvariantCultureIgnoreCase));
			RotateFlipType rotateFlipType;
			bool addRotationFilter;
			if (isDtriTablet) {
				rotateFlipType = RotateFlipType.RotateNoneFlipNone;
				addRotationFilter = true;
			} else {
				rotateFlipType = GetRotateFlipType(DeviceOrientation);
				addRotationFilter = rotateFlipType != RotateFlipType.RotateNoneFlipNone;
			}
			if (addRotationFilter) {
				// When the rotation filter is added, it becomes the grabber's upstream filter,
				// giving device, rotation, grabber.
				dsFilter = (_VideoRotationFilter = AddVideoRotationFilter(dsFilter));
				_VideoRotationFilter.RotateFlipType = rotateFlipType;
			}
			DsSampleGrabberFilter dsSampleGrabberFilter = AddSampleGrabber(dsFilter);
			if (CaptureResolution != Size.Empty) {
				// Requests the configured resolution on the device pin, with the bit depth taken
				// from the requested format; for example, Format24bppRgb gives 24. Size.Empty
				// leaves the device's own resolution.
				_CaptureDevice.OutputPin.UpdateMediaType(CaptureResolution, (short)System.Drawing.Image.GetPixelFormatSize(_PixelFormat));
			}
			// Frames are read using the grabber's negotiated type, not the requested one.
			if (!TryGetSizeAndPixelFormat(dsSampleGrabberFilter, out _Size, out _ActualPixelFormat)) {
				throw new InvalidOperationException("Unable to determine capture resolution");
			}
			// Render adds the downstream filters that display the grabber output. The sample
			// callback is attached only after the graph is complete.
			dsSampleGrabberFilter.OutputPin.Render().Assert();
			dsSampleGrabberFilter.OnSample += OnSampleGrabberOnSample;
			return HRESULT.S_OK;
		}
		private void OnCameraOrientationChanged() {
		}
		private void OnSampleGrabberOnSample(DsSampleGrabberFilter filter, IntPtr buffer, int length) {
			// WaitOne(0) polls without blocking and consumes the auto-reset signal, so only the
			// first sample after a request is copied and later ones are ignored.
			if (_CaptureResetEvent.WaitOne(0, exitContext: false)) {
				// Rotate180FlipX equals a vertical flip, which turns a bottom-up RGB DIB, whose
				// header has a positive height, into a top-down image.
				_Image = PtrToBitmap(_Size, _ActualPixelFormat, buffer, RotateFlipType.Rotate180FlipX);
				_ResetEvent.Set();
			}
		}
		public bool TryCapture(out System.Drawing.Image result) {
			result = null;
			if (!IsStopped) {
				// Clearing _ResetEvent first stops a leftover signal from an earlier capture from
				// ending this wait.
				_ResetEvent.Reset();
				_CaptureResetEvent.Set();
				// Waits up to 2000 ms. On timeout the result stays null and false is returned.
				if (_ResetEvent.WaitOne(2000, exitContext: false)) {
					// Exchange hands the bitmap to the caller and clears the field.
					result = Interlocked.Exchange(ref _Image, null);
				}
			}
			return result != null;
		}
		protected override void UpdateVideoWindowPosition() {
			Size size = base.VideoControl.Size;
			Size videoSize = base.BasicVideo.VideoSize;
			// The smaller ratio makes the video fit inside the control. A 640x480 video in an
			// 800x800 control scales by 1.25 to 800x600 and is placed at (0,100).
			float scale = Math.Min((float)size.Width / (float)videoSize.Width, (float)size.Height / (float)videoSize.Height);
			Size scaledSize = new Size((int)((float)videoSize.Width * scale), (int)((float)videoSize.Height * scale));
			base.VideoWindow.WindowPosition = new Rectangle((size.Width - scaledSize.Width) / 2, (size.Height - scaledSize.Height) / 2, scaledSize.Width, scaledSize.Height);
		}
		private static DsSampleGrabberFilter AddSampleGrabber(DsFilter inputFilter) {
			// Setting RGB32 as the grabber's accepted type makes the upstream connection deliver
			// 32-bit RGB.
			DsSampleGrabberFilter dsSampleGrabberFilter = new DsSampleGrabberFilter {
				FilterGraph = inputFilter.FilterGraph,
				MediaType = new AMMediaType(MediaType.Video, MediaSubType.RGB32)
			};
			inputFilter.OutputPin.Connect(dsSampleGrabberFilter.InputPin).Assert();
			return dsSampleGrabberFilter;
		}
		private static DsTextOverFilter AddTextOverFilter(DsFilter inputFilter) {
			DsTextOverFilter dsTextOverFilter = new DsTextOverFilter {
				FilterGraph = inputFilter.FilterGraph
			};
			inputFilter.OutputPin.Connect(dsTextOverFilter.InputPin).Assert();
			return dsTextOverFilter;
		}
		private static DsVideoRotationFilter AddVideoRotationFilter(DsFilter inputFilter) {
			DsVideoRotationFilter dsVideoRotationFilter = new DsVideoRotationFilter {
				FilterGraph = inputFilter.FilterGraph
			};
			inputFilter.OutputPin.Connect(dsVideoRotationFilter.InputPin).Assert();
			return dsVideoRotationFilter;
		}
		/// <summary>
		/// Maps the header's bit count to a GDI+ format; any other count, such as 16, throws.
		/// </summary>
		private static PixelFormat GetPixelFormat(ushort bitCount) {
			return bitCount switch {
				24 => PixelFormat.Format24bppRgb,
				32 => PixelFormat.Format32bppRgb,
				48 => PixelFormat.Format48bppRgb,
				64 => PixelFormat.Format64bppArgb,
				_ => throw new Exception("Unsupported BitCount."),
			};
		}
		private static RotateFlipType GetRotateFlipType(ScreenOrientation value) {
			RotateFlipType rotateFlipType = value switch {
				ScreenOrientation.Angle0 => RotateFlipType.RotateNoneFlipNone,
				ScreenOrientation.Angle90 => RotateFlipType.Rotate270FlipNone,
				ScreenOrientation.Angle180 => RotateFlipType.Rotate180FlipNone,
				ScreenOrientation.Angle270 => RotateFlipType.Rotate90FlipNone,
				_ => throw new ArgumentOutOfRangeException(),
			};
			// When the orientation needs no rotation but the primary screen's working area is
			// taller than it is wide, for example 800x1280, Rotate270FlipNone is used instead.
			if (rotateFlipType == RotateFlipType.RotateNoneFlipNone) {
				if (Screen.PrimaryScreen.WorkingArea.Width < Screen.PrimaryScreen.WorkingArea.Height) {
					rotateFlipType = RotateFlipType.Rotate270FlipNone;
				}
			}
			return rotateFlipType;
		}
		private static Bitmap PtrToBitmap(Size size, PixelFormat pixelFormat, IntPtr buffer, RotateFlipType rotate) {
			// The Bitmap constructor wraps the unmanaged frame buffer, and Clone copies the pixels
			// so the image outlives the buffer after the callback returns. The stride is width
			// times bits divided by 8; for example, 640 x 32 / 8 = 2560 bytes.
			Bitmap bitmap = (Bitmap)new Bitmap(size.Width, size.Height, size.Width * System.Drawing.Image.GetPixelFormatSize(pixelFormat) / 8, pixelFormat, buffer).Clone();
			if (rotate != RotateFlipType.RotateNoneFlipNone) {
				bitmap.RotateFlip(rotate);
			}
			return bitmap;
		}
		private static bool TryGetSizeAndPixelFormat(DsSampleGrabberFilter value, out Size size, out PixelFormat pixelFormat) {
			if (value != null) {
				AMMediaType mediaType = value.MediaType;
				try {
					// The finally block frees the media type even when GetPixelFormat throws for
					// an unsupported bit count.
					VIDEOINFOHEADER vIDEOINFOHEADER = (VIDEOINFOHEADER)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VIDEOINFOHEADER));
					size = new Size(vIDEOINFOHEADER.bmiHeader.biWidth, vIDEOINFOHEADER.bmiHeader.biHeight);
					pixelFormat = GetPixelFormat(vIDEOINFOHEADER.bmiHeader.biBitCount);
				} finally {
					mediaType?.Free();
				}
			} else {
				size = default(Size);
				pixelFormat = PixelFormat.Undefined;
			}
			// Returns false only when no grabber is given.
			return value != null;
		}
	}
}
