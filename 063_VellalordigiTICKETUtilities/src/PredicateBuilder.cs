/*
 * Builds one predicate over T by chaining expressions with And or Or, in call order and with no
 * grouping. For example, And(a), And(b), Or(c) gives (a && b) || c. Value compiles the combined
 * expression into a delegate.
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
	public class PredicateBuilder<T>
	{
		private Expression<Func<T, bool>> _Value;

		private Func<T, bool> _Default;

		public Func<T, bool> Value
		{
			get
			{
				// A new delegate is compiled on every read. With the parameterless constructor and
				// nothing added, Value is null.
				return (_Value == null) ? _Default : _Value.Compile();
			}
		}

		public PredicateBuilder()
		{
		}

		public PredicateBuilder(bool defaultValue)
		{
			_Default = x => defaultValue;
		}

		public void And(Expression<Func<T, bool>> value)
		{
			if(_Value == null)
			{
				_Value = value;
			}
			else
			{
				// The new lambda is invoked with the first lambda's parameter, so both sides test
				// the same element.
				InvocationExpression right = Expression.Invoke(
					value, _Value.Parameters.Cast<Expression>());
				_Value = Expression.Lambda<Func<T, bool>>(
					Expression.AndAlso(_Value.Body, right), _Value.Parameters);
			}
		}

		public void Or(Expression<Func<T, bool>> value)
		{
			if(_Value == null)
			{
				_Value = value;
			}
			else
			{
				InvocationExpression right = Expression.Invoke(value,
					_Value.Parameters.Cast<Expression>());
				_Value = Expression.Lambda<Func<T, bool>>(
					Expression.OrElse(_Value.Body, right), _Value.Parameters);
			}
		}
	}
}
