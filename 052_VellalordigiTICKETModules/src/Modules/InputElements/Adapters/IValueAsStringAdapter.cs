using Vellalor.digiTICKET.Utilities.Events;
using System;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements.Adapters
{
	/// <summary>
	/// An adapter that exposes a <see cref="String"/> representation of the underlying object within an <see cref="IInputInfo"/>.
	/// </summary>
	public interface IValueAsStringAdapter : INotifyValueChanged<string>
	{
		/// <summary>
		/// This is the string form of the underlying value. Setting it converts the string back.
		/// </summary>
		string Value { get; set; }
	}
}
