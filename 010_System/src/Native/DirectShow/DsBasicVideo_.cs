namespace System.Native.DirectShow
{
  using System.Drawing;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Provides a strongly-typed wrapper for the <see cref="T:IBasicVideo_"/> interface.
  /// </summary>
  [ComVisible(false)]
  public class DsBasicVideo_ : DsWrapperBase_<IBasicVideo_>
  {
    /// <summary>
    /// Marker values that a successful query is assumed never to return; getters turn them into
    /// empty results.
    /// </summary>
    private readonly static Rectangle _InvalidRectangle = new Rectangle(-999, -999, 0, 0);
    private readonly static Size _InvalidSize = new Size(-1, -1);

    /// <summary>
    /// Gets the estimated time in seconds per frame for the current video.
    /// </summary>
    /// <value>
    /// The average time per frame.
    /// </value>
    public double AvgTimePerFrame
    {
      get
      {
        double result;
        HRESULT hResult;
        return TryGetAvgTimePerFrame(out result, out hResult) ? result : default(double);
      }
    }

    /// <summary>
    /// Gets the number of incorrectly received frames per second.
    /// </summary>
    /// <value>
    /// The bit error rate.
    /// </value>
    public int BitErrorRate
    {
      get
      {
        int result;
        HRESULT hResult;
        return TryGetBitErrorRate(out result, out hResult) ? result : default(int);
      }
    }

    /// <summary>
    /// Gets the approximate bit rate of the video stream.
    /// </summary>
    /// <value>
    /// The approximate bit rate of the video stream.
    /// </value>
    public int BitRate
    {
      get
      {
        int result;
        HRESULT hResult;
        return TryGetBitRate(out result, out hResult) ? result : default(int);
      }
    }

    /// <summary>
    /// Gets or sets the destination video rectangle.
    /// </summary>
    /// <value>
    /// A System.Drawing.Rectangle that indicates the destination rectangle for the video.
    /// </value>
    public Rectangle DestinationBounds
    {
      get
      {
        Rectangle result;
        HRESULT hResult;
        return TryGetDestinationPosition(out result, out hResult) ? result : Rectangle.Empty;
      }
      set { SetDestinationPosition(value); }
    }

    /// <summary>
    /// Gets or sets the source video rectangle.
    /// </summary>
    /// <value>
    /// A System.Drawing.Rectangle that indicates the source rectangle for the video.
    /// </value>
    public Rectangle SourceBounds
    {
      get
      {
        Rectangle result;
        HRESULT hResult;
        return TryGetSourcePosition(out result, out hResult) ? result : Rectangle.Empty;
      }
      set { SetSourcePosition(value); }
    }

    /// <summary>
    /// Gets the original video width and height.
    /// </summary>
    /// <value>
    /// A <see cref="Size"/> that specifies the original video width and height.
    /// </value>
    public Size VideoSize
    {
      get
      {
        Size result;
        HRESULT hResult;
        return TryGetVideoSize(out result, out hResult) ? result : Size.Empty;
      }
    }

    /// <summary>
    /// Sets the destination video rectangle.
    /// </summary>
    /// <param name="value">The rectangle in which the video is displayed.</param>
    /// <returns>The result of the call; E_UNEXPECTED if the wrapper is not allocated.</returns>
    public HRESULT SetDestinationPosition(Rectangle value)
    {
      return (Value != null) ? (HRESULT)Value.SetDestinationPosition(value.X, value.Y, value.Width, value.Height) : HRESULT.E_UNEXPECTED;
    }

    /// <summary>
    /// Sets the source video rectangle.
    /// </summary>
    /// <param name="value">The part of the video that is used as the source.</param>
    /// <returns>The result of the call; E_UNEXPECTED if the wrapper is not allocated.</returns>
    public HRESULT SetSourcePosition(Rectangle value)
    {
      return (Value != null) ? (HRESULT)Value.SetSourcePosition(value.X, value.Y, value.Width, value.Height) : HRESULT.E_UNEXPECTED;
    }

    private bool TryGetAvgTimePerFrame(out double result, out HRESULT hResult)
    {
      result = 0;
      hResult = HRESULT.E_INVALIDARG;

      return Value != null && (hResult = (HRESULT)Value.get_AvgTimePerFrame(out result)).Succeeded;
    }

    private bool TryGetBitErrorRate(out int result, out HRESULT hResult)
    {
      result = 0;
      hResult = HRESULT.E_INVALIDARG;

      return Value != null && (hResult = (HRESULT)Value.get_BitErrorRate(out result)).Succeeded;
    }

    private bool TryGetBitRate(out int result, out HRESULT hResult)
    {
      result = 0;
      hResult = HRESULT.E_INVALIDARG;

      return Value != null && (hResult = (HRESULT)Value.get_BitRate(out result)).Succeeded;
    }

    private bool TryGetDestinationPosition(out Rectangle result, out HRESULT hResult)
    {
      hResult = HRESULT.E_INVALIDARG;

      int left, top, width, height;

      result = Value != null && (hResult = (HRESULT)Value.GetDestinationPosition(out left, out top, out width, out height)).Succeeded
               ? new Rectangle(left, top, width, height)
               : _InvalidRectangle;

      // A real position equal to the marker (-999, -999, 0, 0) would also be reported as a
      // failure.
      return result != _InvalidRectangle;
    }

    private bool TryGetSourcePosition(out Rectangle result, out HRESULT hResult)
    {
      hResult = HRESULT.E_INVALIDARG;

      int left, top, width, height;

      result = Value != null && (hResult = (HRESULT)Value.GetSourcePosition(out left, out top, out width, out height)).Succeeded
               ? new Rectangle(left, top, width, height)
               : _InvalidRectangle;

      return result != _InvalidRectangle;
    }

    private bool TryGetVideoSize(out Size result, out HRESULT hResult)
    {
      hResult = HRESULT.E_INVALIDARG;

      int width, height;

      result = Value != null && (hResult = (HRESULT)Value.GetVideoSize(out width, out height)).Succeeded
               ? new Size(width, height)
               : _InvalidSize;

      return result != _InvalidSize;
    }
  }
}
