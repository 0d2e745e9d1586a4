/*
 * Extension methods that attach, detect and detach a ForeColorAdapter<TComponent> on an
 * extensible, synchronizable control. Each one hands the work to ExtensionHelper<TComponent>, with
 * the adapter type as the generic argument.
 */
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  public static class ForeColorAdapter
  {
    /// <summary>
    /// Returns whatever ExtensionHelper.Add yields, typed as IColorAdapter, so callers use the
    /// adapter through that interface.
    /// </summary>
    public static IColorAdapter AddForeColorAdapter<TComponent>(this IExtensibleObject<TComponent> source)
      where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent> =>
      ExtensionHelper<TComponent>.Add<ForeColorAdapter<TComponent>>(source);

    public static bool ContainsForeColorAdapter<TComponent>(this IExtensibleObject<TComponent> source)
      where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent> =>
      ExtensionHelper<TComponent>.Contains<ForeColorAdapter<TComponent>>(source);

    /// <summary>
    /// The boolean comes straight from ExtensionHelper.Remove.
    /// </summary>
    public static bool RemoveForeColorAdapter<TComponent>(this IExtensibleObject<TComponent> source)
      where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent> =>
      ExtensionHelper<TComponent>.Remove<ForeColorAdapter<TComponent>>(source);
  }
}
