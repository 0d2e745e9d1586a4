/*
 * Drives one DirectShow video input device as a photo source shown in a WinForms control. The
 * constructor fixes the device, the preview and capture sizes and the pixel format. Start builds
 * and runs a VideoCaptureGraph into the viewer, and Capture takes one frame from that graph and
 * writes it as JPEG. Stop and Dispose take the graph out of _VideoCaptureGraph with
 * Interlocked.Exchange, so only one caller ever stops a given graph. Capture does nothing before
 * Start has stored a graph, or after Stop until the next Start.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Management;
using System.Native.DirectShow;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Hardware.Imaging;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Hardware.OS.Imaging
{
    internal class DirectShowPhotoCapture : PhotoCaptureBase
    {
        #region CONSTS

        internal const int DEFAULT_DEVICE_NUM = 0;
        /// <summary>
        /// Used by the two-argument constructor, which also uses one size for both preview and
        /// capture.
        /// </summary>
        private const PixelFormat DEFAULT_PIXEL_FORMAT = PixelFormat.Format24bppRgb;

        #endregion CONSTS

        #region FIELDS

        private Size _CaptureResolution;
        private DsDevice _Device;
        /// <summary>
        /// Set by the constructor that every other constructor chains to, and again by Start; while
        /// true the CaptureResolution setter ignores new values.
        /// </summary>
        private bool _IsCaptureResolutionLocked;
        private bool _IsPreviewResolutionLocked;
        private PixelFormat _PixelFormat;
        private Size _PreviewResolution;
        private VideoCaptureGraph _VideoCaptureGraph;

        #endregion FIELDS

        #region PROPERTIES

        public override Size CaptureResolution
        {
            get { return _CaptureResolution; }
            set
            {
                // Assigns only when unlocked and the size differs; an equal value is a no-op.
                if (!_IsCaptureResolutionLocked && !_CaptureResolution.Equals(value))
                {
                    _CaptureResolution = value;
                }
            }
        }

        protected override bool DeviceExists
        {
            get
            {
                // Enumerates all video capture devices on every call and matches this device by
                // DevicePath.
                return
                    VideoInputDevices.Any(
                        x =>
                            x.DevicePath == _Device.DevicePath);
            }
        }

        public string DeviceName
        {
            get { return _Device.Name; }
        }

        public string DevicePath
        {
            get { return _Device.DevicePath; }
        }

        protected override int MaxAllocationCount
        {
            get { return 1; }
        }

        public override Size PreviewResolution
        {
            get { return _PreviewResolution; }
            set
            {
                if (!_IsPreviewResolutionLocked && !_PreviewResolution.Equals(value))
                {
                    _PreviewResolution = value;
                }
            }
        }

        #endregion PROPERTIES

        #region CONSTRUCTORS

        public DirectShowPhotoCapture(DsDevice device, Size captureResolution)
            : this(device, captureResolution, DEFAULT_PIXEL_FORMAT)
        {
        }

        public DirectShowPhotoCapture([NotNull] DsDevice device, Size captureResolution, PixelFormat pixelFormat)
            : this(device, captureResolution, captureResolution, pixelFormat)
        {
        }

        /// <summary>
        /// All other constructors end here. The base starts in the Attached and Enabled states, and
        /// both resolutions are locked before the object is returned.
        /// </summary>
        public DirectShowPhotoCapture([NotNull] DsDevice device, Size previewResolution, Size captureResolution, PixelFormat pixelFormat)
            : base(Hardware.HardwareStates.Attached | Hardware.HardwareStates.Enabled)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            _Device = device;

            _PreviewResolution = previewResolution;
            _IsPreviewResolutionLocked = true;

            _CaptureResolution = captureResolution;
            _IsCaptureResolutionLocked = true;

            _PixelFormat = pixelFormat;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        protected override void Capture([NotNull] Stream outputStream)
        {
            if (outputStream == null)
            {
                throw new ArgumentNullException("outputStream");
            }
            // With no graph, the call returns without writing to the stream or raising
            // PhotoCaptureCompleted.
            if (_VideoCaptureGraph != null)
            {
                DebugX.WriteLine("{0}.{1}", GetType().FriendlyName(), "OnCapture");
                Image image;
                if (!_VideoCaptureGraph.TryCapture(out image))
                {
                    // TryCapture returning false is reported as a timeout, and no completion event
                    // is raised for it.
                    throw new TimeoutException("Timeout waiting to get picture");
                }

                image.Save(outputStream, ImageFormat.Jpeg);
                // Length is the stream's total length, so the stream must support it, and the
                // check catches only a stream that is still empty after saving.
                if (outputStream.Length == 0)
                {
                    throw new InvalidOperationException("Image data is empty");
                }
                UpdateViewerImage(image);
                // A null exception in the event args marks the capture as successful.
                OnPhotoCaptureCompleted(new ExceptionEventArgs(null));
            }
        }

        protected override int CompareTo(IPhotoCapture other)
        {
            return HardwareDeviceCompareHelper.DeviceIsFallbackCompareTo(this, other);
        }

        protected override void Start(Control viewer)
        {
            if (viewer == null)
            {
                throw new ArgumentNullException("viewer");
            }

            DebugX.WriteLine("{0}.{1}", GetType().FriendlyName(), "Start");
            try
            {
                // The graph is built from the capture size, not _PreviewResolution, together with
                // the current screen orientation and the device's filter.
                _VideoCaptureGraph = new VideoCaptureGraph(_CaptureResolution, _PixelFormat,
                    SystemInformation.ScreenOrientation, _Device.Filter)
                {
                    VideoControl = viewer
                };
                _VideoCaptureGraph.Start();
                // For one manufacturer string and two model strings read through
                // ManagementClassHelper, the graph is stopped and started once more right after
                // the first start.
                var restartOnStart = ManagementClassHelper.Manufacturer.Equals("DTRI", StringComparison.InvariantCultureIgnoreCase)
                    && (ManagementClassHelper.Model.Equals("DT363GL", StringComparison.InvariantCultureIgnoreCase)
                        || ManagementClassHelper.Model.Equals("DT362GL", StringComparison.InvariantCultureIgnoreCase));
                if (restartOnStart)
                {
                    _VideoCaptureGraph.Stop();
                    _VideoCaptureGraph.Start();
                }
                _IsCaptureResolutionLocked = true;
                DebugX.WriteLine("{0}.{1}", GetType().FriendlyName(), "OnStart");
            }
            catch
            {
                // Any failure disposes the whole object, device included, before rethrowing, so a
                // failed Start leaves this instance unusable.
                Dispose();
                throw;
            }
        }

        protected override void Stop()
        {
            DebugX.WriteLine("{0}.{1}", GetType().FriendlyName(), "OnStop");
            // Exchange takes the graph and nulls the field in one step, so concurrent Stop and
            // Dispose calls cannot both stop it. Here the graph is stopped and hidden but not
            // disposed.
            var videoCaptureGraph = Interlocked.Exchange(ref _VideoCaptureGraph, null);
            if (videoCaptureGraph != null)
            {
                if (!videoCaptureGraph.IsStopped)
                {
                    videoCaptureGraph.Stop();
                    videoCaptureGraph.Visible = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            var videoCaptureGraph = Interlocked.Exchange(ref _VideoCaptureGraph, null);
            if (videoCaptureGraph != null)
            {
                if (!videoCaptureGraph.IsStopped)
                {
                    videoCaptureGraph.Stop();
                }
            }
            // The device is taken out the same way, so it is disposed at most once.
            var device = Interlocked.Exchange(ref _Device, null);
            if (device != null)
            {
                device.Dispose();
            }
            base.Dispose(disposing);
        }

        public static List<DsDevice> VideoInputDevices
        {
            // Returns a newly enumerated list on every access.
            get { return new DsVideoCaptureCategory().Objects; }
        }

        #endregion METHODS
    }
}
