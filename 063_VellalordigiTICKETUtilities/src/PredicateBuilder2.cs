/*
 * Builds a predicate over T the same way as PredicateBuilder, but also exposes the combined
 * expression tree through PredicateExpression, as well as a compiled delegate through Value. The
 * first And or Or stores its argument as it is. Each later call joins it to the tree built so far,
 * in call order.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Predicate builder supports building of predicates for quering.
	/// </summary>
	/// <typeparam name="T">The type for which this predicate should be built for.</typeparam>
	public class PredicateBuilder2<T>
	{
		private Func<T, bool> _Default;

		public Expression<Func<T, bool>> PredicateExpression { get; private set; }

		public Func<T, bool> Value
		{
			get
			{
				// With no expression added, _Default is returned. It is null unless a default was
				// given to the constructor.
				return (PredicateExpression == null)
					? _Default
					: PredicateExpression.Compile();
			}
		}

		public PredicateBuilder2()
		{ }

		public PredicateBuilder2(bool defaultValue)
		{
			_Default = x => defaultValue;
		}

		public void And(Expression<Func<T, bool>> value)
		{
			if(PredicateExpression == null)
			{
				PredicateExpression = value;
			}
			else
			{
				// Invoking the new lambda with the existing parameters keeps a single parameter.
				// For example, x => x > 1 then And(y => y < 5) gives x => x > 1 && Invoke(y => y <
				// 5, x).
				InvocationExpression right = Expression.Invoke(
					value, PredicateExpression.Parameters.Cast<Expression>());
				PredicateExpression = Expression.Lambda<Func<T, bool>>(
					Expression.AndAlso(PredicateExpression.Body, right), PredicateExpression.Parameters);
			}
		}

		public void Or(Expression<Func<T, bool>> value)
		{
			if(PredicateExpression == null)
			{
				PredicateExpression = value;
			}
			else
			{
				InvocationExpression right = Expression.Invoke(value,
					PredicateExpression.Parameters.Cast<Expression>());
				// OrElse short-circuits, so the new predicate is only evaluated when everything
				// before it is false.
				PredicateExpression = Expression.Lambda<Func<T, bool>>(
					Expression.OrElse(PredicateExpression.Body, right), PredicateExpression.Parameters);
			}
		}
	}
}
