/*
 * Supplies the support page titled Devices with a fixed list of hardware stores. TryCreateView
 * builds the view and hands it the list, and DestroyView clears that list again before the base
 * class tears the view down.
 */
using System.Collections;
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls.Hardware;

namespace Vellalor.digiTICKET.Modules.Support.Controllers
{
  using Vellalor.digiTICKET.Controls.Mvc.Controllers;

  public class HardwareStoreSupportPageController : Vellalor.digiTICKET.Controls.Mvc.Support.Controllers.SupportPageControllerBase<Vellalor.digiTICKET.Modules.Support.Views.HardwareStoreSupportPageView>
  {
    /// <summary>
    /// Being an iterator, each enumeration yields the same eight stores in this order without
    /// keeping a stored collection.
    /// </summary>
    public System.Collections.IEnumerable HardwareStores
    {
      get
      {
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.AudioCapture;
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.AudioPlayback;
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.AudioConverter;
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.FingerprintCapture;
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.PhotoCapture;
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.LocationProvider;
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.Printer;
        yield return Vellalor.digiTICKET.Controls.Hardware.HardwareStores.Scanner;
      }
    }

    public override string Title
    {
      get { return "Devices"; }
    }

    protected override void DestroyView(Vellalor.digiTICKET.Modules.Support.Views.HardwareStoreSupportPageView value)
    {
      // Clearing the list first drops the view's reference to it before base.DestroyView runs.
      value.HardwareStores = null;
      base.DestroyView(value);
    }

    protected override bool TryCreateView(ViewContext context, out Vellalor.digiTICKET.Modules.Support.Views.HardwareStoreSupportPageView result)
    {
      result = new Vellalor.digiTICKET.Modules.Support.Views.HardwareStoreSupportPageView(context)
      {
        HardwareStores = HardwareStores
      };
      // Creation always succeeds here, since the view is constructed directly.
      return true;
    }
  }
}
