/*
 * Builds a behavior on the IExtension<T> type from System.ServiceModel, whose Attach and Detach
 * receive the owner. It exposes that owner as AssociatedObject and raises AssociatedObjectChanged
 * when the owner changes.
 */
using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Behaviors
{
	public interface IBehavior<T> : IExtension<T> where T : IExtensibleObject<T>
	{
		event EventHandler<ValueChangedEventArgs<T>> AssociatedObjectChanged;

		T AssociatedObject { get; }
	}
}
