namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors;

using System;
using System.Threading;
using Vellalor.digiTICKET.Controls.Extensible;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

/// <summary>
/// Represents a <see cref="ProxyBehavior{TComponent}"/> which is invokes an <see cref="Action{TComponent}"/> when the <see cref="Component"/> is being initially made visible.
/// </summary>
/// <typeparam name="TComponent">The type of <see cref="IComponent"/> to which support for this is being added.</typeparam>
public abstract class InvokeOnInitialShowBehaviorBase<TComponent>:ProxyBehavior<TComponent> 
    where TComponent : IComponent
{
    #region Constants

    /// <summary>
    /// The handler state moves NONE to PENDING to HANDLING when a handler is attached, and HANDLING
    /// to PENDING to NONE when it is detached; PENDING marks an add or remove in progress.
    /// </summary>
    private const int STATE_HANDLING = 2;
    private const int STATE_NONE = 0;
    private const int STATE_PENDING = 1;

    #endregion

    #region Fields

    private Action<TComponent> _Action;
    private int _HandlingEventState;
    private Action _ParameterlessAction;

    #endregion

    #region Methods

    /// <summary>
    /// When overridden in a derived class, gets a value indicating whether the specified <see cref="IComponent"/> is being displayed.
    /// </summary>
    /// <param name="component">The <see cref="IComponent"/> from which to retrieve the property.</param>
    /// <returns></returns>
    protected abstract bool GetIsShown(TComponent component);

    /// <summary>
    /// When implemented in a derived class, adds the specified <see cref="EventHandler"/> to the specified <see cref="IComponent"/>, if necessary.
    /// </summary>
    /// <param name="component">The <see cref="IComponent"/> to which support for this is being added.</param>
    /// <param name="eventHandler">The <see cref="EventHandler"/> to add.</param>
    protected abstract void InitialShowEventHandlerAdd(TComponent component, EventHandler eventHandler);

    /// <summary>
    /// When overridden in a derived class, removes the specified <see cref="EventHandler"/> from the specified <see cref="IComponent"/>, if necessary.
    /// </summary>
    /// <param name="component">The <see cref="IComponent"/> to which support for this is being added.</param>
    /// <param name="eventHandler">The <see cref="EventHandler"/> to remove.</param>
    protected abstract void InitialShowEventHandlerRemove(TComponent component, EventHandler eventHandler);

    /// <summary>
    /// Called when the initial <see cref="Form.Show()"/> occurs.
    /// </summary>
    /// <param name="component">The <see cref="IComponent"/> which is being initially displayed.</param>
    protected virtual void OnInitialShow(TComponent component)
    {
        // Each action runs once and is then cleared, so a later call, such as a second component
        // assignment, does nothing.
        if (_ParameterlessAction != null)
        {
            _ParameterlessAction();
            _ParameterlessAction = null;
        }
        if (_Action != null)
        {
            _Action(component);
            _Action = null;
        }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of a <see cref="InvokeOnInitialShowBehaviorBase{TComponent}"/> class with the specified parameters.
    /// </summary>
    /// <param name="parameterlessAction">A <see cref="Action"/> delegate which will execute when the <see cref="IComponent"/> is initially shown.</param>
    protected InvokeOnInitialShowBehaviorBase(Action parameterlessAction)
    {
        _ParameterlessAction = parameterlessAction;
    }

    /// <summary>
    /// Initializes a new instance of a <see cref="InvokeOnInitialShowBehaviorBase{TComponent}"/> class with the specified parameters.
    /// </summary>
    /// <param name="action">An <see cref="Action{T}"/> delegate which will execute when the <see cref="IComponent"/> is initially shown.</param>
    protected InvokeOnInitialShowBehaviorBase(Action<TComponent> action)
    {
        _Action = action;
    }

    #endregion

    #region RegionProxyBehavior<TComponent> Overrides

    /// <summary>
    /// Called when the <see cref="Component"/> property changes/>.
    /// </summary>
    /// <param name="oldValue">The former value of the <see cref="Component"/>.</param>
    /// <param name="newValue">The updated value of the <see cref="Component"/>.</param>
    protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
    {
        // Default-valued components are skipped so neither a missing old component nor a missing
        // new one is touched.
        if (!object.Equals(oldValue, default(TComponent)))
        {
            CheckRemoveInitialShowHandler(oldValue);
        }
        if (!object.Equals(newValue, default(TComponent)))
        {
            // A component that is already shown runs the action at once and never subscribes to
            // the event.
            if (GetIsShown(newValue))
            {
                OnInitialShow(newValue);
            }
            else
            {
                // Only one subscription may exist at a time; reaching here with a handler still
                // attached or mid-change throws instead of subscribing twice.
                if (Interlocked.CompareExchange(ref _HandlingEventState, STATE_PENDING, STATE_NONE) != STATE_NONE)
                {
                    throw new InvalidOperationException();
                }
                try
                {
                    InitialShowEventHandlerAdd(newValue, OnInitialShow);
                }
                finally
                {
                    // The state becomes HANDLING even if the add threw, so a later removal is
                    // still attempted and the state can return to NONE.
                    Interlocked.Exchange(ref _HandlingEventState, STATE_HANDLING);
                }
            }
        }
        // The base is notified only after the handler has been moved, so the base sees the final
        // subscription state.
        base.OnComponentChanged(oldValue, newValue);
    }

    #endregion

    #region Methods

    private void CheckRemoveInitialShowHandler(TComponent value)
    {
        // Only the caller that wins the HANDLING to PENDING exchange removes the handler, so the
        // show event and a component change cannot both unsubscribe.
        if (Interlocked.CompareExchange(ref _HandlingEventState, STATE_PENDING, STATE_HANDLING) == STATE_HANDLING)
        {
            try
            {
                InitialShowEventHandlerRemove(value, OnInitialShow);
            }
            finally
            {
                // NONE is restored even if removal throws, which lets a new component subscribe
                // afterwards.
                Interlocked.Exchange(ref _HandlingEventState, STATE_NONE);
            }
        }
    }

    private void OnInitialShow(object sender, EventArgs e)
    {
        TComponent component = (TComponent)sender;
        // The event can fire without the component being shown yet; in that case the handler stays
        // attached and waits for a later event.
        if (GetIsShown(component))
        {
            // The handler is detached before the action runs, so an event raised during the action
            // cannot start it again.
            CheckRemoveInitialShowHandler(component);
            OnInitialShow(component);
        }
    }

    #endregion
}
