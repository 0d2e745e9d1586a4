/*
 * A chain of abstract providers in which each level adds one input, from two up to six. A subclass
 * implements only the widest typed TryGetItems. Each level seals the previous level's narrower
 * overload by forwarding it with default values for the missing trailing inputs. Because each
 * forward is a virtual call, a narrow call climbs the whole chain. Explicit interface members
 * route typed calls to the protected overloads. Each level overrides the Object[] overload, which
 * accepts only an array whose length equals its arity and whose elements each pass an is-check for
 * the matching input type.
 */
using System;
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities.Providers
{
	public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TOut>: AssociatedItemsProviderBase<TInput1, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TOut>
	{
		protected abstract Boolean TryGetItems(TInput1 value1, TInput2 value2, out IEnumerable<TOut> result);
		Boolean IAssociatedItemsProvider<TInput1, TInput2, TOut>.TryGetItems(TInput1 value1, TInput2 value2, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, out result);
		/// <summary>
		/// A one-input call becomes a two-input call with default(TInput2), which is null for a
		/// reference type or 0 for int.
		/// </summary>
		protected sealed override Boolean TryGetItems(TInput1 value, out IEnumerable<TOut> result) => this.TryGetItems(value, (TInput2)default, out result);

		protected virtual Boolean TryGetItems(Object[] value, out IEnumerable<TOut> result)
		{
			result = null;
			// The `is` test is false for a null element. So { 5, null } fails here even when
			// TInput2 is string, and result stays null.
			return value != null && value.Length == 2 && value[0] is TInput1 && value[1] is TInput2 && this.TryGetItems((TInput1)value[0], (TInput2)value[1], out result);
		}
		/// <summary>
		/// An object array goes to the multi-input lookup first; otherwise the single-input check applies.
		/// </summary>
		protected override Boolean TryGetItems(Object value, out IEnumerable<TOut> result) => (value is Object[] values && this.TryGetItems(values, out result)) || base.TryGetItems(value, out result);
	}
	
	public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TOut>: AssociatedItemsProviderBase<TInput1, TInput2, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TOut>
	{
		protected abstract Boolean TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, out IEnumerable<TOut> result);
		Boolean IAssociatedItemsProvider<TInput1, TInput2, TInput3, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, value3, out result);

		/// <summary>
		/// This replaces the two-element check completely. A two-element array is rejected at this
		/// level, and the object overload then falls back to the single-input level's handling.
		/// </summary>
		protected override Boolean TryGetItems(Object[] value, out IEnumerable<TOut> result)
		{
			result = null;
			return value != null && value.Length == 3 && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3 && this.TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], out result);
		}
		/// <summary>
		/// Subclasses can't handle the two-input form separately. It always arrives as a
		/// three-input call with default(TInput3).
		/// </summary>
		protected sealed override Boolean TryGetItems(TInput1 value1, TInput2 value2, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, (TInput3)default, out result);
	}
	
	public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TOut>: AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TOut>
	{
		protected abstract Boolean TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out IEnumerable<TOut> result);
		Boolean IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, value3, value4, out result);

		protected override Boolean TryGetItems(Object[] value, out IEnumerable<TOut> result)
		{
			result = null;
			return value != null && value.Length == 4 && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3 && value[3] is TInput4 && this.TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], (TInput4)value[3], out result);
		}
		/// <summary>
		/// The missing fourth input is filled with default(TInput4) and the call goes on to the
		/// four-input overload.
		/// </summary>
		protected sealed override Boolean TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, value3, (TInput4)default, out result);
	}
	
	public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>: AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>
	{
		protected abstract Boolean TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out IEnumerable<TOut> result);
		Boolean IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, value3, value4, value5, out result);
		/// <summary>
		/// A four-input call here becomes a five-input call with default(TInput5).
		/// </summary>
		protected sealed override Boolean TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, value3, value4, (TInput5)default, out result);

		protected override Boolean TryGetItems(Object[] value, out IEnumerable<TOut> result)
		{
			result = null;
			return value != null && value.Length == 5 && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3 && value[3] is TInput4 && value[4] is TInput5 && this.TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], (TInput4)value[3], (TInput5)value[4], out result);
		}
	}
	
	public abstract class AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TInput6, TOut>: AssociatedItemsProviderBase<TInput1, TInput2, TInput3, TInput4, TInput5, TOut>, IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TInput6, TOut>
	{
		protected abstract Boolean TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, TInput6 value6, out IEnumerable<TOut> result);
		Boolean IAssociatedItemsProvider<TInput1, TInput2, TInput3, TInput4, TInput5, TInput6, TOut>.TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, TInput6 value6, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, value3, value4, value5, value6, out result);
		/// <summary>
		/// For example, at this level a one-input call (v1) cascades to (v1, default, default,
		/// default, default, default) before it reaches the abstract six-input overload.
		/// </summary>
		protected sealed override Boolean TryGetItems(TInput1 value1, TInput2 value2, TInput3 value3, TInput4 value4, TInput5 value5, out IEnumerable<TOut> result) => this.TryGetItems(value1, value2, value3, value4, value5, (TInput6)default, out result);

		protected override Boolean TryGetItems(Object[] value, out IEnumerable<TOut> result)
		{
			result = null;
			// An array must have exactly six elements, each matching its input type. Any other
			// length returns false.
			return value != null && value.Length == 6 && value[0] is TInput1 && value[1] is TInput2 && value[2] is TInput3 && value[3] is TInput4 && value[4] is TInput5 && value[5] is TInput6 && this.TryGetItems((TInput1)value[0], (TInput2)value[1], (TInput3)value[2], (TInput4)value[3], (TInput5)value[4], (TInput6)value[5], out result);
		}
	}
}
