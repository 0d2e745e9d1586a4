/*
 * Behavior that moves a KeyPress handler along with its component: it unsubscribes the handler
 * from the previous control and subscribes it to the new one. The handler is held only through a
 * WeakReference. When the handler cannot be obtained from that reference, neither control's
 * subscription is changed, but the base component change still runs.
 */
namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors.KeyPressBehaviors
{
  using System;
  using System.Windows.Forms;
  using Vellalor.digiTICKET.Utilities;
  using Vellalor.digiTICKET.Utilities.Annotations;

  internal class KeyPressBehavior<TComponent> : ProxyBehavior<TComponent>
    where TComponent : Control
  {
    private WeakReference _WeakEventHandler;

    public KeyPressBehavior([NotNull]KeyPressEventHandler eventHandler)
    {
      if (eventHandler == null)
        throw new ArgumentNullException("eventHandler");

      // The constructor rejects a null handler up front, so the weak reference always starts with
      // a live target.
      _WeakEventHandler = new WeakReference(eventHandler);

    }
    protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
    {
      KeyPressEventHandler eventHandler;

      if (_WeakEventHandler.TryGetTarget(out eventHandler))
      {

        if (oldValue != null)
          oldValue.KeyPress -= eventHandler;
        if (newValue != null)
          newValue.KeyPress += eventHandler;
      }

      base.OnComponentChanged(oldValue, newValue);
    }
  }
}
