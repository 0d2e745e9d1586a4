using System;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Behaviors
{
	/// <summary>Defines a behavior whose attach and detach operations are defined by using delegates.</summary>
	/// <typeparam name="T">The type of associatable object that this behavior may be associated with.</typeparam>
	public class DynamicBehavior<T> : Behavior<T> where T : IExtensibleObject<T>
	{
		private readonly Action<T> _OnAttachDelegate;
		private readonly Action<T> _OnDetachDelegate;

		/// <summary>Initializes a new instance of the <see cref="DynamicBehavior{T}" /> class.</summary>
		/// <param name="onAttachDelegate">The action to perform when the behavior is successfully attached to its targets object.</param>
		/// <param name="onDetachDelegate">The action to perform when the behavior is successfully detached from its targets object.</param>
		private DynamicBehavior(Action<T> onAttachDelegate, Action<T> onDetachDelegate)
		{
			_OnAttachDelegate = onAttachDelegate;
			_OnDetachDelegate = onDetachDelegate;
		}

		protected override void OnAssociatedObjectChanged(T oldValue, T newValue)
		{
			// Detach runs before attach, so a handover from one target to another tears down the
			// old one first; an unset side is skipped.
			if (!Object.Equals(oldValue, default(T)))
			{
				if (_OnDetachDelegate != null)
				{
					// The detach delegate gets the old target, which has already been replaced as
					// AssociatedObject by this point.
					_OnDetachDelegate(oldValue);
				}
			}

			if (!Object.Equals(newValue, default(T)))
			{
				if (_OnAttachDelegate != null)
				{
					_OnAttachDelegate(newValue);
				}
			}

			// Called last, so AssociatedObjectChanged subscribers see the delegates' effects
			// already applied.
			base.OnAssociatedObjectChanged(oldValue, newValue);
		}

		/// <summary>Creates a new <see cref="DynamicBehavior{T}" /> instance using the specified delegates.</summary>
		/// <param name="onAttachDelegate">The action to perform when the behavior is successfully attached to its targets object.</param>
		/// <param name="onDetachDelegate">The action to perform when the behavior is successfully detached from its targets object.</param>
		/// <returns>A new <see cref="DynamicBehavior{T}" /> with the specified associated delegates.</returns>
		public static Behavior<T> Create(Action<T> onAttachDelegate, Action<T> onDetachDelegate)
		{
			return new DynamicBehavior<T>(onAttachDelegate, onDetachDelegate);
		}

		/// <summary>Creates a new <see cref="DynamicBehavior{T}" /> instance using the specified delegate as the attach delegate and without a detach delegate.</summary>
		/// <param name="onAttachDelegate">The action to perform when the behavior is successfully attached to its targets object.</param>
		/// <returns>A new <see cref="DynamicBehavior{T}" /> with the specified associated delegates.</returns>
		public static Behavior<T> Create(Action<T> onAttachDelegate)
		{
			// A null detach delegate is allowed; OnAssociatedObjectChanged skips delegates that
			// are null.
			return Create(onAttachDelegate, null);
		}

	}
}
