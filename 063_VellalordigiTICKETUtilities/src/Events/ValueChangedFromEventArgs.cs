using System;

namespace Vellalor.digiTICKET.Utilities.Events
{
	/// <summary>
	/// Provides information about a change in a value: the new value.
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
		public object Value { get; private set; }

		public ValueChangedEventArgs(object value)
		{
			Value = value;
		}
	}

	/// <summary>
	/// A change in a value: the new value and the value it changed from.
	/// </summary>
	public class ValueChangedFromEventArgs : ValueChangedEventArgs
	{
		public object OldValue { get; private set; }

		public ValueChangedFromEventArgs(object value, object oldValue) : base(value)
		{
			OldValue = oldValue;
		}
	}

	public class ValueChangedFromEventArgs<T> : ValueChangedFromEventArgs
	{
		public new T Value { get { return (T)base.Value; } }

		public new T OldValue { get { return (T)base.OldValue; } }

		public ValueChangedFromEventArgs(T value, T oldValue) : base(value, oldValue) { }
	}

	/// <summary>
	/// A clipboard action (cut, copy, paste) and the value it carries.
	/// </summary>
	public class ClipboardEventArgs : EventArgs
	{
		public ClipboardAction Action { get; private set; }

		public object Value { get; set; }

		public ClipboardEventArgs(ClipboardAction action, object value)
		{
			Action = action;
			Value = value;
		}
	}
}
