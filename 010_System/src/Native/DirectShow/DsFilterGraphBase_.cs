namespace System.Native.DirectShow
{
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Runtime.InteropServices;
  using System.Threading;
  using System.Windows.Forms;

  /// <summary>
  /// Provides a base class for the DirectShow filter wrappers.
  /// </summary>
  [ComVisible(false)]
  [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.InheritanceDemand, UnmanagedCode = true), System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Demand, UnmanagedCode = true)]

  public class DsFilterGraphBase_ : IDisposable
  {
    /// <summary>
    /// Each wrapper is created empty and only gets its interface in PreparePlayback; until then
    /// their getters return defaults and their commands return failure codes.
    /// </summary>
    private DsBasicAudio_ _BasicAudio = new DsBasicAudio_();
    private DsBasicVideo_ _BasicVideo = new DsBasicVideo_();
    private List<DsFilter_> _Filters;
    private IGraphBuilder_ _GraphBuilder;
    private DsMediaControl_ _MediaControl = new DsMediaControl_();
    private DsMediaEventEx_ _MediaEventEx = new DsMediaEventEx_();
    private DsMediaSeeking_ _MediaSeeking = new DsMediaSeeking_();
    private int _Opening;
    private DsVideoFrameStep_ _VideoFrameStep = new DsVideoFrameStep_();
    private Control _VideoControl;
    private DsVideoWindow_ _VideoWindow = new DsVideoWindow_();
    private bool _Visible = true;
    private EventHandler PlaybackPausedEvent;

    public event System.EventHandler PlaybackPaused
    {
      add
      {
        // Lock-free subscribe: retry until no other thread swapped the delegate between the read
        // and the compare-exchange, so concurrent adds are not lost.
        EventHandler h = this.PlaybackPausedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackPausedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        // Same retry loop as add; Delegate.Remove on a handler that is not subscribed leaves the
        // list unchanged.
        EventHandler h = this.PlaybackPausedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackPausedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    private EventHandler PlaybackPreparedEvent;

    public event System.EventHandler PlaybackPrepared
    {
      add
      {
        EventHandler h = this.PlaybackPreparedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackPreparedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        EventHandler h = this.PlaybackPreparedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackPreparedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    private EventHandler PlaybackReadyEvent;

    public event System.EventHandler PlaybackReady
    {
      add
      {
        EventHandler h = this.PlaybackReadyEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackReadyEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        EventHandler h = this.PlaybackReadyEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackReadyEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    private EventHandler PlaybackStartedEvent;

    public event System.EventHandler PlaybackStarted
    {
      add
      {
        EventHandler h = this.PlaybackStartedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackStartedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        EventHandler h = this.PlaybackStartedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackStartedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    private EventHandler PlaybackStoppedEvent;

    public event System.EventHandler PlaybackStopped
    {
      add
      {
        EventHandler h = this.PlaybackStoppedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackStoppedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        EventHandler h = this.PlaybackStoppedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PlaybackStoppedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    private EventHandler PositionChangedEvent;

    public event System.EventHandler PositionChanged
    {
      add
      {
        EventHandler h = this.PositionChangedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Combine(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PositionChangedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
      remove
      {
        EventHandler h = this.PositionChangedEvent;
        EventHandler x;
        do
        {
          x = h;
          EventHandler y = (EventHandler)System.Delegate.Remove(x, value);
          h = System.Threading.Interlocked.CompareExchange(ref this.PositionChangedEvent, y, x);
        }
        while ((System.Object)h != (System.Object)x);
      }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DsFilterGraphBase_"/> class.
    /// </summary>
    protected DsFilterGraphBase_()
    {
    }

    /// <summary>
    /// Gets the primary audio rendering filter that is being used in the FilterGraph.
    /// </summary>
    public DsFilter_ AudioRenderer
    {
      get
      {
        // The first filter exposing the basic audio interface is taken; if none does, the result
        // is null.
        var basicAudioTypeGuid = typeof(IBasicAudio_).GUID;
        var filters = Filters;
        return filters == null ? null : filters.FirstOrDefault(x => x.IsSupported(basicAudioTypeGuid));
      }
    }

    /// <summary>
    /// Gets the estimated time in seconds per frame for the current video.
    /// </summary>
    /// <value>
    /// The average time per frame.
    /// </value>
    public double AvgTimePerFrame
    {
      get { return _BasicVideo.AvgTimePerFrame; }
    }

    /// <summary>
    /// Gets or sets the position between the left and right speaker volumes.
    /// </summary>
    public int Balance
    {
      get { return BasicAudio.Balance; }
      set { BasicAudio.Balance = value; }
    }

    /// <summary>
    /// Gets the basic audio wrapper.
    /// </summary>
    protected DsBasicAudio_ BasicAudio
    {
      get { return _BasicAudio; }
    }

    /// <summary>
    /// Gets the basic video wrapper.
    /// </summary>
    protected DsBasicVideo_ BasicVideo
    {
      get { return _BasicVideo; }
    }

    /// <summary>
    /// Gets the number of incorrectly received frames per second.
    /// </summary>
    /// <value>
    /// The bit error rate.
    /// </value>
    public int BitErrorRate
    {
      get { return _BasicVideo.BitErrorRate; }
    }

    /// <summary>
    /// Gets the approximate bit rate of the video stream.
    /// </summary>
    /// <value>
    /// The approximate bit rate of the video stream.
    /// </value>
    public int BitRate
    {
      get { return _BasicVideo.BitRate; }
    }

    /// <summary>
    /// Gets the number of filters in the FilterGraph.
    /// </summary>
    public int Count
    {
      get { return Filters.Count; }
    }

    /// <summary>
    /// Gets or sets the destination video rectangle.
    /// </summary>
    /// <value>
    /// A System.Drawing.Rectangle that indicates the destination rectangle for the video.
    /// </value>
    public Rectangle DestinationBounds
    {
      get { return _BasicVideo.DestinationBounds; }
      set { _BasicVideo.DestinationBounds = value; }
    }

    /// <summary>
    /// Gets the duration of the currently playing media (in 100 nanosecond units).
    /// </summary>
    /// <value>
    /// The duration of the currently playing media (in 100 nanosecond units).
    /// </value>
    public long Duration
    {
      get { return _MediaSeeking.Duration; }
    }

    /// <summary>
    /// Gets a list of the filters that comprise the currently loaded FilterGraph.
    /// </summary>
    public List<DsFilter_> Filters
    {
      get
      {
        // The filter list is built lazily and cached until CloseGraph releases it; with no graph
        // it stays null.
        EnsureFilters();

        return _Filters;
      }
    }

    /// <summary>
    /// Gets the DirectShow filter graph builder.
    /// </summary>
    protected IGraphBuilder_ GraphBuilder
    {
      get { return _GraphBuilder; }
    }

    /// <summary>
    /// Gets a value indicating whether audio is suppoted.
    /// </summary>
    /// <value>
    /// <c>true</c> if audio is supported; otherwise, <c>false</c>.
    /// </value>
    public bool IsAudioSupported
    {
      // AudioRenderer is evaluated twice, but the cached filter list makes both calls return the
      // same filter.
      get { return AudioRenderer != null && AudioRenderer.HasValue; }
    }

    /// <summary>
    /// Gets a value indicating whether the filter is currently paused.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the filter is currently paused; otherwise, <c>false</c>.
    /// </value>
    public bool IsPaused
    {
      get { return _MediaControl.IsPaused; }
    }

    /// <summary>
    /// Gets a value indicating whether the filter is currently running.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the filter is currently running; otherwise, <c>false</c>.
    /// </value>
    public bool IsRunning
    {
      get { return _MediaControl.IsRunning; }
    }

    /// <summary>
    /// Gets a value indicating whether the filter is currently stopped.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the filter is currently stopped; otherwise, <c>false</c>.
    /// </value>
    public bool IsStopped
    {
      get { return _MediaControl.IsStopped; }
    }

    /// <summary>
    /// Gets the media control wrapper.
    /// </summary>
    protected DsMediaControl_ MediaControl
    {
      get { return _MediaControl; }
    }

    /// <summary>
    /// Gets the event hub.
    /// </summary>
    protected DsMediaEventEx_ MediaEventEx
    {
      get { return _MediaEventEx; }
    }

    /// <summary>
    /// Gets the media seeking wrapper.
    /// </summary>
    protected DsMediaSeeking_ MediaSeeking
    {
      get { return _MediaSeeking; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the filter is muted.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the filter is muted; otherwise, <c>false</c>.
    /// </value>
    public bool Mute
    {
      get { return BasicAudio.Mute; }
      set { BasicAudio.Mute = value; }
    }

    /// <summary>
    /// Gets or sets the position of the video (in 100 nanoseconds units).
    /// </summary>
    /// <value>
    /// The position of the media (in 100 nanoseconds units).
    /// </value>
    public long Position
    {
      get { return _MediaSeeking.CurrentPosition; }
      set
      {
        // Only the start position moves; the stop position is passed with NoPositioning so it is
        // left as it is.
        var stop = value;
        var stopFlags = (long)0;

        // PositionChanged is raised only when the seek succeeds.
        if (_MediaSeeking.SetPositions(ref stop, AMSeekingSeekingFlags.AbsolutePositioning, ref stopFlags, AMSeekingSeekingFlags.NoPositioning).Succeeded)
          OnPositionChanged();
      }
    }

    /// <summary>
    /// Gets or sets the playback rate.
    /// </summary>
    public double Rate
    {
      get { return _MediaSeeking.Rate; }
      // Values outside (0, 2] are dropped without an error, so a setter of 0, a negative rate or 3
      // leaves the rate unchanged.
      set { if (value > 0 && value <= 2) _MediaSeeking.Rate = value; }
    }

    /// <summary>
    /// Gets or sets the source video rectangle.
    /// </summary>
    /// <value>
    /// A System.Drawing.Rectangle that indicates the source rectangle for the video.
    /// </value>
    public Rectangle SourceBounds
    {
      get { return _BasicVideo.SourceBounds; }
      set { _BasicVideo.SourceBounds = value; }
    }

    /// <summary>
    /// Gets or sets the media player host control.
    /// </summary>
    /// <value>
    /// The media player host control.
    /// </value>
    public Control VideoControl
    {
      get { return _VideoControl; }
      set
      {
        // Handlers move from the old control to the new one only on a real change, so setting the
        // same control twice never subscribes twice.
        if (_VideoControl != value)
        {
          var oldValue = _VideoControl;
          _VideoControl = value;
          OnVideoControlChanged(oldValue, value);
        }
      }
    }

    /// <summary>
    /// Gets the video frame step wrapper.
    /// </summary>
    protected DsVideoFrameStep_ VideoFrameStep
    {
      get { return _VideoFrameStep; }
    }

    /// <summary>
    /// Gets the primary video rendering filter that is being used in the <see cref="Filters"/>.
    /// </summary>
    public DsFilter_ VideoRenderer
    {
      get
      {
        foreach (var filter in Filters)
        {
          var supported = filter.IsSupported(typeof(IVideoWindow_));
          if (supported)
            return filter;
        }

        return null;
      }
    }

    /// <summary>
    /// Gets the original video width and height.
    /// </summary>
    /// <value>
    /// A <see cref="Size"/> that specifies the original video width and height.
    /// </value>
    public Size VideoSize
    {
      get { return _BasicVideo.VideoSize; }
    }

    /// <summary>
    /// Gets the video window wrapper.
    /// </summary>
    protected DsVideoWindow_ VideoWindow
    {
      get { return _VideoWindow; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the video player is visible.
    /// </summary>
    public bool Visible
    {
      // Reports visible when either the local flag or the host control is visible, so hiding only
      // one of them still reads as visible.
      get { return _Visible || (_VideoControl != null && _VideoControl.Visible); }
      set
      {
        if (_Visible != value)
        {
          _Visible = value;
          OnVisibleChanged(value);
        }
      }
    }

    /// <summary>
    /// Gets or sets the current playback volume.
    /// </summary>
    public int Volume
    {
      get { return BasicAudio.Volume; }
      set { BasicAudio.Volume = value; }
    }

    /// <summary>
    /// Gets the <see cref="T:DsFilter_"/> at the specified index.
    /// </summary>
    /// <remarks>
    /// If an invalid index is passed to the method, null is returned. No exception is thrown.
    /// </remarks>
    /// <value>
    /// <see cref="DsFilter_"/>
    /// </value>
    public DsFilter_ this[int index]
    {
      get
      {
        // Any lookup failure, including an out of range index or a missing graph, yields null
        // instead of an exception.
        try
        {
          return Filters[index];
        }
        catch
        {
          return null;
        }
      }
    }

    /// <summary>
    /// Gets the <see cref="T:DsFilter_"/> with the specified name.
    /// </summary>
    /// <value>
    /// <see cref="DsFilter_"/>
    /// </value>
    public DsFilter_ this[string name]
    {
      get { return Filters.FirstOrDefault(x => x.Name == name); }
    }

    /// <summary>
    /// Releases all resources used by this <see cref="DsFilterGraphBase_"/> instance.
    /// </summary>
    public virtual void Dispose()
    {
      Dispose(disposing: true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Closes the graph.
    /// </summary>
    /// <returns></returns>
    protected virtual HRESULT CloseGraph()
    {
      // With no graph there is nothing to close and the result is S_OK.
      var hResult = HRESULT.S_OK;

      if (_GraphBuilder != null)
      {
        try
        {
          // Unsubscribed first so media events cannot call Stop while the wrappers are being
          // released.
          _MediaEventEx.MediaEventReceived -= OnMediaEventReceived;

          _VideoFrameStep.Release();
          _MediaEventEx.Release();
          _VideoWindow.Release();
          _MediaSeeking.Release();
          _BasicVideo.Release();
          _BasicAudio.Release();
          _MediaControl.Release();

          // Filters are disposed before the graph builder is released.
          ReleaseFilters();

          // The exchange clears the field before release, so a second close finds null and does
          // not release the graph again.
          var graphBuilder = Interlocked.Exchange(ref _GraphBuilder, null);
          if (graphBuilder != null)
            Marshal.ReleaseComObject(graphBuilder);

          GC.Collect();
        }
        catch
        {
          // Any failure during release is reported as E_FAIL and not rethrown.
          hResult = HRESULT.E_FAIL;
        }
      }

      return hResult;
    }

    private void EnsureFilters()
    {
      if (_Filters == null && _GraphBuilder != null)
      {
        var filters = new List<DsFilter_>();

        IEnumFilters_ graphBuilderFilters;

        if (((HRESULT)_GraphBuilder.EnumFilters(out graphBuilderFilters)).Succeeded)
        {
          try
          {
            var buffer = new IBaseFilter_[1];

            // Filters are pulled one at a time until Next stops returning S_OK; S_FALSE or an
            // error both end the loop.
            while (graphBuilderFilters.Next(1, buffer, IntPtr.Zero) == (int)HRESULT.S_OK)
              filters.Add(new DsFilter_(buffer[0]));
          }
          finally
          {
            Marshal.ReleaseComObject(graphBuilderFilters);
          }
        }

        // The list is cached even if enumeration failed, in which case it stays empty until the
        // graph is closed.
        _Filters = filters;
      }
    }

    /// <summary>
    /// Initializes the filter graph.
    /// </summary>
    /// <param name="graphBuilder">The graph builder.</param>
    /// <returns></returns>
    protected virtual HRESULT InitGraph(IGraphBuilder_ graphBuilder)
    {
      // Default does nothing and succeeds; derived classes add and connect their filters here.
      return HRESULT.NOERROR;
    }

    private void OnMediaEventReceived(object sender, EventCodeEventArgs_ e)
    {
      OnMediaEventReceived(e.EventCode);
    }

    /// <summary>
    /// Called when [media event received].
    /// </summary>
    /// <param name="eventCode">The event code.</param>
    protected virtual void OnMediaEventReceived(EventCode eventCode)
    {
      // End of stream, a lost device or an aborted graph all stop playback; a user abort is
      // ignored.
      switch (eventCode)
      {
        case EventCode.COMPLETE:
        case EventCode.DEVICE_LOST:
        case EventCode.ERRORABORT:
          Stop();
          break;
        case EventCode.USERABORT:
          break;
      }
    }

    /// <summary>
    /// Called when [playback paused].
    /// </summary>
    protected virtual void OnPlaybackPaused()
    {
      // Copying the delegate first keeps a concurrent unsubscribe from nulling it between the
      // check and the call.
      var eventHandler = PlaybackPausedEvent;
      if (eventHandler != null)
        eventHandler(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Called when [playback prepared].
    /// </summary>
    protected virtual void OnPlaybackPrepared()
    {
      var eventHandler = PlaybackPreparedEvent;
      if (eventHandler != null)
        eventHandler(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Called when [playback ready].
    /// </summary>
    protected virtual void OnPlaybackReady()
    {
      var eventHandler = PlaybackReadyEvent;
      if (eventHandler != null)
        eventHandler(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Called when [playback started].
    /// </summary>
    protected virtual void OnPlaybackStarted()
    {
      var eventHandler = PlaybackStartedEvent;
      if (eventHandler != null)
        eventHandler(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Called when [playback stopped].
    /// </summary>
    protected virtual void OnPlaybackStopped()
    {
      var eventHandler = PlaybackStoppedEvent;
      if (eventHandler != null)
        eventHandler(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Called when [position changed].
    /// </summary>
    protected virtual void OnPositionChanged()
    {
      var eventHandler = PositionChangedEvent;
      if (eventHandler != null)
        eventHandler(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Called when [media player host control changed].
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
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

    private void OnVideoControlResize(object sender, System.EventArgs e)
    {
      UpdateVideoWindowPosition();
    }

    private void OnVideoControlVisibleChanged(object sender, System.EventArgs e)
    {
      // The host control's visibility drives the video window through the Visible setter.
      Visible = ((Control)sender).Visible;
    }

    private void OnVisibleChanged(bool value)
    {
      // AutoShow and Visible are set together so the window does not reappear on its own once
      // hidden.
      _VideoWindow.AutoShow = value;
      _VideoWindow.Visible = value;
    }

    /// <summary>
    /// Opens the graph.
    /// </summary>
    /// <returns></returns>
    protected virtual HRESULT OpenGraph()
    {
      var hResult = HRESULT.S_OK;
      // A second caller entering while an open is in progress gets InvalidOperationException
      // instead of building a second graph.
      if (Interlocked.CompareExchange(ref _Opening, 1, 0) != 0)
        throw new InvalidOperationException();

      // Any previous graph is closed first so its wrappers and filters are released before they
      // are replaced.
      if (_GraphBuilder != null)
        CloseGraph();

      try
      {
        _GraphBuilder = (IGraphBuilder_)new FilterGraph();

        hResult = InitGraph(_GraphBuilder);
        if (hResult.Succeeded)
          PreparePlayback(_GraphBuilder);
      }
      catch (COMException e)
      {
        hResult = (HRESULT)e.ErrorCode;
      }
      catch
      {
        hResult = HRESULT.E_UNEXPECTED;
      }
      finally
      {
        // A failed init leaves no half built graph behind.
        if (!hResult.Succeeded && _GraphBuilder != null)
          CloseGraph();

        // The opening flag is always cleared, even after an exception, so a later open can
        // proceed.
        Interlocked.Exchange(ref _Opening, 0);
      }

      return hResult;
    }

    /// <summary>
    /// Pauses this instance.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT Pause()
    {
      var hResult = default(HRESULT);

      // Pause toggles: calling it while already paused resumes playback through Start.
      if (!IsPaused)
      {
        hResult = _MediaControl.Pause();
        if (hResult.Succeeded)
          OnPlaybackPaused();
      }
      else
        hResult = Start();

      return hResult;
    }

    /// <summary>
    /// Prepares the playback.
    /// </summary>
    /// <returns></returns>
    protected virtual HRESULT PreparePlayback(IGraphBuilder_ graphBuilder)
    {
      // Every wrapper casts the same graph builder to its own interface, so all of them must be
      // allocated before the window is set up or the volume is changed.
      _MediaControl.Allocate(graphBuilder);
      _BasicAudio.Allocate(graphBuilder);
      _BasicVideo.Allocate(graphBuilder);
      _MediaSeeking.Allocate(graphBuilder);
      _VideoWindow.Allocate(graphBuilder);
      _MediaEventEx.Allocate(graphBuilder);
      _VideoFrameStep.Allocate(graphBuilder);

      _MediaEventEx.MediaEventReceived += OnMediaEventReceived;

      SettingUpVideoWindow();
      // Playback always begins muted; callers must clear Mute to hear audio.
      Mute = true;
      _MediaSeeking.Rate = 1;

      // PlaybackReady is raised before the filter list is built and PlaybackPrepared after, so
      // only PlaybackPrepared handlers can rely on Filters.
      OnPlaybackReady();
      EnsureFilters();
      OnPlaybackPrepared();

      return HRESULT.S_OK;
    }

    private void ReleaseFilters()
    {
      // The field is cleared atomically so the filters are disposed once, even when two closes
      // race.
      var filters = Interlocked.Exchange(ref _Filters, null);
      if (filters != null)
        foreach (var filter in filters)
          filter.Dispose();
    }

    /// <summary>
    /// Settings the up video window.
    /// </summary>
    protected virtual void SettingUpVideoWindow()
    {
      if (_VideoWindow != null)
      {
        UpdateVideoWindowPosition();

        if (_VideoControl != null)
        {
          // Video is drawn as a clipped child of the host control, which also receives the video
          // window's messages.
          _VideoWindow.Owner = _VideoControl.Handle;
          _VideoWindow.MessageDrain = _VideoControl.Handle;
          _VideoWindow.WindowStyle = WS.CLIPSIBLINGS | WS.CHILD;
        }

        Visible = true;
      }
    }

    /// <summary>
    /// Starts this instance.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT Start()
    {
      // The first start opens the graph lazily; the open result is not checked and a failed open
      // surfaces through Run.
      if (!_MediaControl.IsAllocated)
        OpenGraph();

      var hResult = _MediaControl.Run();
      if (hResult.Succeeded)
        OnPlaybackStarted();

      return hResult;
    }

    /// <summary>
    /// Steps back one frame.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT StepBackward()
    {
      var hResult = HRESULT.E_POINTER;
      if (_VideoFrameStep != null)
      {
        if (!IsPaused)
          Pause();

        long currentValue;
        // The position moves back 1/20 second, not one real frame: 10,000,000 ticks / 20 = 500,000
        // units of 100 ns, that is 50 ms.
        if ((hResult = _MediaSeeking.GetCurrentPosition(out currentValue)).Succeeded)
        {
          var stopFlags = (long)0;
          var span = new TimeSpan(0, 0, 1);

          currentValue -= span.Ticks / 20L;
          // Clamped so stepping back near the start never seeks before zero.
          if (currentValue < 0)
            currentValue = 0;

          hResult = _MediaSeeking.SetPositions(ref currentValue, AMSeekingSeekingFlags.AbsolutePositioning, ref stopFlags, AMSeekingSeekingFlags.NoPositioning);
        }
      }

      return hResult;
    }

    /// <summary>
    /// Steps forward one frame.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT StepForward()
    {
      var hResult = HRESULT.E_POINTER;
      if (_VideoFrameStep != null)
      {
        if (!IsPaused) { Pause(); }

        // Frame stepping is tried first; if it fails the position moves ahead by the same 50 ms
        // used for stepping back.
        hResult = _VideoFrameStep.Step(1, null);

        if (!hResult.Succeeded)
        {
          long currentValue;
          _MediaSeeking.GetCurrentPosition(out currentValue);
          var stopFlags = (long)0;
          var span = new TimeSpan(0, 0, 1);

          currentValue += span.Ticks / 20L;
          hResult = _MediaSeeking.SetPositions(ref currentValue, AMSeekingSeekingFlags.AbsolutePositioning, ref stopFlags, AMSeekingSeekingFlags.NoPositioning);
        }
      }

      return hResult;
    }

    /// <summary>
    /// Stops this instance.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT Stop()
    {
      var hResult = _MediaControl.Stop();
      if (hResult.Succeeded)
        OnPlaybackStopped();

      return hResult;
    }

    /// <summary>
    /// Updates the window position.
    /// </summary>
    protected virtual void UpdateVideoWindowPosition()
    {
      if (_VideoControl != null)
        _VideoWindow.WindowPosition = _VideoControl.ClientRectangle;
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="DsFilterGraphBase_"/> class.
    /// </summary>
    ~DsFilterGraphBase_()
    {
      Dispose();
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Only the graph is released here; it is the one resource this class owns.
      if (_GraphBuilder != null)
        CloseGraph();
    }
  }
}
