using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Behaviors
{
	/// <summary>Represents a dynamically associatable behavior extension that can be associated with and extend <see cref="IExtensibleObject{T}" /> targets.</summary>
	/// <typeparam name="T">The type of extensible object that this behavior may be associated with.</typeparam>
	public abstract class Behavior<T> : IBehavior<T> where T : IExtensibleObject<T>
	{
		/// <summary>Occurs when the value of <see cref="AssociatedObject" /> has changed.</summary>
		public event EventHandler<ValueChangedEventArgs<T>> AssociatedObjectChanged;

		private T _AssociatedObject;

		/// <summary>Gets the object that is the target of this behavior's extensions.</summary>
		/// <value><c>null</c> if the behavior is not attached; otherwise, the object the behavior is attached to.</value>
		public T AssociatedObject
		{
			get { return _AssociatedObject; }
			private set
			{
				// Setting the same value again raises no change notification.
				if (!Object.Equals(_AssociatedObject, value))
				{
					var oldValue = _AssociatedObject;
					_AssociatedObject = value;
					OnAssociatedObjectChanged(oldValue, value);
				}
			}
		}

		void IExtension<T>.Attach(T value) { Attach(value); }

		void IExtension<T>.Detach(T value) { Detach(value); }

		/// <summary>Attaches this instance to an extensible object.</summary>
		/// <param name="value">The extensible object that will contain this behavior.</param>
		protected virtual void Attach(T value)
		{
			// Comparing against default(T) makes the null check also work when T is a value type.
			if (Object.Equals(value, default(T)))
			{
				throw new ArgumentNullException("value");
			}
			// A behavior holds at most one target; it must be detached before attaching again.
			if (!Object.Equals(AssociatedObject, default(T)))
			{
				throw new InvalidOperationException("Object already attached");
			}
			AssociatedObject = value;
		}

		/// <summary>Detaches the behavior from the extensible object.</summary>
		/// <param name="value">The extensible object that contains this behavior.</param>
		protected void Detach(T value)
		{
			if (Object.Equals(value, default(T)))
			{
				throw new ArgumentNullException("value");
			}
			if (Object.Equals(AssociatedObject, default(T)))
			{
				throw new InvalidOperationException("Object is not attached");
			}
			// Only the object the behavior is attached to may detach it.
			if (!Object.Equals(AssociatedObject, value))
			{
				throw new InvalidOperationException("Object is not attached to owner");
			}
			AssociatedObject = default(T);
		}

		protected virtual void OnAssociatedObjectChanged(T oldValue, T newValue)
		{
			var handler = AssociatedObjectChanged;

			if (handler != null)
			{
				// Only the new value is passed on; subscribers cannot see the previous target from
				// these args.
				handler(this, new ValueChangedEventArgs<T>(newValue));
			}
		}
	}
}
