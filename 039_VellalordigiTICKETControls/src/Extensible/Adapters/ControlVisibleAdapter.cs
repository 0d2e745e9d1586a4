/*
 * Extension methods that add, query and remove a VisibleAdapter on any Control that is both
 * synchronizable and extensible. Each one hands off to ExtensionHelper for that component type,
 * with the adapter type as the generic argument.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  public static class ControlVisibleAdapter
  {
    public static IVisibleAdapter AddVisibleAdapter<TComponent>( this IExtensibleObject<TComponent> source )
      where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
    {
      // The helper's result goes back to the caller as IVisibleAdapter, while Contains and Remove
      // below return a Boolean.
      return ExtensionHelper<TComponent>.Add<VisibleAdapter<TComponent>>( source );
    }

    public static Boolean ContainsVisibleAdapter<TComponent>( this IExtensibleObject<TComponent> source )
      where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
    {
      return ExtensionHelper<TComponent>.Contains<VisibleAdapter<TComponent>>( source );
    }

    public static Boolean RemoveVisibleAdapter<TComponent>( this IExtensibleObject<TComponent> source )
      where TComponent : Control, ISynchronizable, IExtensibleObject<TComponent>
    {
      return ExtensionHelper<TComponent>.Remove<VisibleAdapter<TComponent>>( source );
    }
  }
}
