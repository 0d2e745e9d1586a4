/*
 * Runs a caller-supplied action each time a control receives focus. The static extension methods
 * validate their arguments and add, look up or remove the behavior in the control's Extensions
 * collection. The behavior moves its GotFocus subscription whenever its associated object changes,
 * so only the current control triggers the action.
 */
using System;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class InvokeOnGotFocusBehavior
  {
    public static void AddInvokeOnGotFocusBehavior<TComponent>( this IExtensibleObject<TComponent> source, [NotNull] Action action )
      where TComponent : Control, IExtensibleObject<TComponent>
    {
      if( source == null )
        throw new ArgumentNullException( "source" );

      if( action == null )
        throw new ArgumentNullException( "action" );

      source.Extensions.Add( new InvokeOnGotFocusBehavior<TComponent>(action) );
    }

    public static Boolean ContainsInvokeOnGotFocusBehavior<TComponent>( this IExtensibleObject<TComponent> source )
      where TComponent : Control, IExtensibleObject<TComponent>
    {
      if( source == null )
        throw new ArgumentNullException( "source" );

      return source.Extensions.Contains<TComponent, InvokeOnGotFocusBehavior<TComponent>>();
    }

    public static Boolean RemoveInvokeOnGotFocusBehavior<TComponent>( this IExtensibleObject<TComponent> source )
      where TComponent : Control, IExtensibleObject<TComponent>
    {
      if( source == null )
        throw new ArgumentNullException( "source" );

      // Removes every instance of this behavior, not just one, and returns true when at least one
      // was removed.
      return source.Extensions.RemoveAll( x => (x as InvokeOnGotFocusBehavior<TComponent>) != null ) > 0;
    }
  }

  internal class InvokeOnGotFocusBehavior<TComponent> : Behavior<TComponent>
    where TComponent : Control, IExtensibleObject<TComponent>
  {
    private readonly Action _Action;

    public InvokeOnGotFocusBehavior( [NotNull] Action action )
    {
      if( action == null )
        throw new ArgumentNullException( "action" );

      _Action = action;
    }

    protected override void OnAssociatedObjectChanged( TComponent oldValue, TComponent newValue )
    {
      base.OnAssociatedObjectChanged( oldValue, newValue );

      // A new EventHandler that wraps the same instance method compares equal to the one added, so
      // this removes the earlier subscription. Without it, the old control would keep running the
      // action.
      if( oldValue != null )
        oldValue.GotFocus -= new EventHandler( OnGotFocus );
      if( newValue != null )
        newValue.GotFocus += new EventHandler( OnGotFocus );
    }

    private void OnGotFocus( object sender, EventArgs e )
    {
      _Action();
    }
  }
}
