namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors {
    using System;

    /// <summary>Provides custom functionality for extensible proxies.</summary>
    /// <typeparam name="TComponent">The type of component.</typeparam>
    public class DynamicProxyBehavior<TComponent> : ProxyBehavior<TComponent>
    {
        #region Private Fields

        /// <summary>
        /// Either delegate may be null, in which case that half of the notification is simply
        /// skipped.
        /// </summary>
        readonly Action<TComponent> _OnAttachDelegate;
        readonly Action<TComponent> _OnDetachDelegate;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="DynamicProxyBehavior{TComponent}"/> class.</summary>
        /// <param name="onAttachDelegate">A <see cref="Action{TComponent}"/> that is invoked when the component is attached.</param>
        /// <param name="onDetachDelegate">A <see cref="Action{TComponent}"/> that is invoked when the component is detached.</param>
        DynamicProxyBehavior(Action<TComponent> onAttachDelegate, Action<TComponent> onDetachDelegate)
        {
            // The constructor is private, so instances are made only through the Create factory
            // methods below.
            _OnAttachDelegate = onAttachDelegate;
            _OnDetachDelegate = onDetachDelegate;
        }

        #endregion

        #region Methods

        /// <summary>Called when the component changes, invokes the behaviors delegates before and after the base class is called.</summary>
        /// <param name="oldValue">The old component instance.</param>
        /// <param name="newValue">The new component instance.</param>
        protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
        {
            // A detach runs only for a real previous component; a change from default (null for
            // reference types) to a component skips it.
            if (!Equals(oldValue, default(TComponent)))
            {
                if (_OnDetachDelegate != null)
                    _OnDetachDelegate(oldValue);
            }
            // Detach always runs before attach, so the old component is released before the new
            // one is wired up when the component is swapped.
            if (!Equals(newValue, default(TComponent)))
            {
                if (_OnAttachDelegate != null)
                    _OnAttachDelegate(newValue);
            }
            // The base class is notified last, after both delegates have run.
            base.OnComponentChanged(oldValue, newValue);
        }

        /// <summary>Creates an extensible proxy behavior.</summary>
        /// <param name="onAttachDelegate">A <see cref="Action{TComponent}"/> that is invoked when the component is attached.</param>
        /// <param name="onDetachDelegate">A <see cref="Action{TComponent}"/> that is invoked when the component is detached.</param>
        public static ProxyBehavior<TComponent> Create(Action<TComponent> onAttachDelegate, Action<TComponent> onDetachDelegate)
        {
            return new DynamicProxyBehavior<TComponent>(onAttachDelegate, onDetachDelegate);
        }

        /// <summary>Creates an extensible proxy behavior.</summary>
        /// <param name="onAttachDelegate">A <see cref="Action{TComponent}"/> that is invoked when the component is attached.</param>
        public static ProxyBehavior<TComponent> Create(Action<TComponent> onAttachDelegate)
        {
            // With no detach delegate, nothing is undone when the component is detached.
            return Create(onAttachDelegate, null);
        }

        #endregion
    }
}
