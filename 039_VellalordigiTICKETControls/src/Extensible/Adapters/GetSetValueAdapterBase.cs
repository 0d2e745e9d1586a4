/*
 * Base for adapters that read and write a single value on a component and report its changes.
 * Reads and writes of Value go through InvokeSync on the attached component, using the subclass's
 * ValueGet and ValueSet. The component's own change event is subscribed only while ValueChanged
 * has subscribers, a component is attached and ComponentProvidesValueChanged is true. When the
 * component has no such event, the adapter raises ValueChanged itself after a set that changes the
 * value. The two-parameter subclass adds a typed value and event, and its change handler raises
 * the typed event first and then the untyped one.
 */
using System;
using System.ComponentModel;

using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	internal abstract class GetSetValueAdapterBase<TComponent> :
		SynchronizedBehavior<TComponent>,
		INotifyValueChanged,
		IDisposable
		where TComponent : IComponent
	{
		/// <summary>
		/// Tracks whether OnValueChanged is currently subscribed on the component, so it is never
		/// added twice or removed without having been added.
		/// </summary>
		private bool _EventHandlerAdded;
		private bool _IsListeningToValueChanged;
		private object _Value;
		private EventHandler<ValueChangedEventArgs> _ValueChanged;

		protected abstract bool ComponentProvidesValueChanged { get; }

		/// <summary>
		/// Changing this starts or stops listening on the current component; the event accessors
		/// set it to whether any subscriber remains.
		/// </summary>
		protected bool IsListeningToValueChanged
		{
			get { return _IsListeningToValueChanged; }

			set
			{
				if (_IsListeningToValueChanged != value)
				{
					_IsListeningToValueChanged = value;
					OnIsListeningToValueChangedChanged(value);
				}
			}
		}

		public object Value
		{
			get
			{
				// The getter reads the component inside InvokeSync into _Value, then returns that
				// field, so each read is fresh.
				InvokeSync(new Action<TComponent>(x => _Value = ValueGet(x)), Component);
				return _Value;
			}

			set
			{
				_Value = value;
				// The value is passed by ref so ValueSet may replace it; _Value then holds what
				// was actually applied.
				InvokeSync(new Action<TComponent>(x => ValueSetInternal(x, ref _Value)), Component);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public event EventHandler<ValueChangedEventArgs> ValueChanged
		{
			add
			{
				_ValueChanged += value;
				IsListeningToValueChanged = (_ValueChanged != null);
			}

			remove
			{
				_ValueChanged -= value;
				IsListeningToValueChanged = (_ValueChanged != null);
			}
		}

		/// <summary>
		/// When the component is swapped while listening, the handler is moved from the old
		/// component to the new one.
		/// </summary>
		protected override void OnComponentChanged(TComponent oldValue, TComponent newValue)
		{
			if (!Equals(oldValue, default(TComponent)) && (_IsListeningToValueChanged))
			{
				StopListening(oldValue);
			}

			if (!Equals(newValue, default(TComponent)) && (_IsListeningToValueChanged))
			{
				StartListening(newValue);
			}

			base.OnComponentChanged(oldValue, newValue);
		}

		private void OnIsListeningToValueChangedChanged(bool value)
		{
			if (!Equals(Component, default(TComponent)))
			{
				if (value)
				{
					StartListening(Component);
				}
				else
				{
					StopListening(Component);
				}
			}
		}

		/// <summary>
		/// The sender must be a TComponent because the value is read from it directly rather than
		/// taken from _Value.
		/// </summary>
		protected virtual void OnValueChanged(object sender, EventArgs e)
		{
			EventHandler<ValueChangedEventArgs> temp = _ValueChanged;

			if (temp != null)
			{
				object value = ValueGet((TComponent)sender);
				temp(this, new ValueChangedEventArgs(value));
			}
		}

		private void StartListening(TComponent component)
		{
			if (!_EventHandlerAdded && ComponentProvidesValueChanged)
			{
				ValueChangedEventHandlerAdd(component, OnValueChanged);
				_EventHandlerAdded = true;
			}
		}

		private void StopListening(TComponent component)
		{
			if (_EventHandlerAdded && ComponentProvidesValueChanged)
			{
				ValueChangedEventHandlerRemove(component, OnValueChanged);
				_EventHandlerAdded = false;
			}
		}

		private void ValueSetInternal(TComponent component, ref object value)
		{
			// This is computed before ValueSet, because afterwards the component already holds the
			// new value. Example: the component holds 5; setting 5 raises nothing, setting 7
			// raises ValueChanged after the set. It is skipped when the component raises its own
			// event, which would otherwise report the change twice.
			bool raiseValueChanged = _IsListeningToValueChanged &&
			                         !ComponentProvidesValueChanged &&
			                         !Equals(ValueGet(component), value);

			ValueSet(component, ref value);

			if (raiseValueChanged)
			{
				OnValueChanged(component, EventArgs.Empty);
			}
		}

		protected abstract void ValueChangedEventHandlerAdd(TComponent component, EventHandler handler);
		protected abstract void ValueChangedEventHandlerRemove(TComponent component, EventHandler handler);

		/// <summary>
		/// The finalizer passes false, so nothing is cleared on that path.
		/// </summary>
		~GetSetValueAdapterBase()
		{
			Dispose(false);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				_ValueChanged = null;
				_Value = null;
			}
		}

		protected abstract object ValueGet(TComponent component);
		protected abstract void ValueSet(TComponent component, ref object value);
	}

	/// <summary>
	/// Typed variant that casts the untyped value to TValue and keeps its own typed subscriber
	/// list.
	/// </summary>
	internal abstract class GetSetValueAdapterBase<TComponent, TValue> :
		GetSetValueAdapterBase<TComponent>,
		INotifyValueChanged<TValue>
		where TComponent : IComponent
	{
		private EventHandler<ValueChangedEventArgs<TValue>> _ValueChanged;

		public new TValue Value
		{
			// The cast throws when the component's value is not a TValue.
			get { return ((TValue)(base.Value)); }
			set { base.Value = value; }
		}

		public new event EventHandler<ValueChangedEventArgs<TValue>> ValueChanged
		{
			add
			{
				_ValueChanged += value;
				IsListeningToValueChanged = (_ValueChanged != null);
			}

			remove
			{
				_ValueChanged -= value;
				IsListeningToValueChanged = (_ValueChanged != null);
			}
		}

		/// <summary>
		/// Sealed so every change raises the typed event and then the untyped one; each reads the
		/// value from the component separately.
		/// </summary>
		protected sealed override void OnValueChanged(object sender, EventArgs e)
		{
			EventHandler<ValueChangedEventArgs<TValue>> temp = _ValueChanged;

			if (temp != null)
			{
				TValue value = (TValue)ValueGet((TComponent)sender);
				temp(this, new ValueChangedEventArgs<TValue>(value));
			}

			base.OnValueChanged(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_ValueChanged = null;
			}

			base.Dispose(disposing);
		}
	}
}
