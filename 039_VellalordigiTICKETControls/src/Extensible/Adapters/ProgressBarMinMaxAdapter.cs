/*
 * Exposes an ExtensibleProgressBar's Minimum and Maximum through the IMinMaxAdapter contract. The
 * static extension methods attach, detect or detach the adapter through ExtensionHelper. The
 * generic adapter forwards each get and set straight to the control's matching property.
 */
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Synchronization;


namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{

  public static class ProgressBarMinMaxAdapter
  {
    public static IMinMaxAdapter AddMinMaxAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
    { return ExtensionHelper<ExtensibleProgressBar>.Add<ProgressBarMinMaxAdapter<ExtensibleProgressBar>>(source); }

    public static bool ContainsMinMaxAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
    { return ExtensionHelper<ExtensibleProgressBar>.Contains<ProgressBarMinMaxAdapter<ExtensibleProgressBar>>(source); }

    public static bool RemoveMinMaxAdapter(this IExtensibleObject<ExtensibleProgressBar> source)
    { return ExtensionHelper<ExtensibleProgressBar>.Remove<ProgressBarMinMaxAdapter<ExtensibleProgressBar>>(source); }
  }

  /// <summary>
  /// The constraint requires the component to be both the progress bar and its own extensible
  /// object, which is the same shape the static methods above use for the type argument.
  /// </summary>
  internal class ProgressBarMinMaxAdapter<TComponent> : MinMaxAdapterBase<TComponent>
    where TComponent : ExtensibleProgressBar, IExtensibleObject<TComponent>
  {

    protected override int MaximumGet(TComponent component)
    {
      return component.Maximum;
    }

    protected override void MaximumSet(TComponent component, ref int value)
    {
      // The value arrives by ref, but this override passes it to the control unchanged and does
      // not write back to it.
      component.Maximum = value;
    }

    protected override int MinimumGet(TComponent component)
    {
      return component.Minimum;
    }

    protected override void MinimumSet(TComponent component, ref int value)
    {
      component.Minimum = value;
    }

  }

}
