using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Data.DataFramework {
	/// <summary>
	/// Defines extends of <see cref="IXsqlValue" />.
	/// </summary>
	public static class XsqlValueExtends {
		#region Methods

		/// <summary>
		/// Compares with specified condition.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="conditionType">Condition type.</param>
		/// <returns>Unary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Condition type is out of range of <see cref="UnaryConditionType" />.</exception>
		public static IUnaryCondition ComparedTo([NotNull] this IXsqlValue source, UnaryConditionType conditionType) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			// Only the two null checks are accepted here; any other unary type is rejected rather
			// than passed on to the condition.
			switch (conditionType) {
				case UnaryConditionType.IsNull:
				case UnaryConditionType.IsNotNull:
					return new UnaryCondition(source, conditionType);
				default:
					throw new ArgumentOutOfRangeException("conditionType");
			}
		}

		/// <summary>
		/// Compares with specified condition.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <param name="conditionType">Condition type.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Condition type is out of range of <see cref="BinaryConditionType" />.</exception>
		/// <exception cref="ArgumentException">Value must be enumerable.</exception>
		public static IBinaryCondition ComparedTo([NotNull] this IXsqlValue source, [CanBeNull] object value, BinaryConditionType conditionType) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			switch (conditionType) {
				case BinaryConditionType.Equal:
				case BinaryConditionType.NotEqual:

					// A null value turns Equal into IS NULL and NotEqual into IS NOT NULL, because
					// comparing with null by equality does not match rows. A value that is already
					// an IXsqlValue (a field or select) is used as is; anything else is wrapped as
					// a literal.
					return value != null
							   ? new BinaryCondition(source, value as IXsqlValue ?? new Literal(value), conditionType)
							   : new UnaryAsBinaryCondition(source, conditionType == BinaryConditionType.Equal ? UnaryConditionType.IsNull : UnaryConditionType.IsNotNull);
				case BinaryConditionType.Like:
				case BinaryConditionType.NotLike:

					// Only a string is accepted as the pattern, so a null or non-string value
					// throws here; IsLike(null) therefore fails instead of becoming a null check.
					string stringValue = value as string;
					if (stringValue == null) {
						throw new InvalidOperationException();
					}

					return new BinaryCondition(source, new Literal(value), conditionType);
				case BinaryConditionType.GreaterThan:
				case BinaryConditionType.GreaterThanEqual:
				case BinaryConditionType.LessThan:
				case BinaryConditionType.LessThanEqual:

					// Ordering comparisons have no null form, so null is rejected rather than
					// mapped to a unary condition as Equal does.
					if (value == null) {
						throw new ArgumentNullException("value");
					}

					return new BinaryCondition(source, value as IXsqlValue ?? new Literal(value), conditionType);
				case BinaryConditionType.In:
				case BinaryConditionType.NotIn:

					if (value == null) {
						throw new ArgumentNullException("value");
					}

					// The value must be either an IXsqlValue, such as a subquery, or an enumerable
					// of values. A string counts as enumerable here, so it passes this check.
					IEnumerable enumerableValue = value as IEnumerable;
					IXsqlValue valueValue = value as IXsqlValue;
					if (enumerableValue == null && valueValue == null) {
						throw new ArgumentException("Value must be enumerable", "value");
					}

					// A sequence that already holds Literal items is kept as literals; any other
					// sequence goes through the general LiteralList constructor. An empty sequence
					// is not rejected here.
					if (valueValue == null) {
						IEnumerable<Literal> literalEnumerableValue = value as IEnumerable<Literal>;
						valueValue = literalEnumerableValue != null ? new LiteralList(literalEnumerableValue) : new LiteralList(enumerableValue);
					}

					return new BinaryCondition(source, valueValue, conditionType);
				default:
					throw new ArgumentOutOfRangeException("conditionType");
			}
		}

		/// <summary>
		/// Compares with specified condition.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value1">First compared value.</param>
		/// <param name="value2">Second compared value.</param>
		/// <param name="conditionType">Condition type.</param>
		/// <returns>Ternary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentNullException">First compared value is null.</exception>
		/// <exception cref="ArgumentNullException">Second compared value is null.</exception>
		/// <exception cref="ArgumentOutOfRangeException">Condition type is out of range of <see cref="TernaryConditionType" />.</exception>
		public static ITernaryCondition ComparedTo([NotNull] this IXsqlValue source, [NotNull] object value1, [NotNull] object value2, TernaryConditionType conditionType) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (value1 == null) {
				throw new ArgumentNullException("value1");
			}

			if (value2 == null) {
				throw new ArgumentNullException("value2");
			}

			switch (conditionType) {
				case TernaryConditionType.Between:
				case TernaryConditionType.NotBetween:

					// Both bounds are passed as raw objects, unlike the binary case, which wraps
					// them in IXsqlValue or Literal first.
					return new TernaryCondition(source, value1, value2, conditionType);
				default:
					throw new ArgumentOutOfRangeException("conditionType");
			}
		}

		/// <summary>
		/// Compares with bitmask.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="InvalidOperationException">Type is not enum.</exception>
		public static ICondition Is<T>([NotNull] this BitmaskField<T> source, T value)
			where T : struct {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			// The struct constraint cannot limit T to enums, so the check is made at run time.
			if (!typeof(T).IsEnum) {
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Type '{0}' must be an enum", typeof(T).Name));
			}

			// The field is cloned before ApplyValue is set, so the caller's field is left
			// unchanged and can be reused for other flag tests. For example, the same field can be
			// used with Is(A) and then with IsNot(B).
			BitmaskField<T> field = source.Clone();
			field.ApplyValue = value;
			// The enum is boxed and unboxed to int, so an enum whose underlying type is not int
			// throws InvalidCastException here. The mask value itself is also the right-hand side,
			// so the generated condition has the form field-masked-by-value equals value.
			return new BinaryCondition(field, new Literal((int)(object)value), BinaryConditionType.Equal);
		}

		/// <summary>
		/// Compares for between.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value1">First compared value.</param>
		/// <param name="value2">Second compared value.</param>
		/// <returns>Ternary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentNullException">First compared value is null.</exception>
		/// <exception cref="ArgumentNullException">Second compared value is null.</exception>
		public static ITernaryCondition IsBetween([NotNull] this Field source, [NotNull] object value1, [NotNull] object value2) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (value1 == null) {
				throw new ArgumentNullException("value1");
			}

			if (value2 == null) {
				throw new ArgumentNullException("value2");
			}

			// The null checks above repeat those in ComparedTo, but they make the exception name
			// the parameter of this method.
			return source.ComparedTo(value1, value2, TernaryConditionType.Between);
		}

		/// <summary>
		/// Compares for equality.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsEqual([NotNull] this Field source, [CanBeNull] object value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(value, BinaryConditionType.Equal);
		}

		/// <summary>
		/// Compares for largeness.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsGreaterThan([NotNull] this Field source, [CanBeNull] object value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(value, BinaryConditionType.GreaterThan);
		}

		/// <summary>
		/// Compares for largeness or equality.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsGreaterThanOrEqual([NotNull] this Field source, [CanBeNull] object value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(value, BinaryConditionType.GreaterThanEqual);
		}

		/// <summary>
		/// Compares for inclusion in values.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared values.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentNullException">Compared values is null.</exception>
		public static IBinaryCondition IsIn([NotNull] this Field source, [NotNull] IEnumerable value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (value == null) {
				throw new ArgumentNullException("value");
			}

			return source.ComparedTo(value, BinaryConditionType.In);
		}

		/// <summary>
		/// Compares for inclusion in values.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="select">Select.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentNullException">Select is null.</exception>
		public static IBinaryCondition IsIn([NotNull] this Field source, [NotNull] Select select) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (select == null) {
				throw new ArgumentNullException("select");
			}

			// A select used as an IN operand is marked as non-XML before it is wrapped. This
			// mutates the caller's select rather than a copy.
			select.IsXmlSelect = false;

			return new BinaryCondition(source, select, BinaryConditionType.In);
		}

		/// <summary>
		/// Compares for lowness.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsLessThan([NotNull] this Field source, [CanBeNull] object value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(value, BinaryConditionType.LessThan);
		}

		/// <summary>
		/// Compares for lowness or equality.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsLessThanOrEqual([NotNull] this Field source, [CanBeNull] object value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(value, BinaryConditionType.LessThanEqual);
		}

		/// <summary>
		/// Compares for text matching.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsLike([NotNull] this Field source, [CanBeNull] string value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			// A null pattern reaches ComparedTo and throws InvalidOperationException, not
			// ArgumentNullException.
			return source.ComparedTo(value, BinaryConditionType.Like);
		}

		/// <summary>
		/// Compares with bitmask.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="InvalidOperationException">Type is not enum.</exception>
		public static BinaryCondition IsNot<T>([NotNull] this BitmaskField<T> source, T value)
			where T : struct {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (!typeof(T).IsEnum) {
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Type '{0}' must be an enum", typeof(T).Name));
			}

			BitmaskField<T> field = source.Clone();
			field.ApplyValue = value;
			// This mirrors Is, using NotEqual. The same enum-to-int cast rule applies.
			return new BinaryCondition(field, new Literal((int)(object)value), BinaryConditionType.NotEqual);
		}

		/// <summary>
		/// Compares for not between.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value1">First compared value.</param>
		/// <param name="value2">Second compared value.</param>
		/// <returns>Ternary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentNullException">First compared value is null.</exception>
		/// <exception cref="ArgumentNullException">Second compared value is null.</exception>
		public static ITernaryCondition IsNotBetween([NotNull] this Field source, [NotNull] object value1, [NotNull] object value2) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (value1 == null) {
				throw new ArgumentNullException("value1");
			}

			if (value2 == null) {
				throw new ArgumentNullException("value2");
			}

			return source.ComparedTo(value1, value2, TernaryConditionType.NotBetween);
		}

		/// <summary>
		/// Compares for not equality.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsNotEqual([NotNull] this Field source, [CanBeNull] object value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(value, BinaryConditionType.NotEqual);
		}

		/// <summary>
		/// Compares for not inclusion in values.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared values.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentNullException">Compared values is null.</exception>
		public static IBinaryCondition IsNotIn([NotNull] this Field source, [NotNull] IEnumerable value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (value == null) {
				throw new ArgumentNullException("value");
			}

			return source.ComparedTo(value, BinaryConditionType.NotIn);
		}

		/// <summary>
		/// Compares for not inclusion in values.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="select">Select.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		/// <exception cref="ArgumentNullException">Select is null.</exception>
		public static IBinaryCondition IsNotIn([NotNull] this Field source, [NotNull] Select select) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			if (select == null) {
				throw new ArgumentNullException("select");
			}

			// As in IsIn, the caller's select is switched to non-XML in place.
			select.IsXmlSelect = false;

			return new BinaryCondition(source, select, BinaryConditionType.NotIn);
		}

		/// <summary>
		/// Compares for not text matching.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <param name="value">Compared value.</param>
		/// <returns>Binary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IBinaryCondition IsNotLike([NotNull] this Field source, [CanBeNull] string value) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			// A null pattern throws InvalidOperationException from ComparedTo.
			return source.ComparedTo(value, BinaryConditionType.NotLike);
		}

		/// <summary>
		/// Compares for is not null.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <returns>Unary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IUnaryCondition IsNotNull([NotNull] this Field source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(UnaryConditionType.IsNotNull);
		}

		/// <summary>
		/// Compares for is not null.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <returns>Unary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IUnaryCondition IsNotNull([NotNull] this Select source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(UnaryConditionType.IsNotNull);
		}

		/// <summary>
		/// Compares for is null.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <returns>Unary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IUnaryCondition IsNull([NotNull] this Field source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(UnaryConditionType.IsNull);
		}

		/// <summary>
		/// Compares for is null.
		/// </summary>
		/// <param name="source">Compared object.</param>
		/// <returns>Unary condition.</returns>
		/// <exception cref="ArgumentNullException">Source is null.</exception>
		public static IUnaryCondition IsNull([NotNull] this Select source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			return source.ComparedTo(UnaryConditionType.IsNull);
		}

		/// <summary>
		/// This helper wraps any non-IXsqlValue as a Literal, in the same way as the inline
		/// expressions in ComparedTo.
		/// </summary>
		private static IXsqlValue ObjectToValue([NotNull] object value) {
			if (value == null) {
				throw new ArgumentNullException("value");
			}

			return value as IXsqlValue ?? new Literal(value);
		}

		#endregion

		/// <summary>
		/// The values of the condition and of every condition nested in it, in order.
		/// </summary>
		public static IEnumerable<IXsqlValue> GetDescendantAndSelfValues([NotNull] this ICondition source) {
			if (source == null) {
				throw new ArgumentNullException("source");
			}

			var conditions = source as IEnumerable<ICondition>;
			return conditions != null
				? conditions.SelectMany(x => x.GetDescendantAndSelfValues())
				: source.Values.Where(x => x != null);
		}
	}
}
