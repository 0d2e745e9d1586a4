/*
 * Lets a caller attach a delegate that runs on KeyDown of any extensible control, and check
 * whether one is attached. The static class builds the behavior and adds it to the control's
 * Extensions. The behavior moves its KeyDown subscription from the old owner to the new one as it
 * is attached or detached. Keys already marked handled are not passed on.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class InvokeOnKeyDownBehavior
  {
    #region Static Public Methods Members
    /// <param name="action">The <see cref="Action{T}"/> to be invoked when the KeyDown event occurs.</param>
    public static void AddInvokeOnKeyDownBehavior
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
      // Both arguments are checked before anything is added, so a failed call leaves the
      // collection unchanged.
      if (source == null) throw new ArgumentNullException("source");
      if (action == null) throw new ArgumentNullException("action");

      // Every call adds another instance, and each attached instance runs its own action.
      source.Extensions.Add(new InvokeOnKeyDownBehavior<TComponent>(action));
    }

    /// <summary>
    /// Reports whether any KeyDown behavior for this component type is attached, whatever its
    /// action.
    /// </summary>
    public static bool ContainsInvokeOnKeyDownBehavior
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

      return source.Extensions.Contains<TComponent, InvokeOnKeyDownBehavior<TComponent>>();
    }
    #endregion
  }

  /// <summary>
  /// Behavior that forwards unhandled KeyDown events of its owner to a single delegate fixed at
  /// construction.
  /// </summary>
  internal class InvokeOnKeyDownBehavior<TComponent> : Behavior<TComponent> where TComponent : Control, IExtensibleObject<TComponent>
  {
    #region Constructors
    /// <summary>
    /// Rejects a null delegate here, so OnKeyDown can call it without a check.
    /// </summary>
    public InvokeOnKeyDownBehavior(Action<KeyEventArgs> invokeDelegate)
    {
      if (invokeDelegate == null) throw new ArgumentNullException("invokeDelegate");
      _InvokeDelegate = invokeDelegate;
    }
    #endregion
    #region Public Override Members
    /// <summary>
    /// Unsubscribing from the old owner keeps a detached control from still calling the delegate.
    /// </summary>
    protected override void OnAssociatedObjectChanged(TComponent oldValue, TComponent newValue)
    {
      if (oldValue != null) oldValue.KeyDown -= OnKeyDown;
      if (newValue != null) newValue.KeyDown += OnKeyDown;
      base.OnAssociatedObjectChanged(oldValue, newValue);
    }
    #endregion
    #region Private Fields Members
    /// <summary>
    /// Delegate to be invoked when the event fires.
    /// </summary>
    private Action<KeyEventArgs> _InvokeDelegate;
    #endregion
    #region Private Methods Members
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      // The delegate gets the original event arguments.
      if (!e.Handled) _InvokeDelegate(e);
    }
    #endregion
  }
}
