/*
 * Contract for an object bound to one associated object through Attach and released through
 * Detach, raising an event when that association changes.
 */
using System;
using System.Windows;
using Vellalor.digiTICKET.Utilities.Events;
namespace Vellalor.digiTICKET.Utilities.Behaviors
{
	public interface IAttachedObject
	{
		event EventHandler<ValueChangedFromEventArgs<object>> AssociatedObjectChanged;
		object AssociatedObject { get; }
		void Attach(object value);
		void Detach();
	}
}
