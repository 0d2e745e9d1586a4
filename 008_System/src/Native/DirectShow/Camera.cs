/*
 * Wraps a DirectShow filter graph that links one video capture device to a still-image sink and a
 * video renderer, so the camera can be previewed in a window and snapshots written to a file.
 * CreateComObjects builds the graph and ReleaseComObjects tears it down, and a non-null _Graph is
 * the open state that most members test. Open builds the graph with the chosen media type and
 * renders the still and preview streams, StartPreview and StopPreview move the graph between
 * filter states, and Capture triggers the still pin and then polls for the file. Supported media
 * types are read from the still pin, and if the camera is closed a temporary graph is built for
 * the query. Focus, zoom and flash calls go through IAMCameraControl on the capture filter.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using System.Native.DirectShow.Interfaces;
    using System.Runtime.InteropServices;
    using System.Tools.ImageWriter;
    using System.Windows.Forms;

    public class Camera : IDisposable
    {
        private const WS VIDEO_WINDOW_STYLE = WS.CLIPCHILDREN | WS.CHILD;

        /// <summary>
        /// Guards lazy media type selection and the temporary graph in GetSupportedMediaTypes;
        /// EnsureMediaType takes it and then reaches GetSupportedMediaTypes, which takes it again,
        /// and this works because a C# lock is re-entrant on the same thread.
        /// </summary>
        private readonly object _SyncRoot = new object();
        /// <summary>
        /// Builder that renders the still and preview streams into _Graph; it is bound to _Graph in
        /// CreateComObjects and released before it in ReleaseComObjects.
        /// </summary>
        private ICaptureGraphBuilder2 _CapGraph;
        private IGraphBuilder _Graph;
        private IBaseFilter _ImageSinkFilter;
        private IBaseFilter _VideoCaptureFilter;
        private IBaseFilter _Renderer;

        /// <summary>
        /// Null until the getter picks the first supported type or a caller sets one; Open passes
        /// it to CreateComObjects, where null keeps the device's default format.
        /// </summary>
        private AM_MEDIA_TYPE _MediaType;

        /// <summary>
        /// Filled on first read and never reset, including by ReleaseComObjects, so later reads
        /// return the list from the first query.
        /// </summary>
        private MediaTypeCollection _SupportedMediaTypes;

        #region Destructors

        /// <summary>
        /// Initializes new instance of the <see cref="Camera"/> class.
        /// </summary>
        public Camera()
        {
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="Camera"/> is reclaimed by garbage collection.
        /// </summary>
        ~Camera()
        {
            // Dispose ignores its flag, so the finalizer also releases the COM objects.
            Dispose(false);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets mediaType for preview.
        /// </summary>
        public AM_MEDIA_TYPE MediaType
        {
            get
            {
                // Reading may build and release a temporary graph if the camera is closed and no
                // type has been chosen yet; the result stays null when the still pin reports no
                // types.
                EnsureMediaType();
                return _MediaType;
            }

            set
            {
                EnsureMediaType();
                // Setting the same instance again returns early, so the graph is not stopped and
                // restarted.
                if (ReferenceEquals(_MediaType, value))
                    return;
                // OnMediaTypeChanging either returns true or throws, so the field changes unless
                // an exception escapes; on a closed camera the value is only stored and takes
                // effect at the next Open.
                if (OnMediaTypeChanging(_MediaType, value))
                    _MediaType = value;
            }
        }

        /// <summary>
        /// Gets value indicating thet camera is open.
        /// </summary>
        public bool IsOpen
        {
            // Also true for the short time GetSupportedMediaTypes holds a temporary graph.
            get { return !ReferenceEquals(_Graph, null); }
        }

        /// <summary>
        /// Gets a collection of supported media types.
        /// </summary>
        public IReadOnlyList<AM_MEDIA_TYPE> SupportedMediaTypes
        {
            get
            {
                if (ReferenceEquals(_SupportedMediaTypes, null))
                    _SupportedMediaTypes = GetSupportedMediaTypes();
                return _SupportedMediaTypes;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Performs dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Skips the finalizer, since the COM objects are already released.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the COM objects of the camera.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            ReleaseComObjects();
        }

        private MediaTypeCollection GetSupportedMediaTypes()
        {
            MediaTypeCollection result;
            lock (_SyncRoot)
            {
                // A closed camera gets a temporary graph with no media type set, and it is
                // released after the query so the camera stays closed; an open camera is queried
                // on its live graph.
                var createHere = ReferenceEquals(_CapGraph, null);
                if (createHere)
                    CreateComObjects(null);
                result = new MediaTypeCollection();
                // Reads the output media types of the capture filter's still pin category.
                result.Assign(_CapGraph.GetOutputMediaTypes(_VideoCaptureFilter, DirectShowClassIds.PinCategory.Still));
                if (createHere)
                    ReleaseComObjects();
            }
            return result;
        }

        private bool OnMediaTypeChanging(AM_MEDIA_TYPE oldValue, AM_MEDIA_TYPE newValue)
        {
            // When closed nothing is checked or changed and the new value is accepted as is.
            if (!ReferenceEquals(_Graph, null))
            {
                // A non-null value must be one of the supported types; null is allowed and stops
                // the graph without setting a format or restoring the earlier state.
                if (!ReferenceEquals(newValue, null) && !SupportedMediaTypes.Contains(newValue))
                    throw new InvalidOperationException();
                var mediaControl = _Graph as IMediaControl;
                if (ReferenceEquals(mediaControl, null))
                    throw new InvalidOperationException();
                // The state is read before stopping so it can be restored after the still pin is
                // reconfigured: a graph that was running runs again and a paused one pauses again.
                var previousState = mediaControl.GetFilterState();
                // This static overload only stops the graph; unlike the public StopPreview it
                // leaves the renderer window attached.
                StopPreview(mediaControl);
                if (!ReferenceEquals(newValue, null))
                {
                    _CapGraph.SetMediaType(_VideoCaptureFilter, DirectShowClassIds.PinCategory.Still, newValue);
                    switch (previousState)
                    {
                        case FILTER_STATE.STOPPED:
                            break;
                        case FILTER_STATE.PAUSED:
                            mediaControl.EnsurePause();
                            break;
                        case FILTER_STATE.RUNNING:
                            mediaControl.EnsureRun();
                            break;
                        default:
                            // Any state other than the three known ones is rejected.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            return true;
        }

        private void EnsureMediaType()
        {
            // Fast check without the lock, repeated inside the lock so two threads don't both
            // assign.
            if (!ReferenceEquals(_MediaType, null))
                return;
            lock (_SyncRoot)
            {
                if (!ReferenceEquals(_MediaType, null))
                    return;
                var mediaTypeCollection = SupportedMediaTypes;
                // A null or empty collection leaves _MediaType null, so the next read checks
                // again, though from the cached list without rebuilding a graph.
                if (!ReferenceEquals(mediaTypeCollection, null) && mediaTypeCollection.Count > 0)
                    _MediaType = mediaTypeCollection[0];
            }
        }

        /// <summary>
        /// Requires _Graph to be null. Builds, in order, the filter graph, the capture graph
        /// builder bound to it, the capture filter, an optional still pin format, the image sink
        /// and the renderer, adding each filter to the graph.
        /// </summary>
        private void CreateComObjects(AM_MEDIA_TYPE mediaType)
        {
            if (!ReferenceEquals(_Graph, null))
                throw new InvalidOperationException("COM object already created");
            try
            {
                _Graph = Win32.CoCreateInstance<IGraphBuilder>(DirectShowClassIds.FilterGraph, CLSCTX.INPROC_SERVER, DirectShowInterfaceIds.IFilterGraph2);
                _CapGraph = Win32.CoCreateInstance<ICaptureGraphBuilder2>(DirectShowClassIds.CaptureGraphBuilder, CLSCTX.INPROC_SERVER, DirectShowInterfaceIds.ICaptuGraphBuilder2);

                // Binding the builder to the graph here makes the later SetMediaType and Render
                // calls act on _Graph.
                _CapGraph.SetFilterGraph(_Graph);

                _VideoCaptureFilter = CreateVideoCaptureFilter();
                _Graph.AddVideoCaptureFilter(_VideoCaptureFilter);

                // Null keeps the device's default still format.
                if (!ReferenceEquals(mediaType, null))
                    _CapGraph.SetMediaType(_VideoCaptureFilter, DirectShowClassIds.PinCategory.Still, mediaType);

                _ImageSinkFilter = Win32.CoCreateInstance<IBaseFilter>(DirectShowClassIds.ImageSinkFilter, CLSCTX.INPROC_SERVER, DirectShowInterfaceIds.IBaseFilter);
                // The sink must also expose IImageSinkFilter; the cast is only a check and is not
                // kept, and Capture later uses the same object as IFileSinkFilter.
                var imageSinkFilter = _ImageSinkFilter as IImageSinkFilter;
                if (ReferenceEquals(imageSinkFilter, null))
                    throw new InvalidOperationException("Cannot create image sink filter");
                _Graph.AddImageSinkFilter(_ImageSinkFilter);

                _Renderer = Win32.CoCreateInstance<IBaseFilter>(DirectShowClassIds.VideoRenderer, CLSCTX.INPROC_SERVER, DirectShowInterfaceIds.IBaseFilter);
                _Graph.AddVideoRendererFilter(_Renderer);
            }
            catch
            {
                // Because _Graph is assigned first, IsOpen is already true for any later failure,
                // so the partial set of objects is released before the exception is rethrown with
                // its stack intact.
                ReleaseComObjects();
                throw;
            }
        }

        private void ReleaseComObjects()
        {
            // Everything is keyed on _Graph: a second call after release does nothing.
            if (IsOpen)
            {
                // Stops the graph and detaches the video window before the graph is emptied and
                // its objects released.
                StopPreview();
                if (!ReferenceEquals(_Graph, null))
                    _Graph.ClearGraph(null);
                if (!ReferenceEquals(_CapGraph, null))
                {
                    // The builder is released before the graph, then the capture filter, renderer
                    // and sink; each field is set to null so IsOpen turns false.
                    Marshal.ReleaseComObject(_CapGraph);
                    _CapGraph = null;
                }
                if (!ReferenceEquals(_Graph, null))
                {
                    Marshal.ReleaseComObject(_Graph);
                    _Graph = null;
                }
                if (!ReferenceEquals(_VideoCaptureFilter, null))
                {
                    Marshal.ReleaseComObject(_VideoCaptureFilter);
                    _VideoCaptureFilter = null;
                }
                if (!ReferenceEquals(_Renderer, null))
                {
                    Marshal.ReleaseComObject(_Renderer);
                    _Renderer = null;
                }
                if (!ReferenceEquals(_ImageSinkFilter, null))
                {
                    Marshal.ReleaseComObject(_ImageSinkFilter);
                    _ImageSinkFilter = null;
                }
            }
        }

        /// <summary>
        /// AutoFocus off
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool AutoFocusOff()
        {
            // On a closed camera _VideoCaptureFilter is null, the cast yields null and the call
            // throws; a device whose filter lacks IAMCameraControl throws the same way. The other
            // focus, flash and zoom methods follow this pattern.
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.AutoFocusOff();
        }

        /// <summary>
        /// AutoFocus on
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool AutoFocusOn()
        {
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.AutoFocusOn();
        }

        /// <summary>
        /// Flash off
        /// <note>Could be used for video capturing</note>
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool FlashOff()
        {
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.FlashOff();
        }

        /// <summary>
        /// Flash on
        /// <note>Could be used for video capturing</note>
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool FlashOn()
        {
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.FlashOn();
        }

        /// <summary>
        /// Focus -
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool FocusMinus()
        {
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.FocusMinus();
        }

        /// <summary>
        /// Focus +
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool FocusPlus()
        {
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.FocusPlus();
        }

        /// <summary>
        /// Opens camera.
        /// </summary>
        /// <exception cref="Win32ExceptionCF"></exception>
        public void Open()
        {
            // Calling Open on an open camera does nothing; the field is used directly, so a type
            // not yet chosen leaves the device default in place.
            if (ReferenceEquals(_Graph, null))
            {
                CreateComObjects(_MediaType);
                // The still stream is rendered from the capture filter into the image sink before
                // the preview stream is rendered into the renderer.
                _CapGraph.RenderStillStream(_VideoCaptureFilter, _ImageSinkFilter);
                _CapGraph.RenderPreviewStream(_VideoCaptureFilter, _Renderer);
            }
        }

        /// <summary>
        /// Closes camere.
        /// </summary>
        public void Close()
        {
            // Closing a closed camera does nothing.
            if (IsOpen)
                ReleaseComObjects();
        }

        /// <summary>
        /// Changes owner, bounds
        /// </summary>
        public bool Resize(IntPtr owner, Rectangle bounds)
        {
            // On a closed camera the renderer is null and this throws ArgumentNullException; a
            // failure inside the video window calls returns false instead.
            return VideoWindowAssignOwner(_Renderer as IVideoWindow, owner, bounds);
        }

        /// <summary>
        /// Starts preview with no input window.
        /// </summary>
        public void StartPreview()
        {
            // With a zero owner the renderer window is left as it is while the graph runs.
            StartPreview(IntPtr.Zero);
        }

        /// <summary>
        /// Starts preview with the given output window
        /// <note>Zero value of the <paramref name="owner"/> parameter disables the renderer</note>
        /// </summary>
        public void StartPreview(IntPtr owner)
        {
            // A closed camera has no graph, so this throws.
            var mediaControl = _Graph as IMediaControl;
            if (ReferenceEquals(mediaControl, null))
                throw new InvalidOperationException("Media control is null");
            // The window is attached, filling the owner's whole client area, only when starting
            // from the stopped state; a paused or running graph keeps its current window.
            if (mediaControl.GetFilterState() == FILTER_STATE.STOPPED)
            {
                if (owner != IntPtr.Zero)
                    VideoWindowAssignOwner(_Renderer as IVideoWindow, owner, Win32.GetClientRect(owner));
            }
            StartPreview(mediaControl);
        }

        /// <summary>
        /// Capture an image to a file
        /// </summary>
        public bool Capture(string fileName, TimeSpan timeout)
        {
            // On a closed camera the builder and filters are null and the helper throws
            // ArgumentNullException.
            var result = Capture(_CapGraph, _VideoCaptureFilter, _ImageSinkFilter as IFileSinkFilter, fileName, timeout);
            // Only after a file was found, it is passed to ImageWriter as both source and
            // destination with the JPEG format.
            if (result)
                ImageWriter.Invoke(fileName, fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
            return result;
        }

        /// <summary>
        /// Stops preview and disables render window.
        /// </summary>
        public void StopPreview()
        {
            // On a closed camera nothing happens.
            if (!ReferenceEquals(_Graph, null))
            {
                StopPreview(_Graph as IMediaControl);
                var video = _Renderer as IVideoWindow;
                if (!ReferenceEquals(video, null))
                    VideoWindowAssignOwner(video, IntPtr.Zero, Rectangle.Empty);
            }
        }
        /// <summary>
        /// Zoom +
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool ZoomIn()
        {
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.ZoomIn();
        }

        /// <summary>
        /// Zoom -
        /// </summary>
        /// <returns><b>true</b> if successful; otherwise <b>false</b>.</returns>
        public bool ZoomOut()
        {
            var cameraControl = _VideoCaptureFilter as IAMCameraControl;
            if (ReferenceEquals(cameraControl, null))
                throw new InvalidOperationException("Camera control is null");
            return cameraControl.ZoomOut();
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Sets the sink's file name, triggers the still pin through IAMVideoControl, then polls
        /// until the file can be opened or the timeout passes; returns true only if the file was
        /// opened.
        /// </summary>
        private static bool Capture(ICaptureGraphBuilder2 capGraph, IBaseFilter videoCaptureFilter, IFileSinkFilter fileSinkFilter, string fileName, TimeSpan timeout)
        {
            if (ReferenceEquals(capGraph, null))
                throw new ArgumentNullException("capGraph");
            if (ReferenceEquals(videoCaptureFilter, null))
                throw new ArgumentNullException("videoCaptureFilter");
            if (ReferenceEquals(fileSinkFilter, null))
                throw new ArgumentNullException("fileSinkFilter");
            var videoControl = videoCaptureFilter as IAMVideoControl;
            if (ReferenceEquals(videoControl, null))
                throw new ArgumentException("Video capture filter must be assignable to IAMVideoControl", "videoCaptureFilter");
            // The name is set before the trigger so the still image is written to this file.
            fileSinkFilter.SetFileName(fileName);
            IPin capturePin = null;
            bool result = false;
            int hr;
            try
            {
                // The still output pin of video type; it is released in the finally block whether
                // or not SetMode succeeds.
                capturePin = capGraph.GetPin(videoCaptureFilter, PIN_DIRECTION.OUTPUT, DirectShowClassIds.PinCategory.Still, DirectShowClassIds.MediaType.Video, false);
                hr = videoControl.SetMode(capturePin, VideoControlFlags.Trigger);
            }
            finally
            {
                if (!ReferenceEquals(capturePin, null))
                    Marshal.ReleaseComObject(capturePin);
            }
            // A nonzero result from SetMode returns false without waiting.
            if (hr == 0)
            {
                System.Threading.Thread.Sleep(100);
                // Wait for file image
                uint tickCount = (uint) System.Environment.TickCount + (uint) timeout.TotalMilliseconds;
                // The deadline is the start tick plus the timeout in milliseconds: with TickCount
                // at 1,000 and a 5 second timeout it is 6,000, and polling goes on while the tick
                // is below 6,000, about every 100 ms.
                while ((uint) System.Environment.TickCount < tickCount)
                {
                    SafeHandle fileHandle;
                    // Opening with FileShare.None fails while any other handle holds the file, so
                    // success means the sink has released it.
                    if (Win32.TryCreateFile(fileName, FileMode.Open, FileAccess.Read, FileShare.None, out fileHandle))
                    {
                        // The handle is closed at once so the file can be opened by ImageWriter.
                        fileHandle.Dispose();
                        result = true;
                        break;
                    }
                    System.Threading.Thread.Sleep(100);
                    // Keeps the calling thread's message loop running while it polls.
                    Application.DoEvents();
                }
            }
            return result;
        }

        private static void StopPreview(IMediaControl mediaControl)
        {
            // Only a paused or running graph is stopped; a stopped one is left as is.
            if (mediaControl == null)
                throw new ArgumentNullException("mediaControl");
            var fileterState = mediaControl.GetFilterState();
            switch (fileterState)
            {
                case FILTER_STATE.PAUSED:
                case FILTER_STATE.RUNNING:
                    mediaControl.EnsureStop();
                    break;
                case FILTER_STATE.STOPPED:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private static void StartPreview(IMediaControl mediaControl)
        {
            if (mediaControl == null)
                throw new ArgumentNullException("mediaControl");
            var fileterState = mediaControl.GetFilterState();
            switch (fileterState)
            {
                case FILTER_STATE.STOPPED:
                case FILTER_STATE.PAUSED:
                    // Run may return 0 or 1 (S_OK, or S_FALSE while the state change is still in
                    // progress); any other result is thrown as Win32ExceptionCF.
                    var hr = mediaControl.Run();
                    if (hr != 0 && hr != 1)
                        throw new Win32ExceptionCF(hr);
                    break;
                case FILTER_STATE.RUNNING:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Attaches the video window to a parent window, or detaches it when owner is zero, and
        /// reports false instead of throwing if a call fails.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private static bool VideoWindowAssignOwner(IVideoWindow window, IntPtr owner, Rectangle bounds)
        {
            if (ReferenceEquals(window, null))
                throw new ArgumentNullException("window");
            bool result;
            try
            {
                // Detaching hides the window (0 is OAFALSE) and then clears its owner; attaching
                // sets owner, position, child style and then visibility (-1 is OATRUE), so the
                // window is placed before it is shown.
                if (owner == IntPtr.Zero)
                {
                    window.put_Visible(0);
                    window.put_Owner(owner);
                }
                else
                {
                    window.put_Owner(owner);
                    window.SetWindowPosition(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
                    window.put_WindowStyle((int) (WS.CHILD | WS.CLIPCHILDREN));
                    window.put_Visible(-1);
                }
                result = true;
            }
            catch
            {
                // Any exception from the window calls becomes false, which Resize returns to its
                // caller.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Creates the capture filter and points it at a device by loading a property bag whose
        /// "VCapName" entry is the name found by TryGetCameraName; throws if the filter lacks
        /// IPersistPropertyBag, no name is found or Load fails.
        /// </summary>
        private static IBaseFilter CreateVideoCaptureFilter()
        {
            var result = Win32.CoCreateInstance<IBaseFilter>(DirectShowClassIds.VideoCapture, CLSCTX.INPROC_SERVER, DirectShowInterfaceIds.IBaseFilter);
            var persistPropertyBag = result as IPersistPropertyBag;
            if (ReferenceEquals(persistPropertyBag, null))
                throw new InvalidOperationException("Video capture filter is not of type 'IPersistPropertyBag'");
            string cameraName;
            if (!TryGetCameraName(out cameraName))
                throw new InvalidOperationException("Unable to get video capture name");
            {
                var propertyBag = new PropertyBag();
                object cameraNameObject = cameraName;
                propertyBag.Write("VCapName", ref cameraNameObject);
                // Any nonzero result from Load is thrown as Win32ExceptionCF.
                var hr = persistPropertyBag.Load(propertyBag, null);
                if (hr != 0)
                    throw new Win32ExceptionCF(hr);
            }
            return result;
        }

        private static bool TryGetCameraName(out string name)
        {
            return TryGetDeviceName(DirectShowClassIds.Camera, out name);
        }

        /// <summary>
        /// Looks up the first device of the given class with FindFirstDevice; name stays null when
        /// the search handle is invalid or the device pointer is zero, and the result is false in
        /// that case.
        /// </summary>
        private static bool TryGetDeviceName(Guid deviceClassId, out string name)
        {
            name = null;
            // The class id is copied into an allocated buffer that is freed when the using block
            // ends.
            using (var classId = Win32.Alloc(deviceClassId))
            {
                DEVMGR_DEVICE_INFORMATION devMgrInfo;
                using (var findHandle = Win32.FindFirstDevice(DeviceSearchType.Guid, classId, out devMgrInfo))
                {
                    if (!findHandle.IsInvalid && devMgrInfo.Device != IntPtr.Zero)
                        name = devMgrInfo.LegacyName;
                }
            }
            return !ReferenceEquals(name, null);
        }

        #endregion
    }
}
