/*
 * Controls fingerprint capture through the shared multi-capture base. It exposes a static support
 * flag and a change event, and both route to one IsSupportedListener built over
 * HardwareStores.FingerprintCapture.
 */
namespace Vellalor.digiTICKET.Modules.Modules.FingerprintCapture.Controllers
{
  using Controls.Hardware;
  using Controls.Hardware.Fingerprinting;
  using Controls.Mvc.Controllers;
  using Data.DataFramework;
  using Modules.Controllers;
  using Modules.FingerprintCapture.Views;
  using Modules.MultiCapture.Controllers;
  using System;

  public class FingerprintCaptureController : MultiCaptureControllerBase<Fingerprint, FingerprintCaptureView>, IFingerprintCaptureController
  {
    private static IsSupportedListener<IFingerprintCapture> _IsSupportedListener = null;

    public static event EventHandler IsSupportedChanged
    {
      add { IsSupportedListener.IsSupportedChanged += value; }
      remove { IsSupportedListener.IsSupportedChanged -= value; }
    }

    public static bool IsSupported
    {
      get { return IsSupportedListener.IsSupported; }
    }
    private static IsSupportedListener<IFingerprintCapture> IsSupportedListener
    {
      get
      {
        EnsureIsSupportedListener();
        return _IsSupportedListener;
      }
    }
    /// <summary>
    /// Creates the listener on the first read of IsSupported or the first event subscription, and
    /// later calls reuse it, so every subscriber attaches to the same instance.
    /// </summary>
    private static void EnsureIsSupportedListener()
    {
      if (_IsSupportedListener == null)
      {
        _IsSupportedListener = new IsSupportedListener<IFingerprintCapture>(HardwareStores.FingerprintCapture);
      }
    }

    public FingerprintCaptureController(IModule parent) : base(parent) { }
  }
}
