/*
 * Behavior attached to an owner that exposes coercible values by name and lets value coercions be
 * added or removed under a name. It is also disposable.
 */
namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers
{
	using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;
	using Vellalor.digiTICKET.UserInterface.Coercion.ValueCoercion;
	using Vellalor.digiTICKET.Utilities.Behaviors;

	using Vellalor.digiTICKET.Utilities.Annotations;
	using System;
	using System.Diagnostics.Contracts;
	using System.ServiceModel;

	public interface IEntityCoercer<TOwner> : IBehavior<TOwner>, IDisposable where TOwner : IExtensibleObject<TOwner>
	{
		#region Indexers

		/// <summary>
		/// Annotated as possibly returning null, so callers must check the result.
		/// </summary>
		[CanBeNull]
		ICoercibleValue<TOwner> this[string name]
		{
			[Pure]
			get;
		}

		#endregion

		#region Methods
		
		void AddCoercion(string name, IValueCoercion<TOwner> coercion);

		bool RemoveCoercion(string name);
		#endregion
	}
}
