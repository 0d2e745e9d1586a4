/*
 * Runs a caller's action when a form is first shown, registered as an extension through
 * ExtensibleProxyManager. The static class gives ExtensibleFormBase entry points to add, check for
 * and remove the behavior, and each one rejects a null source. The generic class supplies the
 * hooks that InvokeOnInitialShowBehaviorBase calls: a test for whether the form is shown, and the
 * attach and detach of its trigger handler on Resize.
 */
using System;
using System.Native;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class FormBaseInvokeOnInitialShowBehavior
  {
    /// <summary>
    /// There are two overloads: this one takes a parameterless action, and the next passes the form
    /// to the action. Both wrap the action in a new behavior and register it on source.
    /// </summary>
    public static void AddInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleFormBase> source, Action action)
    {
      if (source == null) throw new ArgumentNullException("source");

      ExtensibleProxyManager.Add(source, new FormBaseInvokeOnInitialShowBehavior<ExtensibleFormBase>(action));
    }

    public static void AddInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleFormBase> source, Action<ExtensibleFormBase> action)
    {
      if (source == null) throw new ArgumentNullException("source");

      ExtensibleProxyManager.Add(source, new FormBaseInvokeOnInitialShowBehavior<ExtensibleFormBase>(action));
    }

    public static bool ContainsInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleFormBase> source)
    {
      if (source == null) throw new ArgumentNullException("source");

      return ExtensibleProxyManager.Contains<FormBaseInvokeOnInitialShowBehavior<ExtensibleFormBase>>(source);
    }

    public static bool RemoveInvokeOnInitialShowBehavior([NotNull] this IExtensibleObject<ExtensibleFormBase> source)
    {
      if (source == null) throw new ArgumentNullException("source");

      // Reports what ExtensibleProxyManager.Remove returns for this behavior type.
      return ExtensibleProxyManager.Remove<FormBaseInvokeOnInitialShowBehavior<ExtensibleFormBase>>(source);
    }
  }

  /// <summary>
  /// Constrained to Form so that GetIsShown can read Handle and the hooks can use Resize.
  /// </summary>
  internal class FormBaseInvokeOnInitialShowBehavior<TComponent> : InvokeOnInitialShowBehaviorBase<TComponent>
    where TComponent : Form, Utilities.Synchronization.ISynchronizable, IExtensibleObject<TComponent>
  {
    public FormBaseInvokeOnInitialShowBehavior(Action parameterlessAction) : base(parameterlessAction) { }

    public FormBaseInvokeOnInitialShowBehavior(Action<TComponent> action) : base(action) { }

    protected override bool GetIsShown([NotNull] TComponent component)
    {
      if (component == null) throw new ArgumentNullException("component");

      // A form counts as shown only when its native window is visible. Reading
      // Handle can create the window.
      return Win32.IsWindowVisible(component.Handle);
    }

    /// <summary>
    /// Resize is the trigger the base listens on. This method and the remove hook below must name
    /// the same event, or the handler is never detached.
    /// </summary>
    protected override void InitialShowEventHandlerAdd(TComponent component, EventHandler eventHandler)
    {
      component.Resize += eventHandler;
    }

    protected override void InitialShowEventHandlerRemove(TComponent component, EventHandler eventHandler)
    {
      component.Resize -= eventHandler;
    }
  }
}
