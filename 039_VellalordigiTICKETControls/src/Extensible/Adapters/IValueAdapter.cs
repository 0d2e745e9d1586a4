/*
 * Declares a disposable adapter over a typed Value whose change notification comes from
 * INotifyValueChanged of the same type.
 */
using Vellalor.digiTICKET.Utilities.Events;
using System;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
	public interface IValueAdapter<T> : INotifyValueChanged<T>, IDisposable
	{
		T Value
		{
			get;
			set;
		}
	}
}
