/*
 * Exposes a control's child Controls collection as the item list of an ItemsAdapterBase, replacing
 * the list wrapper each time the adapter's component changes.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  using System;
  using System.Collections;
  using System.Windows.Forms;

  internal class ControlItemsAdapter<TComponent> : ItemsAdapterBase<TComponent>
    where TComponent : Control
  {
    private IList _Items;

    protected override IList GetItems(TComponent component)
    {
      if (component == null)
        throw new ArgumentNullException("component");

      return _Items;
    }
    protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
    {
      if (oldValue != null)
        _Items = null;
      if (newValue != null)
        _Items = new DelegateNonInsertingList<TComponent>(newValue, GetComponentItems);

      base.OnComponentChanged(oldValue, newValue);
    }

    private static IList GetComponentItems(TComponent component)
    {
      return component.Controls;
    }
  }
}
