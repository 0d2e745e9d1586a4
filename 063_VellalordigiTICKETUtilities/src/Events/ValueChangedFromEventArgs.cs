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
		public object PreviousValue { get; private set; }

		public ValueChangedFromEventArgs(object value, object previousValue) : base(value)
		{
			PreviousValue = previousValue;
		}
	}

	public class ValueChangedFromEventArgs<T> : ValueChangedFromEventArgs
	{
		public new T Value { get { return (T)base.Value; } }

		public new T PreviousValue { get { return (T)base.PreviousValue; } }

		public ValueChangedFromEventArgs(T value, T previousValue) : base(value, previousValue) { }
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
