using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
  /// <summary>
  /// A base class for commanding adapters.
  /// </summary>
  /// <typeparam name="TComponent">The commanding <see cref="Component"/> type.</typeparam>
  internal abstract class CommandingAdapterBase<TComponent> : SynchronizedBehavior<TComponent>, ICommandingAdapter, IDisposable
    where TComponent : class, IComponent
  {
    /// <summary>
    /// The <see cref="AllowEnabled"/> private storage.
    /// </summary>
    private bool _AllowEnabled = true;

    /// <summary>
    /// The _click state. The value 0 indicates a clear state, the value 1 indicates the click is in progress and no other clicks are allowed.
    /// </summary>
    private Int32 _ClickState;

    /// <summary>
    /// The command.
    /// </summary>
    private ICommand _Command;

    /// <summary>
    /// The command parameter.
    /// </summary>
    private Object _CommandParameter;

    /// <summary>
    /// Finalizes an instance of the <see cref="CommandingAdapterBase{TComponent}"/> class.
    /// </summary>
    ~CommandingAdapterBase()
    {
      // Passing false skips the managed cleanup, so the finalizer does nothing beyond that call.
      Dispose(false);
    }

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether the component may be enabled.
    /// </summary>
    protected bool AllowEnabled
    {
      get
      {
        return _AllowEnabled;
      }
      set
      {
        // OnAllowEnabledChanged runs only on a real change, so assigning the same value again
        // never touches the component.
        if (_AllowEnabled != value)
        {
          _AllowEnabled = value;
          OnAllowEnabledChanged(value);
        }
      }
    }

    /// <summary>
    /// Gets the component of the associated proxy.
    /// </summary>
    protected TComponent InnerComponent
    {
      get
      {
        var associatedObject = AssociatedObject;
        // Returns null while no proxy is associated.
        return Equals(associatedObject, null)
          ? default(TComponent)
          : (TComponent)associatedObject.Component;
      }
    }

    /// <summary>
    /// Gets or sets the command.
    /// </summary>
    public ICommand Command
    {
      get
      {
        return _Command;
      }
      set
      {
        // Compared by reference. Assigning the same command again neither resubscribes nor
        // re-evaluates CanExecute.
        if (_Command != value)
        {
          var oldValue = _Command;
          _Command = value;
          OnCommandChanged(oldValue, value);
        }
      }
    }

    /// <summary>
    /// Gets or sets the command parameter.
    /// </summary>
    public Object CommandParameter
    {
      get
      {
        return _CommandParameter;
      }
      set
      {
        // Compared by reference. An equal boxed value in a new box counts as a change and
        // re-evaluates CanExecute.
        if (_CommandParameter != value)
        {
          var oldValue = _CommandParameter;
          _CommandParameter = value;
          OnCommandParameterChanged(oldValue, value);
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Adds the specified command handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected abstract void CommandHandlerAdd(TComponent component, EventHandler handler);

    /// <summary>
    /// Removes the specified command handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected abstract void CommandHandlerRemove(TComponent component, EventHandler handler);

    /// <summary>
    /// Adds the specified enabled changed handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected abstract void EnabledChangedHandlerAdd(TComponent component, EventHandler handler);

    /// <summary>
    /// Removes the specified enabled changed handler event.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="handler">The handler.</param>
    protected abstract void EnabledChangedHandlerRemove(TComponent component, EventHandler handler);

    /// <summary>
    /// Gets whether the specified <paramref name="component"/> is enabled.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <returns><c>true</c> if <paramref name="component"/> is enabled, <c>false</c> otherwise.</returns>
    protected abstract Boolean EnabledGet(TComponent component);

    /// <summary>
    /// Sets enabled state for the specified component.
    /// </summary>
    /// <param name="component">The component.</param>
    /// <param name="value">The value to set.</param>
    protected abstract void EnabledSet(TComponent component, bool value);

    /// <summary>
    /// Gets the text for the specified component.
    /// </summary>
    /// <param name="component">The <see cref="Component"/>.</param>
    /// <returns>The text.</returns>
    protected abstract String GetText(TComponent component);

    /// <summary>
    /// Releases the resources used by the adapter.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      // After an explicit dispose the finalizer has nothing left to do.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Releases the resources used by the adapter.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release managed resources, <c>false</c> otherwise.</param>
    protected virtual void Dispose(bool disposing)
    {
      // The registration is removed and the references are cleared only on an explicit dispose.
      if (disposing)
      {
        var component = Component;
        if (component != null)
        {
          ExtensibleProxyManager.Remove<CommandingAdapterBase<TComponent>>(component);
        }
        if (_Command != null)
          _Command.CanExecuteChanged -= OnCanExecuteChanged;
        _Command = null;
        _CommandParameter = null;
      }
    }

    /// <summary>
    /// Attaches the event handlers to the specified component.
    /// </summary>
    /// <param name="component">The component.</param>
    private void EventHandlersAdd(TComponent component)
    {
      // The enabled state is applied before the EnabledChanged handler is attached, so this write
      // is not seen by OnEnabledChanged.
      EnabledSet(component, AllowEnabled);
      CommandHandlerAdd(component, OnClick);
      EnabledChangedHandlerAdd(component, OnEnabledChanged);
    }

    /// <summary>
    /// Detaches the event handlers from the specified component.
    /// </summary>
    /// <param name="component">The component.</param>
    private void EventHandlersRemove(TComponent component)
    {
      CommandHandlerRemove(component, OnClick);
      EnabledChangedHandlerRemove(component, OnEnabledChanged);
    }

    /// <summary>
    /// Called when the <see cref="AllowEnabled"/> value changes.
    /// </summary>
    /// <param name="value">The new value.</param>
    private void OnAllowEnabledChanged(bool value)
    {
      if (!Equals(AssociatedObject, null))
      {
        // Applied only while a proxy is associated. Otherwise the value waits until
        // EventHandlersAdd applies it on attach.
        InvokeSync(new Action<TComponent, bool>(EnabledSet), new object[] { Component, value });
      }
    }

    /// <summary>
    /// Handles the <see cref="ICommand.CanExecuteChanged"/> event from the <see cref="Command" />.
    /// </summary>
    /// <param name="sender">The <see cref="Command" />.</param>
    /// <param name="e">The event arguments for the  event.</param>
    private void OnCanExecuteChanged(object sender, EventArgs e)
    {
      // CanExecute is re-evaluated with the current parameter.
      AllowEnabled = Command.CanExecute(CommandParameter);
    }

    /// <summary>
    /// Handles the <see cref="Control.Click"/> event from the associated object.
    /// </summary>
    /// <param name="sender">The related <see cref="Component"/>.</param>
    /// <param name="e">The event arguments for the event.</param>
    private void OnClick(object sender, EventArgs e)
    {
      // Moving the state from 0 to 1 admits one click at a time. A click that arrives while the
      // command is executing, for example one re-entered from Execute, is dropped rather than
      // queued.
      if (Interlocked.CompareExchange(ref _ClickState, 1, 0) == 0)
      {
        try
        {
          // CanExecute is checked again at click time, because the enabled state may lag behind
          // the command.
          if (_Command != null && _Command.CanExecute(CommandParameter))
          {
            _Command.Execute(_CommandParameter);
          }
        }
        finally
        {
          // Reset in finally, so a throwing Execute does not block later clicks.
          Interlocked.Exchange(ref _ClickState, 0);
        }
      }
    }

    /// <summary>
    /// Provides handling for the <see cref="Command" /> property changed event.
    /// </summary>
    /// <param name="oldValue">The old command.</param>
    /// <param name="newValue">The new command to be used.</param>
    private void OnCommandChanged(ICommand oldValue, ICommand newValue)
    {
      // The old command is unsubscribed first so its CanExecuteChanged no longer drives this
      // adapter.
      if (oldValue != null)
        oldValue.CanExecuteChanged -= OnCanExecuteChanged;

      if (newValue != null)
      {
        // The enabled state is computed before subscribing, so the component reflects the new
        // command immediately.
        AllowEnabled = newValue.CanExecute(_CommandParameter);
        newValue.CanExecuteChanged += OnCanExecuteChanged;
      }
      else
        AllowEnabled = true;
    }

    /// <summary>
    /// Called when the <see cref="CommandParameter"/> value changes.
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    protected virtual void OnCommandParameterChanged(object oldValue, object newValue)
    {
      // With no command, changing the parameter leaves the enabled state alone.
      if (_Command != null)
        AllowEnabled = _Command.CanExecute(newValue);
    }

    /// <summary>
    /// Called when the <see cref="ProxyBehavior{TComponent}.Component"/> value changes.
    /// </summary>
    /// <param name="oldValue">The old value.</param>
    /// <param name="newValue">The new value.</param>
    protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
    {
      // The old component is detached before the new one is attached, so only one component drives
      // the command.
      if (!Equals(oldValue, default(TComponent)))
      {
        EventHandlersRemove(oldValue);
      }
      if (!Equals(newValue, default(TComponent)))
      {
        EventHandlersAdd(newValue);
      }
      base.OnComponentChanged(oldValue, newValue);
    }

    /// <summary>
    /// Hanldes the <c>EnabledChanged</c> event from the associated object.
    /// </summary>
    /// <param name="sender">The <see cref="Component"/> the event is related to.</param>
    /// <param name="e">The event arguments.</param>
    private void OnEnabledChanged(object sender, EventArgs e)
    {
      // Puts the component back to disabled if something enables it while the command disallows
      // it. That write raises EnabledChanged again, but EnabledGet is then false, so the handler
      // stops there.
      if (EnabledGet(InnerComponent) && !AllowEnabled)
        EnabledSet(InnerComponent, false);
    }

    #endregion Methods
  }
}
