/*
 * Wraps a DirectShow filter graph for playback. OpenGraph creates the graph and lets a subclass
 * populate it through InitGraph. PreparePlayback then binds seven interface wrappers to it, hooks
 * graph events and caches the filter list; CloseGraph undoes all of that. The public properties
 * and playback methods forward to those wrappers, which return defaults or error codes while no
 * graph is open. An optional WinForms control hosts the video window, and its resize and
 * visibility changes are followed through event handlers. Playback transitions raise the Playback*
 * and PositionChanged events only after the underlying call succeeds.
 */
namespace System.Native.DirectShow
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Security.Permissions;
    using System.Threading;
    using System.Windows.Forms;

    [SecurityPermission(SecurityAction.InheritanceDemand, Flags = SecurityPermissionFlag.UnmanagedCode),
     SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode),
     ComVisible(false)]
    public class DsFilterGraphBase
        : IDisposable
    {
        /// <summary>
        /// Each wrapper is created once and reused across graphs: Allocate and Release swap the COM
        /// interface held inside it, so these references themselves never change.
        /// </summary>
        private readonly DsBasicAudio _BasicAudio = new DsBasicAudio();

        private readonly DsBasicVideo _BasicVideo = new DsBasicVideo();

        private readonly DsMediaControl _MediaControl = new DsMediaControl();

        private readonly DsMediaEventEx _MediaEventEx = new DsMediaEventEx();

        private readonly DsMediaSeeking _MediaSeeking = new DsMediaSeeking();

        private readonly DsVideoFrameStep _VideoFrameStep = new DsVideoFrameStep();

        private readonly DsVideoWindow _VideoWindow = new DsVideoWindow();

        /// <summary>
        /// Filled lazily by EnsureFilters. It stays null until a graph exists and becomes null
        /// again after ReleaseFilters.
        /// </summary>
        private List<DsFilter> _Filters;

        /// <summary>
        /// Set by OpenGraph and cleared by CloseGraph. Dispose, CloseGraph and EnsureFilters treat
        /// null as "no graph open".
        /// </summary>
        private IGraphBuilder _GraphBuilder;

        /// <summary>
        /// Guard for OpenGraph that is 1 while an open is in progress. It is switched with
        /// Interlocked, so an overlapping or reentrant call throws instead of building a second
        /// graph.
        /// </summary>
        private int _Opening;

        private Control _VideoControl;

        /// <summary>
        /// Requested visibility of the video window. It starts true and is pushed to the window by
        /// OnVisibleChanged.
        /// </summary>
        private bool _Visible = true;

        protected DsFilterGraphBase()
        {
        }

        public event EventHandler PlaybackPaused;

        public event EventHandler PlaybackPrepared;

        public event EventHandler PlaybackReady;

        public event EventHandler PlaybackStarted;

        public event EventHandler PlaybackStopped;

        public event EventHandler PositionChanged;

        /// <summary>
        /// Returns the first filter in the graph that reports the IBasicAudio interface. It is null
        /// when no graph is open or no filter matches.
        /// </summary>
        public DsFilter AudioRenderer
        {
            get
            {
                Guid basicAudioTypeGuid = typeof(IBasicAudio).GUID;
                List<DsFilter> filters = Filters;
                return filters == null ? null : filters.FirstOrDefault(x => x.IsSupported(basicAudioTypeGuid));
            }
        }

        public double AvgTimePerFrame
        {
            get
            {
                return _BasicVideo.AvgTimePerFrame;
            }
        }

        public int Balance
        {
            get
            {
                return BasicAudio.Balance;
            }

            set
            {
                BasicAudio.Balance = value;
            }
        }

        protected DsBasicAudio BasicAudio
        {
            get
            {
                return _BasicAudio;
            }
        }

        protected DsBasicVideo BasicVideo
        {
            get
            {
                return _BasicVideo;
            }
        }

        public int BitErrorRate
        {
            get
            {
                return _BasicVideo.BitErrorRate;
            }
        }

        public int BitRate
        {
            get
            {
                return _BasicVideo.BitRate;
            }
        }

        public int Count
        {
            get
            {
                return Filters.Count;
            }
        }

        public Rectangle DestinationBounds
        {
            get
            {
                return _BasicVideo.DestinationBounds;
            }

            set
            {
                _BasicVideo.DestinationBounds = value;
            }
        }

        public long Duration
        {
            get
            {
                return _MediaSeeking.Duration;
            }
        }

        /// <summary>
        /// Enumerates the graph's filters on first access and reuses the cached list afterwards. It
        /// returns null while no graph is open, and the cache is dropped when the graph closes.
        /// </summary>
        public List<DsFilter> Filters
        {
            get
            {
                EnsureFilters();
                return _Filters; 
            }
        }

        protected IGraphBuilder GraphBuilder
        {
            get
            {
                return _GraphBuilder;
            }
        }

        /// <summary>
        /// Audio counts as supported only when an IBasicAudio filter exists and that filter reports
        /// HasValue.
        /// </summary>
        public bool IsAudioSupported
        {
            get
            {
                var audioRenderer = AudioRenderer;
                return (audioRenderer != null && audioRenderer.HasValue);
            }
        }

        public bool IsPaused
        {
            get
            {
                return _MediaControl.IsPaused;
            }
        }

        public bool IsRunning
        {
            get
            {
                return _MediaControl.IsRunning;
            }
        }

        public bool IsStopped
        {
            get
            {
                return _MediaControl.IsStopped;
            }
        }

        protected DsMediaControl MediaControl
        {
            get
            {
                return _MediaControl;
            }
        }

        protected DsMediaEventEx MediaEventEx
        {
            get
            {
                return _MediaEventEx;
            }
        }

        protected DsMediaSeeking MediaSeeking
        {
            get
            {
                return _MediaSeeking;
            }
        }

        public bool Mute
        {
            get
            {
                return BasicAudio.Mute;
            }

            set
            {
                BasicAudio.Mute = value;
            }
        }

        public Int64 Position
        {
            get
            {
                return _MediaSeeking.CurrentPosition;
            }

            set
            {
                Int64 position = value;
                Int64 none = 0;

                // Seeks only the current position: NoPositioning leaves the stop position
                // untouched. PositionChanged fires only when the seek succeeds.
                if (_MediaSeeking.SetPositions(ref position, AMSeekingSeekingFlags.AbsolutePositioning, ref none, AMSeekingSeekingFlags.NoPositioning).Succeeded)
                {
                    OnPositionChanged();
                }
            }
        }

        public double Rate
        {
            get
            {
                return _MediaSeeking.Rate;
            }

            set
            {
                // Only rates in the range (0, 2] are applied. For example, 0.5 and 2 are set,
                // while 0, -1 or 2.5 are ignored without error and the current rate stays.
                if ((value > 0) && (value <= 2))
                {
                    _MediaSeeking.Rate = value;
                }
            }
        }

        public Rectangle SourceBounds
        {
            get
            {
                return _BasicVideo.SourceBounds;
            }

            set
            {
                _BasicVideo.SourceBounds = value;
            }
        }

        public Control VideoControl
        {
            get
            {
                return _VideoControl;
            }

            set
            {
                // Rewiring happens only on an actual change, so assigning the same control twice
                // does not subscribe its events twice.
                if (_VideoControl != value)
                {
                    Control oldValue = _VideoControl;
                    _VideoControl = value;
                    OnVideoControlChanged(oldValue, value);
                }
            }
        }

        protected DsVideoFrameStep VideoFrameStep
        {
            get
            {
                return _VideoFrameStep; 
            }
        }

        /// <summary>
        /// Returns the first filter exposing IVideoWindow, or null when none does.
        /// </summary>
        public DsFilter VideoRenderer
        {
            get
            {
                List<DsFilter> filters = Filters;
                foreach (DsFilter filter in filters)
                {
                    if (filter.IsSupported(typeof(IVideoWindow)))
                    {
                        return filter;
                    }
                }
                return null;
            }
        }

        public Size VideoSize
        {
            get
            {
                return _BasicVideo.VideoSize;
            }
        }

        protected DsVideoWindow VideoWindow
        {
            get
            {
                return _VideoWindow;
            }
        }

        public bool Visible
        {
            get
            {
                // Reports true if the stored flag is set or the host control is currently visible.
                return _Visible || ((_VideoControl != null) && _VideoControl.Visible);
            }

            set
            {
                // Only a real change reaches the video window, so repeated assignments of the same
                // value make no interface calls.
                if (_Visible != value)
                {
                    _Visible = value;
                    OnVisibleChanged(value);
                }
            }
        }

        public int Volume
        {
            get
            {
                return BasicAudio.Volume;
            }

            set
            {
                BasicAudio.Volume = value;
            }
        }

        public DsFilter this[int index]
        {
            get
            {
                // Any failure, such as an out-of-range index or no open graph, yields null instead
                // of an exception.
                try
                {
                    return Filters[index];
                }
                catch
                { }

                return null;
            }
        }

        public DsFilter this[string name]
        {
            get
            {
                // Matches with ordinary string equality (ordinal, case-sensitive) and returns the
                // first hit, or null.
                List<DsFilter> filters = Filters;
                foreach (DsFilter filter in filters)
                {
                    if (filter.Name == name)
                    {
                        return filter;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Closes the graph through Dispose(true), then suppresses the finalizer, which would
        /// otherwise run the same close again.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tears down in exactly the reverse order of PreparePlayback. The event handler is
        /// detached first, so OnMediaEventReceived is no longer called. Next, each wrapper drops
        /// its interface and the cached filters are disposed; the graph builder is released last.
        /// Any exception turns into E_FAIL. With no graph open, it returns S_OK without doing
        /// anything.
        /// </summary>
        protected virtual HRESULT CloseGraph()
        {
            HRESULT hResult = HRESULT.S_OK;
            if (_GraphBuilder != null)
            {
                try
                {
                    _MediaEventEx.MediaEventReceived -= OnMediaEventReceived;
                    _VideoFrameStep.Release();
                    _MediaEventEx.Release();
                    _VideoWindow.Release();
                    _MediaSeeking.Release();
                    _BasicVideo.Release();
                    _BasicAudio.Release();
                    _MediaControl.Release();
                    ReleaseFilters();
                    // Exchange takes the reference and nulls the field in one step, so only one
                    // caller can pass it to ReleaseComObject.
                    IGraphBuilder tempGraphBuilder = Interlocked.Exchange(ref _GraphBuilder, null);
                    if (tempGraphBuilder != null)
                    {
                        Marshal.ReleaseComObject(tempGraphBuilder);
                    }
                    GC.Collect();
                }
                catch
                {
                    hResult = HRESULT.E_FAIL;
                }
            }
            return hResult;
        }

        /// <summary>
        /// Builds the cache once per graph. If EnumFilters fails, the cache becomes an empty list
        /// rather than staying null, so enumeration is not retried until the graph is closed and
        /// reopened.
        /// </summary>
        private void EnsureFilters()
        {
            if (_Filters == null && _GraphBuilder != null)
            {
                List<DsFilter> filters = new List<DsFilter>();

                IEnumFilters enumFilters;
                if (((HRESULT)_GraphBuilder.EnumFilters(out enumFilters)).Succeeded)
                {
                    try
                    {
                        IBaseFilter[] baseFilter = new IBaseFilter[1];
                        // Next fetches one filter per call into the one-element array and returns
                        // S_OK while it fetched one. Any other code, including S_FALSE at the end
                        // of the list, ends the loop.
                        while (enumFilters.Next(1, baseFilter, IntPtr.Zero) == (int)HRESULT.S_OK)
                        {
                            filters.Add(new DsFilter(baseFilter[0]));
                        }
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(enumFilters);
                    }
                }
                _Filters = filters;
            }
        }

        /// <summary>
        /// Hook for subclasses to add and connect filters on the freshly created graph. A failing
        /// result makes OpenGraph skip PreparePlayback and close the graph. The base version does
        /// nothing and succeeds.
        /// </summary>
        protected virtual HRESULT InitGraph(IGraphBuilder graphBuilder)
        {
            return HRESULT.NOERROR;
        }

        private void OnMediaEventReceived(object sender, EventCodeEventArgs e)
        {
            OnMediaEventReceived(e.EventCode);
        }

        /// <summary>
        /// Completion, abort and device-lost events stop playback, which raises PlaybackStopped if
        /// the stop succeeds. All other event codes are ignored.
        /// </summary>
        protected virtual void OnMediaEventReceived(EventCode eventCode)
        {
            switch (eventCode)
            {
                case EventCode.COMPLETE:
                case EventCode.ERRORABORT:
                case EventCode.DEVICE_LOST:
                    Stop();
                    break;
            }
        }

        protected virtual void OnPlaybackPaused()
        {
            var eh = PlaybackPaused;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPlaybackPrepared()
        {
            var eh = PlaybackPrepared;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPlaybackReady()
        {
            var eh = PlaybackReady;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPlaybackStarted()
        {
            var eh = PlaybackStarted;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPlaybackStopped()
        {
            var eh = PlaybackStopped;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        protected virtual void OnPositionChanged()
        {
            var eh = PositionChanged;
            if (eh != null)
            {
                eh(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Moves the Resize and VisibleChanged subscriptions from the old control to the new one,
        /// so only the current host drives the video window. Ownership of an already open video
        /// window is set only in SettingUpVideoWindow.
        /// </summary>
        protected virtual void OnVideoControlChanged(Control oldValue, Control newValue)
        {
            if (oldValue != null)
            {
                oldValue.Resize -= OnVideoControlResize;
                oldValue.VisibleChanged -= OnVideoControlVisibleChanged;
            }
            if (newValue != null)
            {
                newValue.Resize += OnVideoControlResize;
                newValue.VisibleChanged += OnVideoControlVisibleChanged;
            } 
        }

        private void OnVideoControlResize(object sender, EventArgs e)
        {
            UpdateVideoWindowPosition();
        }

        /// <summary>
        /// Mirrors the host's visibility into Visible, which forwards a change to the video window.
        /// </summary>
        private void OnVideoControlVisibleChanged(object sender, EventArgs e)
        {
            Visible = ((Control)sender).Visible;
        }

        private void OnVisibleChanged(bool value)
        {
            _VideoWindow.AutoShow = value;
            _VideoWindow.Visible = value;
        }

        /// <summary>
        /// Replaces any open graph with a new FilterGraph, runs InitGraph and, if that succeeds,
        /// PreparePlayback. A COMException yields its own HRESULT, and any other exception becomes
        /// E_UNEXPECTED. On any failure, the half-built graph is closed before the guard is
        /// cleared. It throws InvalidOperationException if another OpenGraph call is still in
        /// progress.
        /// </summary>
        protected virtual HRESULT OpenGraph()
        {
            HRESULT hResult = HRESULT.S_OK;
            if (Interlocked.CompareExchange(ref _Opening, 1, 0) != 0)
            {
                throw new InvalidOperationException();
            }
            
            if (_GraphBuilder != null)
            {
                CloseGraph();
            }

            try
            {
                _GraphBuilder = (IGraphBuilder)new FilterGraph();

                hResult = InitGraph(_GraphBuilder);
                if (hResult.Succeeded)
                {
                    PreparePlayback(_GraphBuilder);
                }
            }
            catch (COMException exception)
            {
                hResult = (HRESULT)exception.ErrorCode;
            }
            catch
            {
                hResult = HRESULT.E_UNEXPECTED;
            }
            finally
            {
                if (!hResult.Succeeded && (_GraphBuilder != null))
                {
                    CloseGraph();
                }
                // Reset last, after any cleanup, so a new open cannot begin while a failed graph
                // is still being closed.
                Interlocked.Exchange(ref _Opening, 0);
            }

            return hResult;
        }

        /// <summary>
        /// Acts as a toggle. When already paused, it resumes through Start, which raises
        /// PlaybackStarted rather than PlaybackPaused.
        /// </summary>
        public virtual HRESULT Pause()
        {
            HRESULT hResult;
            if (!IsPaused)
            {
                hResult = _MediaControl.Pause();
                if (hResult.Succeeded)
                {
                    OnPlaybackPaused();
                }
            }
            else
            {
                hResult = Start();
            }
            return hResult;
        }

        /// <summary>
        /// Binds every wrapper to the new graph in a fixed order and subscribes to its events, then
        /// sets up the video window. It forces Mute on and the rate to 1.0. PlaybackReady is raised
        /// before the filter list is cached and PlaybackPrepared after it.
        /// </summary>
        protected virtual HRESULT PreparePlayback(IGraphBuilder graphBuilder)
        {
            _MediaControl.Allocate(graphBuilder);
            _BasicAudio.Allocate(graphBuilder);
            _BasicVideo.Allocate(graphBuilder);
            _MediaSeeking.Allocate(graphBuilder);
            _VideoWindow.Allocate(graphBuilder);
            _MediaEventEx.Allocate(graphBuilder);
            _VideoFrameStep.Allocate(graphBuilder);
            // Detached again at the start of CloseGraph.
            _MediaEventEx.MediaEventReceived += OnMediaEventReceived;

            SettingUpVideoWindow();

            // Each prepared graph starts muted at normal speed; callers clear Mute to hear audio.
            Mute = true;
            _MediaSeeking.Rate = 1.0;

            OnPlaybackReady();
            EnsureFilters();
            OnPlaybackPrepared();

            return HRESULT.S_OK;
        }

        /// <summary>
        /// Takes the cached list atomically and disposes each DsFilter. The next Filters access
        /// enumerates again from whatever graph is then open.
        /// </summary>
        private void ReleaseFilters()
        {
            var filters = Interlocked.Exchange(ref _Filters, null);
            if (filters != null)
            {
                foreach (var filter in filters)
                {
                    filter.Dispose();
                }
            }
        }

        /// <summary>
        /// Sizes the video window to the host's client area. When a host exists, it makes the
        /// window a clipped child owned by the host, with the host handle also receiving the
        /// window's messages. Setting Visible to true reaches the window only if the flag was
        /// false.
        /// </summary>
        protected virtual void SettingUpVideoWindow()
        {
            if (_VideoWindow != null)
            {
                UpdateVideoWindowPosition();

                if (_VideoControl != null)
                {
                    _VideoWindow.Owner = _VideoControl.Handle;
                    _VideoWindow.MessageDrain = _VideoControl.Handle;
                    _VideoWindow.WindowStyle = WS.CLIPSIBLINGS | WS.CHILD;
                }

                Visible = true;
            }
        }

        /// <summary>
        /// Opens a graph on demand when the media control is unbound. The result of OpenGraph is
        /// not checked here: if it failed, the control stays unbound and Run returns E_UNEXPECTED.
        /// </summary>
        public virtual HRESULT Start()
        {
            if (!_MediaControl.IsAllocated)
            {
                OpenGraph();
            }

            HRESULT hResult = _MediaControl.Run();
            if (hResult.Succeeded)
            {
                OnPlaybackStarted();
            }
            return hResult;
        }

        /// <summary>
        /// Pauses first, then seeks back a fixed amount. One second's 10,000,000 TimeSpan ticks
        /// divided by 20 gives 500,000 units, which is 50 ms in 100-ns units. The result is clamped
        /// at zero: starting from 300,000, it lands on 0. If reading the position fails, that
        /// HRESULT is returned and no seek happens.
        /// </summary>
        public virtual HRESULT StepBackward()
        {
            HRESULT hResult = HRESULT.E_POINTER;
            if (_VideoFrameStep != null)
            {
                if (!IsPaused)
                {
                    Pause();
                }
                long position;
                if ((hResult = _MediaSeeking.GetCurrentPosition(out position)).Succeeded)
                {
                    long nonePosition = 0;

                    TimeSpan timeSpanPerFrame = new TimeSpan(0, 0, 1);
                    position -= (timeSpanPerFrame.Ticks / 20);
                    if (position < 0)
                    {
                        position = 0;
                    }
                    hResult = _MediaSeeking.SetPositions(ref position, AMSeekingSeekingFlags.AbsolutePositioning, ref nonePosition, AMSeekingSeekingFlags.NoPositioning);
                }
            }

            return hResult;
        }

        /// <summary>
        /// Pauses, then asks the frame-step interface for exactly one frame. Only if that call
        /// fails does it fall back to seeking forward by the same 500,000 units used in
        /// StepBackward.
        /// </summary>
        public virtual HRESULT StepForward()
        {
            HRESULT hResult = HRESULT.E_POINTER;
            if (_VideoFrameStep != null)
            {
                if (!IsPaused)
                {
                    Pause();
                }

                if (!(hResult = _VideoFrameStep.Step(1, null)).Succeeded)
                {
                    long position;
                    _MediaSeeking.GetCurrentPosition(out position);
                    long nonePosition = 0;

                    TimeSpan timeSpanPerFrame = new TimeSpan(0, 0, 1);

                    position += (timeSpanPerFrame.Ticks / 20);
                    hResult = _MediaSeeking.SetPositions(ref position, AMSeekingSeekingFlags.AbsolutePositioning, ref nonePosition, AMSeekingSeekingFlags.NoPositioning);
                }
            }

            return hResult;
        }

        public virtual HRESULT Stop()
        {
            // PlaybackStopped is raised only when the graph accepts the stop.
            HRESULT hResult = _MediaControl.Stop();
            if (hResult.Succeeded)
            {
                OnPlaybackStopped();
            }
            return hResult;
        }

        /// <summary>
        /// Fills the host's whole client rectangle. Without a host, the window position is left
        /// unchanged.
        /// </summary>
        protected virtual void UpdateVideoWindowPosition()
        {
            if (_VideoControl != null)
            {
                _VideoWindow.WindowPosition = _VideoControl.ClientRectangle;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, since Dispose suppresses finalization; it closes
        /// the graph through the same path.
        /// </summary>
        ~DsFilterGraphBase()
        {
            this.Dispose();
        }

        /// <summary>
        /// Closes the graph for both disposal and finalization; the disposing flag does not change
        /// what happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_GraphBuilder != null)
            {
                CloseGraph();
            }
        }
    }
}
