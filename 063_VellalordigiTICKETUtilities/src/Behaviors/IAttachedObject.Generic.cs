/*
 * Typed form of the attached-object contract, in which the associated object, its change event and
 * Attach all use T.
 */
using System;
using System.Windows;
using Vellalor.digiTICKET.Utilities.Events;
namespace Vellalor.digiTICKET.Utilities.Behaviors
{
	public interface IAttachedObject<T> : IAttachedObject
	{
		event EventHandler<ValueChangedFromEventArgs<T>> AssociatedObjectChanged;
		new T AssociatedObject { get; }
		void Attach(T value);
	}
}
