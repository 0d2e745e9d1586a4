/*
 * Holds a UI object by weak reference and exposes its common display properties (text, tooltip,
 * alignment, enabled, visible, width and statuses) through one get/set path. Each property getter
 * and setter passes a TargetProperty key to GetValue or SetValue. These check InvokeRequired on
 * the current target, then either run the abstract per-key accessor directly or route it through
 * Invoke. Subclasses supply the threading primitives and the mapping from key to member, and the
 * ISynchronizeInvoke members forward to them with the current target. Enabled changes are raised
 * through an event whose handler list is updated without locks.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies
{
    internal abstract class TargetProxy<T> : ITargetProxy, ISynchronizeInvoke where T : class
    {
        /// <summary>
        /// TargetProperty instances act as identity keys, and ToolStripItemProxy compares them with
        /// ReferenceEquals. A new instance with the same name is therefore not recognised; only
        /// these static fields match.
        /// </summary>
        protected static readonly TargetProperty AlignmentProperty = new TargetProperty<ContentAlignment>("Alignment");

        protected static readonly TargetProperty EnabledProperty = new TargetProperty<bool>("Enabled");

        protected static readonly TargetProperty StatusesProperty =
            new TargetProperty<InteractionStatuses>("Statuses");

        protected static readonly TargetProperty TextProperty = new TargetProperty<string>("Text");

        protected static readonly TargetProperty ToolTipTextProperty = new TargetProperty<string>("ToolTipText");

        protected static readonly TargetProperty VisibleProperty = new TargetProperty<bool>("Visible");

        protected static readonly TargetProperty WidthProperty = new TargetProperty<int>("Width");

        /// <summary>
        /// Only a WeakValue wrapper is kept, not a direct reference. Every member reads Target
        /// afresh, and IsAlive asks the wrapper whether its object is still alive.
        /// </summary>
        private WeakValue<T> _WeakTarget;

        private EventHandler OnEnabledChangedEventHandler;
        protected T Target { get { return _WeakTarget.Value; } }

        protected TargetProxy(T target)
        {
            _WeakTarget = new WeakValue<T>(target);
        }

        bool ISynchronizeInvoke.InvokeRequired { get { return InvokeRequired(Target); } }

        IAsyncResult ISynchronizeInvoke.BeginInvoke(Delegate method, object[] args)
        {
            return BeginInvoke(Target, method, args);
        }

        object ISynchronizeInvoke.EndInvoke(IAsyncResult result)
        {
            return EndInvoke(Target, result);
        }

        object ISynchronizeInvoke.Invoke(Delegate method, object[] args)
        {
            return Invoke(Target, method, args);
        }

        protected abstract IAsyncResult BeginInvoke(T target, Delegate method, object[] args);

        /// <summary>
        /// Runs any accessor on the target, going through Invoke when the target reports
        /// InvokeRequired. Invoke returns object, so its result is cast back to TValue.
        /// </summary>
        protected TValue CheckInvokeGet<TValue>(Func<T, TValue> method)
        {
            var target = Target;
            return InvokeRequired(target) ? (TValue) Invoke(target, method, target) : method(target);
        }

        protected void CheckInvokeSet<TValue>(Action<T, TValue> method, TValue value)
        {
            var target = Target;
            if (InvokeRequired(target))
            {
                Invoke(target, method, target, value);
                return;
            }
            method(target, value);
        }

        protected abstract object EndInvoke(T owner, IAsyncResult result);

        /// <summary>
        /// Target is read once so that the InvokeRequired check and the call use the same object.
        /// Off the owner's thread, the abstract GetValue overload runs through Invoke. The boxed
        /// result is then unboxed; for example, GetValue&lt;bool&gt;(EnabledProperty) unboxes the
        /// bool returned by the subclass.
        /// </summary>
        protected TValue GetValue<TValue>(TargetProperty property)
        {
            var target = Target;
            object value = InvokeRequired(target) ? Invoke(target, new Func<T, TargetProperty, object>(GetValue), target, property) : GetValue(target, property);
            return (TValue)value;
        }

        protected abstract object GetValue([NotNull] T target, [NotNull] TargetProperty property);

        protected abstract object Invoke(T owner, Delegate method, params object[] args);

        protected abstract bool InvokeRequired(T owner);

        /// <summary>
        /// The delegate is copied to a local before the null check, so a concurrent remove cannot
        /// set it to null between the check and the call.
        /// </summary>
        protected virtual void OnEnabledChanged()
        {
            var eventHandler = OnEnabledChangedEventHandler;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Works like GetValue but for writes. The value is boxed to object, so one delegate type
        /// serves every property.
        /// </summary>
        protected void SetValue<TValue>(TargetProperty property, TValue value)
        {
            var target = Target;
            if (InvokeRequired(target))
            {
                Invoke(target, new Action<T, TargetProperty, object>(SetValue), target, property, value);
                return;
            }
            SetValue(target, property, value);
        }

        protected abstract void SetValue(T target, TargetProperty property, object value);
        public ContentAlignment Alignment
        {
            get { return GetValue<ContentAlignment>(AlignmentProperty); }
            set { SetValue(AlignmentProperty, value); }
        }

        public bool Enabled
        {
            get { return GetValue<bool>(EnabledProperty); }
            set { SetValue(EnabledProperty, value); }
        }

        public event EventHandler EnabledChanged
        {
            // Adds without a lock: it combines the handler with the current snapshot and retries
            // if another thread replaced the field in the meantime, so no subscription is lost.
            add
            {
                var onEnabledChangedEventHandler = OnEnabledChangedEventHandler;
                EventHandler onEnabledChangedEventHandler2;
                do
                {
                    onEnabledChangedEventHandler2 = onEnabledChangedEventHandler;
                    var value2 = (EventHandler)System.Delegate.Combine(onEnabledChangedEventHandler2, value);
                    onEnabledChangedEventHandler = Interlocked.CompareExchange(ref OnEnabledChangedEventHandler, value2, onEnabledChangedEventHandler2);
                }
                while ((object)onEnabledChangedEventHandler != onEnabledChangedEventHandler2);
            }
            // Uses the same retry loop as add, but with Delegate.Remove.
            remove
            {
                var onEnabledChangedEventHandler = OnEnabledChangedEventHandler;
                EventHandler onEnabledChangedEventHandler2;
                do
                {
                    onEnabledChangedEventHandler2 = onEnabledChangedEventHandler;
                    var value2 = (EventHandler)System.Delegate.Remove(onEnabledChangedEventHandler2, value);
                    onEnabledChangedEventHandler = Interlocked.CompareExchange(ref OnEnabledChangedEventHandler, value2, onEnabledChangedEventHandler2);
                }
                while ((object)onEnabledChangedEventHandler != onEnabledChangedEventHandler2);
            }
        }

        /// <summary>
        /// Also returns false when the weak wrapper field itself is null.
        /// </summary>
        public bool IsAlive
        {
            get { return _WeakTarget != null && _WeakTarget.IsAlive; }
        }

        public InteractionStatuses Statuses
        {
            get { return GetValue<InteractionStatuses>(StatusesProperty); }
            set { SetValue(StatusesProperty, value); }
        }

        object ITargetProxy.Target
        {
            get { return Target; }
        }

        public string Text
        {
            get { return GetValue<string>(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string ToolTipText
        {
            get { return GetValue<string>(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public bool Visible
        {
            get { return GetValue<bool>(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        public int Width
        {
            get { return GetValue<int>(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Describes one proxied property by name and value type. Subclasses put the name into
        /// their NotSupportedException message when they meet a key they don't handle.
        /// </summary>
        protected class TargetProperty
        {
            public string Name { get; private set; }
            public Type Type { get; private set; }
            public TargetProperty(string name, Type type)
            {
                Name = name;
                Type = type;
            }
        }

        /// <summary>
        /// This generic form fills Type from TValue; for example,
        /// TargetProperty&lt;int&gt;("Width") has Type int.
        /// </summary>
        protected class TargetProperty<TValue> : TargetProperty
        {
            public TargetProperty(string name)
                : base(name, typeof(TValue))
            {
            }
        }
    }
}
