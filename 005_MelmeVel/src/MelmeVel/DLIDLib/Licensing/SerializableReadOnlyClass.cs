using System;

namespace MelmeVel.DLIDLib.Licensing
{
	/// <summary>
	/// Represents a class that is intended to only have its values set once.
	/// Additional attempts to set a value, will result in an
	/// <see cref="InvalidOperationException">InvalidOperationException</see> where that is possible.
	/// </summary>
	abstract public class SerializableReadOnlyClass
	{
		const string _ReadonlyMsg = "Property is read-only.";

		internal SerializableReadOnlyClass()
		{
		}

		/// <summary>
		/// Sets a value once, unless it is already set
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="Var"></param>
		/// <param name="Value"></param>
		protected void SetOnce<T>(ref T Var, T Value) where T : class
		{
			if (Var == null) {
				Var = Value;
			} else {
				throw new InvalidOperationException(_ReadonlyMsg);
			}
		}
			/// <summary>
		/// Sets a value once, unless it is already set
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="Var"></param>
		/// <param name="Value"></param>
		protected void SetOnce<T>(ref T? Var, T? Value) where T : struct
		{
			if (Var.HasValue == false) {
				if (Value.HasValue){
					Var = Value;
				} else {
					Var = null;
				}
			} else {
				throw new InvalidOperationException(_ReadonlyMsg);
			}
		}

		/// <summary>
		/// Sets a value once, unless IsSet is True
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="IsSet">Pass by reference. When the function is called, it will check the conditions of IsSet.</param>
		/// <param name="Var"></param>
		/// <param name="Value"></param>
		protected void SetOnce<T>(ref bool IsSet, ref T Var, T Value) where T : struct
		{
			if (!IsSet) {
				Var = Value;
				IsSet = true;
			} else {
				throw new InvalidOperationException(_ReadonlyMsg);
			}
		}

	}
}
