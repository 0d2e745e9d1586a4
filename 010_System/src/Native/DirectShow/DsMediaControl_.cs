namespace System.Native.DirectShow
{
  /// <summary>
  /// Provides a strongly-typed wrapper for the <see cref="T:IMediaControl_"/> interface.
  /// </summary>
  public class DsMediaControl_ : DsWrapperBase_<IMediaControl_>
  {
    /// <summary>
    /// Gets a value indicating whether the filter is currently paused.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the filter is currently paused; otherwise, <c>false</c>.
    /// </value>
    public bool IsPaused
    {
      get { return State == FilterState.Paused; }
    }

    /// <summary>
    /// Gets a value indicating whether the filter is currently running.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the filter is currently running; otherwise, <c>false</c>.
    /// </value>
    public bool IsRunning
    {
      get { return State == FilterState.Running; }
    }

    /// <summary>
    /// Gets a value indicating whether the filter is currently stopped.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if the filter is currently stopped; otherwise, <c>false</c>.
    /// </value>
    public bool IsStopped
    {
      get { return State == FilterState.Stopped; }
    }

    /// <summary>
    /// Gets the state of the filter.
    /// </summary>
    public FilterState State
    {
      get
      {
        var filterState = FilterState.Stopped;
        var hresult = (int)HRESULT.E_INVALIDARG;
        if (Value != null)
        {
          bool retry;
          do
          {
            // Waits up to 200 ms per call and repeats while the graph is in transition, so this
            // getter can block indefinitely.
            hresult = Value.GetState(200, out filterState);
            retry = hresult == (int)HRESULT.VFW_S_STATE_INTERMEDIATE;
          }
          while (retry);
        }

        // Any failure, including a missing interface, is reported as FilterState.Null, which no
        // Is* property matches.
        return ((HRESULT)hresult).Succeeded ? (FilterState)filterState : FilterState.Null;
      }
    }

    /// <summary>
    /// Pauses this instance.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT Pause()
    {
      return Value != null ? (HRESULT)Value.Pause() : HRESULT.E_UNEXPECTED;
    }

    /// <summary>
    /// Builds the filter graph and renders the named file.
    /// </summary>
    /// <param name="strFilename">The full path file name that points to the media that is to be played.</param>
    /// <returns>The result of the call; E_UNEXPECTED if the wrapper is not allocated.</returns>
    public HRESULT RenderFile(string strFilename)
    {
      return (Value != null) ? (HRESULT)Value.RenderFile(strFilename) : HRESULT.E_UNEXPECTED;
    }

    /// <summary>
    /// Runs this instance.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT Run()
    {
      return Value != null ? (HRESULT)Value.Run() : HRESULT.E_UNEXPECTED;
    }

    /// <summary>
    /// Stops this instance.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT Stop()
    {
      return Value != null ? (HRESULT)Value.Stop() : HRESULT.E_UNEXPECTED;
    }

    /// <summary>
    /// Stops when ready.
    /// </summary>
    /// <returns></returns>
    public virtual HRESULT StopWhenReady()
    {
      return Value != null ? (HRESULT)Value.StopWhenReady() : HRESULT.E_UNEXPECTED;
    }
  }
}
