/*
 * Runs a caller's delegate on KeyUp of any extensible control. The static class validates the
 * arguments and adds the behavior to the control's Extensions, and can report whether one is
 * present. The behavior subscribes to KeyUp on its new owner and drops the old owner's
 * subscription. Events already marked handled are skipped.
 */
using System;
using System.Windows.Forms;
using System.ServiceModel;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class InvokeOnKeyUpBehavior
  {
    #region Static Public Methods Members
    public static void AddInvokeOnKeyUpBehavior
    <
      TComponent
    >
    (
      this TComponent source,
      Action<KeyEventArgs> action
    )
    where
    TComponent : Control, IExtensibleObject<TComponent>
    {
      // Checks happen before the add, so bad arguments add nothing.
      if (source == null) throw new ArgumentNullException("source");
      if (action == null) throw new ArgumentNullException("action");

      // Repeated calls stack separate behaviors, each invoking its own action.
      source.Extensions.Add(new InvokeOnKeyUpBehavior<TComponent>(action));
    }

    /// <summary>
    /// True if any KeyUp behavior of this component type is attached, regardless of which action it
    /// holds.
    /// </summary>
    public static bool ContainsInvokeOnKeyUpBehavior
    <
      TComponent
    >
    (
      this TComponent source
    )
    where
    TComponent : Control, IExtensibleObject<TComponent>
    {
      if (source == null) throw new ArgumentNullException("source");

      return source.Extensions.Contains<TComponent, InvokeOnKeyUpBehavior<TComponent>>();
    }
    #endregion
  }

  /// <summary>
  /// Behavior that passes each unhandled KeyUp of its owner to one delegate. The delegate is
  /// readonly and set once.
  /// </summary>
  internal class InvokeOnKeyUpBehavior<TComponent> : Behavior<TComponent> where TComponent : Control, IExtensibleObject<TComponent>
  {
    #region Constructors
    public InvokeOnKeyUpBehavior(Action<KeyEventArgs> invokeDelegate)
    {
      // A null delegate is refused here, which is why OnKeyUp calls it without checking.
      if (invokeDelegate == null) throw new ArgumentNullException("invokeDelegate");
      _InvokeDelegate = invokeDelegate;
    }
    #endregion
    #region Public Override Members
    protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
    {
      // The old owner is unsubscribed first, so only the current owner's keys reach the delegate.
      if (oldValue != null) oldValue.KeyUp -= OnKeyUp;
      if (newValue != null) newValue.KeyUp += OnKeyUp;
      base.OnAssociatedObjectChanged(oldValue, newValue);
    }
    #endregion
    #region Private Fields Members
    private readonly Action<KeyEventArgs> _InvokeDelegate;
    #endregion
    #region Private Methods Members
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
      if (!e.Handled) _InvokeDelegate(e);
    }
    #endregion
  }
}
