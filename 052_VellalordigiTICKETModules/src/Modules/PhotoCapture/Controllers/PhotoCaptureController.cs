/*
 * Shows a photo capture view that previews a camera feed, captures one photo into a stream and
 * then closes. TryCapture invokes the controller with the output stream. When the view loads,
 * StartPreview lazily allocates the device and starts the preview, and the IsPreviewing setter
 * then enables the Capture and Cancel commands. Capture writes the photo to the stream held as the
 * view's first argument. The device's PhotoCaptureCompleted event marks the selected page changed
 * and closes the controller, after a short delay if a view is showing. Failures go to OnError, and
 * Dispose detaches and unallocates the device.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Controls.Hardware.Imaging;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.PhotoCapture.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.Modules.PhotoCapture.Controllers
{
  public class PhotoCaptureController :
    FormControllerBase<PhotoCaptureView>
    , IPhotoCaptureController
  {
    #region Constant

    private const string VIEW_CAPTION = "Photo Capture";

    #endregion // Constant


    #region Variable

    private SynchronizedCommandDictionary<CommandType>? _Commands;

    private SafeTimer? _DelayCloseTimer;

    private bool _IsCapturing;

    private bool _IsPreviewing;

    private IPhotoCapture? _PhotoCaptureDevice;

    #endregion // Variable


    #region Construction

    public PhotoCaptureController(
      [NotNull] IModule module)
      : base(module)
    {
      // Both resolutions are read from configuration once, here; the device receives
      // CaptureResolution only when it is first allocated.
      CaptureResolution = DefaultResolution;
      PreviewResolution = DefaultResolution;

      // Each entry is a factory, so a command's initial enabled state is whatever IsPreviewing is
      // when the factory runs; later changes are pushed by OnIsPreviewingChanged.
      _Commands = new SynchronizedCommandDictionary<CommandType>
        {
          {
            CommandType.Capture,
            () => new EnableableCommand(Capture, IsPreviewing)
          },
          {
            CommandType.Cancel,
            () => new EnableableCommand(Close, IsPreviewing)
          },
        };
    }

    #endregion // Construction


    #region Properties

    private static Size DefaultResolution
    {
      get
      {
        var size = Configuration.Current.Laptop.Hardware.PhotoCapture.Resolution;

        return new Size(size.Width, size.Height);
      }
    }

    protected Size CaptureResolution { get; private set; }

    private SafeTimer DelayCloseTimer
    {
      get
      {
        EnsureDelayCloseTimer();

        return _DelayCloseTimer!;
      }
    }

    private bool IsPreviewing
    {
      get { return _IsPreviewing; }
      set
      {
        // Notifying only on a real change keeps the command updates limited to transitions between
        // previewing and not previewing.
        if (_IsPreviewing != value)
        {
          _IsPreviewing = value;

          OnIsPreviewingChanged(value);
        }
      }
    }

    protected IModule Module
    {
      get { return (IModule)Owner!; }
    }

    protected IPhotoCapture PhotoCaptureDevice
    {
      get
      {
        EnsurePhotoCaptureDevice();

        return _PhotoCaptureDevice!;
      }
    }

    protected Size PreviewResolution { get; private set; }

    #endregion // Properties


    #region Event

    public static event EventHandler IsSupportedChanged
    {
      // Subscribing goes through the static IsSupportedListener property, which creates the shared
      // listener on first use.
      add { IsSupportedListener.IsSupportedChanged += value; }
      remove { IsSupportedListener.IsSupportedChanged -= value; }
    }

    #endregion // Event


    #region Methods

    /**
    <summary>Attempts to capture the photo</summary>
    */
    public bool TryCapture(Stream outputStream)
    {
      // If the module already has a view, that control owns the new context; otherwise the context
      // is empty.
      var context = Module.TryGetExistingView(out Control? view)
                      ? ViewContext.FromOwner(view)
                      : ViewContext.Empty;

      var succeeded = this.TryInvoke<Stream, object>(
        context, outputStream, out var exception, out object? result);

      // A failure that carries no exception is only reported through the false return value.
      if (succeeded == false && exception is not null)
      {
        ExceptionHandler.Handle(exception);
      }

      return succeeded;
    }

    private void Capture()
    {
      if (TryGetExistingView(out PhotoCaptureView? view))
      {
        DebugX.WriteLine("{0}.{1}", GetType().FriendlyName(), "OnCapture");

        // Leaving preview first disables both commands, so a second Capture or a Cancel cannot
        // start while this capture runs.
        IsPreviewing = false;

        // The flag is set before calling the device so the completion handler accepts the result;
        // a synchronous throw resets it.
        _IsCapturing = true;

        try
        {
          PhotoCaptureDevice.Capture((Stream)view.Args![0]);
        }
        catch (Exception error)
        {
          _IsCapturing = false;

          OnError(error);
        }
      }
    }

    /**
    <summary>
    Destroys the view.
    </summary>
    <param name="value">View to destroy.</param>
    <seealso cref="FormControllerBase{TView}.CreateView" />
    */
    protected override void DestroyView(PhotoCaptureView value)
    {
      // The command and Load handler set in TryCreateView are detached before the base destroys
      // the view.
      value.CaptureCommand = null;

      value.Load -= OnViewLoad;

      base.DestroyView(value);
    }

    private void EnsureDelayCloseTimer()
    {
      EnsureNotDisposed();

      // EnsureNotDisposed is checked on every access, but EnsureNotDisposing only when a new timer
      // would be created.
      if (_DelayCloseTimer is null)
      {
        EnsureNotDisposing();

        _DelayCloseTimer = new SafeTimer(OnDelayClose, true);
      }
    }

    private void EnsurePhotoCaptureDevice()
    {
      EnsureNotDisposed();

      if (_PhotoCaptureDevice is null)
      {
        EnsureNotDisposing();

        // Disposal reverses these steps by unsubscribing from PhotoCaptureCompleted and then
        // calling Unallocate.
        var photoCapture = HardwareStores.PhotoCapture.Allocate();

        photoCapture.CaptureResolution = CaptureResolution;

        photoCapture.PhotoCaptureCompleted += OnPhotoCaptureCompleted;

        _PhotoCaptureDevice = photoCapture;
      }
    }

    /**
     <summary>
     Performs processing before the view is closed while already ensured not disposed.
     </summary> 
     <param name="result">Return object for the current view state.</param>
     <param name="dialogResult">Dialog result for the current view state.</param>
     <seealso cref="FormControllerBase{TView}.Close" />
     <seealso cref="FormControllerBase{TView}.CheckClose" />
     */
    protected override void OnClosing(object? result, DialogResult dialogResult)
    {
      if (IsPreviewing)
      {
        IsPreviewing = false;

        // The device field can still be null here, so it is stopped only if it was allocated.
        if (_PhotoCaptureDevice is not null)
        {
          _PhotoCaptureDevice.Stop();
        }
      }

      if (_IsCapturing)
      {
        // Once cleared, a later successful completion is treated as an error by
        // OnPhotoCaptureCompleted.
        _IsCapturing = false;
      }

      base.OnClosing(result, dialogResult);
    }

    private void OnDelayClose(object state)
    {
      // The timer's state object becomes the close result, with an OK dialog result.
      this.Close(state, DialogResult.OK);
    }

    protected virtual void OnError(Exception error)
    {
      ExceptionHandler.Handle(error);

      // After reporting the error, CheckClose decides whether the controller closes.
      CheckClose();
    }

    private void OnIsPreviewingChanged(bool value)
    {
      if (_Commands is not null)
      {
        _Commands.GetActual<EnableableCommand>(CommandType.Capture).IsEnabled = value;

        _Commands.GetActual<EnableableCommand>(CommandType.Cancel).IsEnabled = value;
      }
    }

    private void OnPhotoCaptureCompleted(object sender, ExceptionEventArgs e)
    {
      Exception? error = e.Error;

      try
      {
        // A success that arrives when no capture is in progress is thrown so that the catch block
        // routes it to OnError.
        if (error is null && _IsCapturing == false)
        {
          throw new InvalidOperationException(
            "Photo capture device is not capturing");
        }

        // The flag is cleared for both device success and device error.
        _IsCapturing = false;

        if (error is null)
        {
          Module.SelectedPage!.IsChanged = true;

          if (TryGetExistingView(out PhotoCaptureView? view))
          {
            // With a view showing, closing waits 1.25 seconds so the captured photo stays visible;
            // with no view, the controller closes at once with true as the result.
            DelayCloseTimer.StartSingle(_PhotoCapturedDelay);
          }
          else
          {
            Close(true, DialogResult.OK);
          }
        }
      }
      catch (Exception exception)
      {
        // The device's own error is kept in preference to one raised inside this handler.
        error ??= exception;
      }

      if (error is not null)
      {
        OnError(error);
      }
    }

    private void OnViewLoad(object sender, EventArgs e)
    {
      StartPreview();
    }

    private void StartPreview()
    {
      // StartPreview runs from the view's Load event, so these checks reject a repeated load or a
      // call made without a view.
      if (IsPreviewing)
      {
        throw new InvalidOperationException("Device already previewing");
      }

      if (TryGetExistingView(out PhotoCaptureView? view) == false)
      {
        throw new InvalidOperationException("View has not been created");
      }

      try
      {
        var photoCapture = PhotoCaptureDevice;

        photoCapture.Font = view.Font;
        photoCapture.StatusText = "Photo Captured";

        // IsPreviewing is set only after Start returns, so the commands stay disabled if the
        // preview fails to start.
        photoCapture.Start(view.Viewer);

        IsPreviewing = true;
      }
      catch (Exception error)
      {
        IsPreviewing = false;

        OnError(error);
      }
    }

    protected override bool TryCreateHeader(ViewContext context, out Control? result)
    {
      // This view has no header, status strip items or toolbar items.
      result = null;

      return false;
    }

    protected override bool TryCreateStatusStripItems(
      ViewContext context, out IEnumerable<IVisualToolItem>? result)
    {
      result = null;

      return false;
    }

    protected override bool TryCreateToolBarItems(
      ViewContext context, out IEnumerable<IVisualToolItem>? result)
    {
      result = null;

      return false;
    }

    protected override bool TryCreateView(ViewContext context, out PhotoCaptureView result)
    {
      // Only the Capture command is attached to the view here; the Cancel command is not.
      result = new PhotoCaptureView(context)
      {
        Caption = VIEW_CAPTION,
        CaptureCommand = _Commands![CommandType.Capture]
      };

      // Loading the view starts the preview; DestroyView removes this handler.
      result.Load += OnViewLoad;

      return true;
    }

    #endregion // Methods


    #region IDisposable

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Each field is swapped out with Interlocked.Exchange, so a second Dispose finds null and
        // skips the cleanup.
        var commands = Interlocked.Exchange(ref _Commands, null);
        if (commands is not null)
        {
          commands.Clear();
        }

        // The using block only disposes the exchanged timer; a null value is skipped by using.
        using (Interlocked.Exchange(ref _DelayCloseTimer, null))
        {
        }

        var photoCaptureDevice = Interlocked.Exchange(ref _PhotoCaptureDevice, null);
        if (photoCaptureDevice is not null)
        {
          // The handler is removed before Unallocate, so no completion reaches a disposed
          // controller.
          photoCaptureDevice.PhotoCaptureCompleted -= OnPhotoCaptureCompleted;

          photoCaptureDevice.Unallocate();
        }
      }

      base.Dispose(disposing);
    }

    #endregion // IDisposable


    #region Static

    private static IsSupportedListener<IPhotoCapture> IsSupportedListener
    {
      get
      {
        // The listener is created lazily on first access to IsSupported or IsSupportedChanged,
        // without a lock.
        EnsureIsSupportedListener();

        return _IsSupportedListener!;
      }
    }

    public static bool IsSupported
    {
      get { return IsSupportedListener.IsSupported; }
    }

    private static void EnsureIsSupportedListener()
    {
      if (_IsSupportedListener is null)
      {
        _IsSupportedListener = new IsSupportedListener<IPhotoCapture>(
          HardwareStores.PhotoCapture);
      }
    }

    private static IsSupportedListener<IPhotoCapture>? _IsSupportedListener;

    /// <summary>
    /// Delay between a successful capture and the automatic close.
    /// </summary>
    private static readonly TimeSpan _PhotoCapturedDelay = TimeSpan.FromSeconds(1.25d);

    #endregion // Static


    #region Nested Types

    /// <summary>
    /// Keys for the two commands in the synchronized command dictionary.
    /// </summary>
    private enum CommandType
    {
      Capture = 0,
      Cancel = 1,
    }

    #endregion // Nested Types
  }
}
