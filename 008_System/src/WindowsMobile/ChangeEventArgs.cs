/*
 * Event data holding one new value, which code inside the assembly can replace later.
 */
using System;

namespace System.WindowsMobile
{
	public class ChangeEventArgs : EventArgs
	{
		public object NewValue {
			get; private set;
		}

		internal ChangeEventArgs (object newValue)
		{
			NewValue = newValue;
		}

		internal void SetValue (object newValue)
		{
			NewValue = newValue;
		}
	}
}
