/*
 * Turns condition trees made of ConditionCollection, UnaryCondition, BinaryCondition and
 * TernaryCondition into boolean answers in two ways: evaluating a tree once against one object, or
 * compiling it into a reusable Func<T, bool>. Both paths read operands through GetValueHelper,
 * which resolves a Field by reflecting on properties, a Literal from its stored value and a
 * literal list as an enumerable, and which does not accept Select operands. Comparisons first
 * agree on a common type through ConversionHelper, convert each side to it, and compare with the
 * Comparer<T>.Default that CreateComparer builds. LIKE patterns become anchored, case-insensitive
 * regular expressions through SqlHelper. Most failures come back as false from the Try methods,
 * and Evaluate and Parse turn that into NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Converters;
using Vellalor.digiTICKET.Utilities.Exceptions;

namespace Vellalor.digiTICKET.Data.Utils
{
    public static class ConditionParser
    {
        #region Inner Types
        /// <summary>
        /// Type rules shared by both paths: deciding whether two operand types can meet, and
        /// converting values, or building converter delegates, between types. Strings are the only
        /// bridge between unrelated types, through the invariant-culture converters from
        /// SystemTypeConverter.
        /// </summary>
        private static class ConversionHelper
        {
            #region Private Fields
            /// <summary>
            /// Open generic MakeNonNullable, looked up once by reflection, so
            /// CreateMakeNonNullableDelegate can close it over any nullable's base type without
            /// writing a case for each value type.
            /// </summary>
            private static readonly MethodInfo _MakeNonNullableMethod = typeof(ConversionHelper).GetMethod("MakeNonNullable");
            #endregion

            #region Public Methods
            /// <summary>
            /// Builds an object-to-object delegate that unwraps a nullable value. For int? the
            /// method is closed as MakeNonNullable&lt;int&gt;, so a null input comes out as 0 and 7
            /// comes out as 7. A non-nullable type is rejected, because MakeGenericMethod needs the
            /// base type of a Nullable&lt;T&gt;.
            /// </summary>
            public static Func<object, object> CreateMakeNonNullableDelegate([NotNull] Type value)
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (!value.IsNullable())
                    throw new ArgumentException("Value must be nullable", "value");

                var method = _MakeNonNullableMethod.MakeGenericMethod(value.GetNullableBaseType());
                return method.AsFunc<object, object>();
            }

            /// <summary>
            /// Folds type1 together with each entry of types through the pairwise TryGetCommonType,
            /// left to right, and throws NotSupportedException as soon as one pair has no common
            /// type. For example (object, string) gives object, because object is assignable from
            /// string.
            /// </summary>
            public static Type GetCommonType([NotNull] Type type1, [NotNull] params Type[] types)
            {
                if (type1 == null)
                    throw new ArgumentNullException("type1");

                if (types == null)
                    throw new ArgumentNullException("types");

                if (types.Length == 0)
                    throw new ArgumentEmptyException("types");

                var result = type1;
                foreach (var tempType in types)
                {
                    if (!TryGetCommonType(result, tempType, out result))
                        throw new NotSupportedException();
                }

                return result;
            }

            /// <summary>
            /// Turns a null nullable into default(T) rather than throwing, so a missing value
            /// reaches the converter as 0, false or the zero of its struct.
            /// </summary>
            public static T MakeNonNullable<T>(T? value) where T : struct
            {
                return value.GetValueOrDefault();
            }

            public static T? MakeNullable<T>(T value) where T : struct
            {
                return value;
            }

            /// <summary>
            /// True only when a real conversion is needed. int to object returns false because
            /// object is assignable from int, while int to long returns true because neither type
            /// is assignable from the other.
            /// </summary>
            public static bool NeedsTypeConversion([NotNull] Type from, [NotNull] Type to)
            {
                if (from == null)
                    throw new ArgumentNullException("from");

                if (to == null)
                    throw new ArgumentNullException("to");

                return !(from == to || to.IsAssignableFrom(from));
            }

            /// <summary>
            /// Converts one value now. Same or assignable types pass the value through unchanged.
            /// Otherwise both sides are unwrapped from Nullable&lt;T&gt;, and only conversions to
            /// string or from string are attempted. Any other pair fails: int to long, for example,
            /// finds no string on either side and returns false with a null result.
            /// </summary>
            public static bool TryConvertTo(object value, [NotNull] Type from, [NotNull] Type to, out object result)
            {
                if (from == null)
                    throw new ArgumentNullException("from");

                if (to == null)
                    throw new ArgumentNullException("to");

                if (from == to || to.IsAssignableFrom(from))
                {
                    result = value;
                    return true;
                }

                // Unwrapping both types lets int? to string use the converter for int, so nullable
                // and plain operands take the same string path.
                if (to.IsNullable())
                    to = to.GetNullableBaseType();

                if (from.IsNullable())
                    from = from.GetNullableBaseType();

                // Converting to string is checked before converting from string, so a
                // string-to-string pair that reached this point would use the converter for string
                // in the to-string direction.
                if (to == typeof(string))
                {
                    result = SystemTypeConverter.GetDefault(from).ConvertToInvariantString(value);
                    return true;
                }

                if (from == typeof(string))
                {
                    result = SystemTypeConverter.GetDefault(to).ConvertFromInvariantString((string)value);
                    return true;
                }

                result = null;
                return false;
            }

            /// <summary>
            /// Typed wrapper over the object version. The cast to TOut happens only after a
            /// successful conversion, so a failed attempt returns default(TOut) instead of
            /// throwing.
            /// </summary>
            public static bool TryConvertTo<TOut>(object value, [NotNull] Type from, out TOut result)
            {
                if (from == null)
                    throw new ArgumentNullException("from");

                object tempResult;
                if (TryConvertTo(value, from, typeof(TOut), out tempResult))
                {
                    result = (TOut)tempResult;
                    return true;
                }

                result = default(TOut);
                return false;
            }

            /// <summary>
            /// Reduces a list of operand types to one type, scanning left to right. The current
            /// result is kept when the next type equals it, is assignable to it, or is a string the
            /// converter can turn into it. The result switches to the next type when the current
            /// one is a string convertible to it. Otherwise the whole search fails. With {int,
            /// string} the result stays int, and with {string, int} it becomes int, in both cases
            /// when SystemTypeConverter reports that string converts to int.
            /// </summary>
            public static bool TryGetCommonType([NotNull] Type[] types, out Type result)
            {
                if (types == null)
                    throw new ArgumentNullException("types");

                if (types.Length == 0)
                    throw new ArgumentEmptyException("types");

                result = types[0];
                for (var index = 1; index < types.Length; index++)
                {
                    var tempType = types[index];
                    if (tempType == result || result.IsAssignableFrom(tempType) || tempType == typeof(string) && SystemTypeConverter.CanConvertTo(tempType, result))
                        continue;

                    if (result.IsAssignableFrom(tempType) || result == typeof(string) && SystemTypeConverter.CanConvertTo(result, tempType))
                    {
                        result = tempType;
                    }
                    else
                    {
                        // One unrelated pair is enough to end the scan, so an array like {int,
                        // DateTime} gives no common type even when later entries could have
                        // matched.
                        result = null;
                        break;
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Pairwise rule used by GetCommonType. It prefers the wider type when one is
            /// assignable from the other, and the non-string side when one side is a string the
            /// converter can parse. Anything else has no common type.
            /// </summary>
            private static bool TryGetCommonType([NotNull] Type type1, [NotNull] Type type2, out Type result)
            {
                if (type1 == null)
                    throw new ArgumentNullException("type1");

                if (type2 == null)
                    throw new ArgumentNullException("type2");

                if (type1 == type2)
                    result = type1;
                else if (type1.IsAssignableFrom(type2))
                    result = type1;
                else if (type2.IsAssignableFrom(type1))
                    result = type2;
                else if (type1 == typeof(string) && SystemTypeConverter.CanConvertTo(type1, type2))
                    result = type2;
                else if (type2 == typeof(string) && SystemTypeConverter.CanConvertTo(type2, type1))
                    result = type1;
                else
                    result = null;

                return result != null;
            }

            /// <summary>
            /// Compiled counterpart of TryConvertTo for the parse path. A true return with a null
            /// delegate means no conversion is needed and the caller should use the value as it is.
            /// A non-null delegate converts each value when called.
            /// </summary>
            public static bool TryGetTypeConversionDelegate([NotNull] Type from, [NotNull] Type to, out Func<object, object> result)
            {
                if (from == null)
                    throw new ArgumentNullException("from");

                if (to == null)
                    throw new ArgumentNullException("to");

                if (from == to || to.IsAssignableFrom(from))
                {
                    result = null;
                    return true;
                }

                // A nullable target is reduced to its base type, because a converted base value
                // boxes the same way a nullable holding it would.
                if (to.IsNullable())
                    return TryGetTypeConversionDelegate(from, to.GetNullableBaseType(), out result);

                Func<object, object> convertNonNullable;
                // A nullable source is handled by converting its base type and prefixing the
                // unwrap step. For int? to string the delegate sends null through MakeNonNullable
                // to 0 and then formats it, giving "0".
                if (from.IsNullable() && TryGetTypeConversionDelegate(from.GetNullableBaseType(), to, out convertNonNullable))
                {
                    var makeNonNullable = CreateMakeNonNullableDelegate(from);
                    result = x => convertNonNullable(makeNonNullable(x));
                    return true;
                }

                if (to == typeof(string))
                {
                    // The converter is fetched once, when the delegate is built, and shared by
                    // every call of the returned lambda.
                    var typeConverter = SystemTypeConverter.GetDefault(@from);
                    result = x => typeConverter.ConvertToInvariantString(x);
                    return true;
                }

                if (from == typeof(string))
                {
                    var typeConverter = SystemTypeConverter.GetDefault(to);
                    result = x => typeConverter.ConvertFromInvariantString((string)x);
                    return true;
                }

                result = null;
                return false;
            }

            /// <summary>
            /// Wraps the object-typed delegate with a cast to TOut. When no conversion is needed, a
            /// plain cast is used instead of calling a null delegate.
            /// </summary>
            public static bool TryGetTypeConversionDelegate<TOut>([NotNull] Type from, out Func<object, TOut> result)
            {
                if (from == null)
                    throw new ArgumentNullException("from");

                Func<object, object> conversion;
                if (TryGetTypeConversionDelegate(from, typeof(TOut), out conversion))
                {
                    result = conversion == null
                        ? x => (TOut)x
                        : x => (TOut)conversion(x);

                    return true;
                }

                result = null;
                return false;
            }

            /// <summary>
            /// Same as the one-type-argument form but typed on the input. The value is boxed to
            /// object before the cast because C# does not allow a direct cast between two unrelated
            /// generic parameters.
            /// </summary>
            public static bool TryGetTypeConversionDelegate<TIn, TOut>(out Func<TIn, TOut> result)
            {
                Func<object, object> conversion;
                if (TryGetTypeConversionDelegate(typeof(TIn), typeof(TOut), out conversion))
                {
                    result = conversion == null
                        ? (Func<TIn, TOut>)(x => (TOut)(object)x)
                        : x => (TOut)conversion(x);

                    return true;
                }

                result = null;
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Runs a condition tree once against a single object. It reads each operand straight from
        /// the object's runtime properties and does not compile anything.
        /// </summary>
        private static class EvaluateHelper
        {
            #region Private Fields
            /// <summary>
            /// Comparison predicates on the sign of a Compare result, created the first time each
            /// operator is evaluated and then reused by every later evaluation.
            /// </summary>
            private static Func<int, bool> _caseGreaterThan;
            private static Func<int, bool> _caseGreaterThanEqual;
            private static Func<int, bool> _caseLessThan;
            private static Func<int, bool> _caseLessThanEqual;
            #endregion

            #region Public Members
            /// <summary>
            /// Chooses the overload by the runtime class of condition. A null condition, or a class
            /// none of the four casts match, gives false, which Evaluate reports as
            /// NotSupportedException.
            /// </summary>
            public static bool TryEvaluate(ICondition condition, object value, out bool result)
            {
                result = false;

                {
                    var conditionCollection = condition as ConditionCollection;
                    if (conditionCollection != null)
                        return TryEvaluate(conditionCollection, value, out result);
                }

                {
                    var unaryCondition = condition as UnaryCondition;
                    if (unaryCondition != null)
                        return TryEvaluate(unaryCondition, value, out result);
                }

                {
                    var binaryCondition = condition as BinaryCondition;
                    if (binaryCondition != null)
                        return TryEvaluate(binaryCondition, value, out result);
                }

                {
                    var ternaryCondition = condition as TernaryCondition;
                    if (ternaryCondition != null)
                        return TryEvaluate(ternaryCondition, value, out result);
                }

                return false;
            }
            #endregion

            #region Private Static Methods
            /// <summary>
            /// Combines child results with short-circuiting. The method's return value means every
            /// child visited could be evaluated, and result holds the combined answer. Null
            /// children are skipped.
            /// </summary>
            private static bool TryEvaluate<T>(ConditionCollection conditions, T value, out bool result)
            {
                bool tempResult;
                result = false;
                switch (conditions.LogicalOperator)
                {
                    case LogicalOperator.And:
                        tempResult = true;
                        result = true;
                        // And starts from true and stops at the first false child, so a later
                        // child that cannot be evaluated does not turn a settled false into a
                        // failure.
                        foreach (var tempCondition in conditions.Where(x => x != null))
                        {
                            if (!TryEvaluate(tempCondition, value, out result))
                            {
                                tempResult = false;
                                break;
                            }

                            if (!result)
                            {
                                break;
                            }
                        }
                        break;
                    case LogicalOperator.Or:
                        tempResult = true;
                        result = true;
                        // Or also starts from true, so an empty Or collection, or one holding only
                        // nulls, yields true. It stops at the first true child. When every child
                        // is false, result holds the last child's false.
                        foreach (var tempCondition in conditions.Where(x => x != null))
                        {
                            if (!TryEvaluate(tempCondition, value, out result))
                            {
                                tempResult = false;
                                break;
                            }

                            if (result)
                            {
                                break;
                            }
                        }
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                return tempResult;
            }

            private static bool TryEvaluate(UnaryCondition condition, object value, out bool result)
            {
                switch (condition.ConditionType)
                {
                    // A field whose value is null is read successfully, so an IsNull test on such
                    // a field returns true.
                    case UnaryConditionType.IsNull:
                        return TryEvaluateEqualsNull(condition, value, out result);

                    // Negation runs through TryEvaluateNot, so a field that cannot be read fails
                    // rather than counting as not null.
                    case UnaryConditionType.IsNotNull:
                        return TryEvaluateNot<UnaryCondition, object>(TryEvaluateEqualsNull, condition, value, out result);

                    default:
                        throw new ArgumentOutOfRangeException("condition", string.Format(CultureInfo.InvariantCulture, "Invalid condition type '{0}'", condition.ConditionType));
                }
            }

            /// <summary>
            /// The four ordering cases share TryEvaluateCompare and differ only in the predicate on
            /// Compare's sign. A positive sign means the source sorts after the target, so
            /// GreaterThan with source 5 and target 3 tests 1 &gt; 0 and gives true.
            /// </summary>
            private static bool TryEvaluate(BinaryCondition condition, object value, out bool result)
            {
                switch (condition.ConditionType)
                {
                    case BinaryConditionType.Equal:
                        return TryEvaluateEquals(condition, value, out result);

                    case BinaryConditionType.NotEqual:
                        return TryEvaluateNot<BinaryCondition, object>(TryEvaluateEquals, condition, value, out result);

                    case BinaryConditionType.Like:
                        return TryEvaluateLike(condition, value, out result);

                    case BinaryConditionType.NotLike:
                        return TryEvaluateNot<BinaryCondition, object>(TryEvaluateLike, condition, value, out result);

                    case BinaryConditionType.GreaterThan:
                        return TryEvaluateCompare(condition, value, _caseGreaterThan ?? (_caseGreaterThan = x => x > 0), out result);

                    case BinaryConditionType.GreaterThanEqual:
                        return TryEvaluateCompare(condition, value, _caseGreaterThanEqual ?? (_caseGreaterThanEqual = x => x >= 0), out result);

                    case BinaryConditionType.LessThan:
                        return TryEvaluateCompare(condition, value, _caseLessThan ?? (_caseLessThan = x => x < 0), out result);

                    case BinaryConditionType.LessThanEqual:
                        return TryEvaluateCompare(condition, value, _caseLessThanEqual ?? (_caseLessThanEqual = x => x <= 0), out result);

                    case BinaryConditionType.In:
                        return TryEvaluateIn(condition, value, out result);

                    case BinaryConditionType.NotIn:
                        return TryEvaluateNot<BinaryCondition, object>(TryEvaluateIn, condition, value, out result);

                    default:
                        throw new ArgumentOutOfRangeException("condition", string.Format(CultureInfo.InvariantCulture, "Invalid condition type '{0}'", condition.ConditionType));
                }
            }

            /// <summary>
            /// An unknown ternary type throws InvalidOperationException here, while the unary and
            /// binary overloads throw ArgumentOutOfRangeException.
            /// </summary>
            private static bool TryEvaluate(TernaryCondition condition, object value, out bool result)
            {
                switch (condition.ConditionType)
                {
                    case TernaryConditionType.Between:
                        return TryEvaluateBetween(condition, value, out result);

                    case TernaryConditionType.NotBetween:
                        return TryEvaluateNot<TernaryCondition, object>(TryEvaluateBetween, condition, value, out result);

                    default:
                        throw new InvalidOperationException();
                }
            }

            /// <summary>
            /// Reads source and both bounds, finds one common type for all three, converts each
            /// value to it, and then compares. Any failed read or conversion returns false.
            /// </summary>
            private static bool TryEvaluateBetween(TernaryCondition condition, object value, out bool result)
            {
                var types = new Type[3];
                var inputs = new object[3];
                var temps = new object[3];
                if (GetValueHelper.TryGetValue(condition.Source, value, out inputs[0], out types[0])
                    && GetValueHelper.TryGetValue(condition.Target1, value, out inputs[1], out types[1])
                    && GetValueHelper.TryGetValue(condition.Target2, value, out inputs[2], out types[2]))
                {
                    Type commonType;
                    if (ConversionHelper.TryGetCommonType(types, out commonType) && GetValueHelper.TryGetValueAs(inputs[0], types[0], commonType, out temps[0]) && GetValueHelper.TryGetValueAs(inputs[1], types[1], commonType, out temps[1]) && GetValueHelper.TryGetValueAs(inputs[2], types[2], commonType, out temps[2]))
                    {
                        var comparer = CreateComparer(commonType);
                        // Both bounds are inclusive. Source 5 with bounds 1 and 10 gives
                        // Compare(5, 1) >= 0 and Compare(5, 10) <= 0, so true, and source 10 is
                        // also inside. With bounds 10 and 1 no value passes.
                        result = comparer.Compare(temps[0], temps[1]) >= 0 && comparer.Compare(temps[0], temps[2]) <= 0;
                        return true;
                    }
                }

                result = false;
                return false;
            }

            /// <summary>
            /// Shared by all four ordering operators. The operands are converted to their common
            /// type so that Comparer&lt;T&gt;.Default compares like with like.
            /// </summary>
            private static bool TryEvaluateCompare(BinaryCondition condition, object value, Func<int, bool> predicate, out bool result)
            {
                var types = new Type[2];
                var inputs = new object[2];

                Type commonType;
                var temps = new object[2];
                if (GetValueHelper.TryGetValue(condition.Source, value, out inputs[0], out types[0])
                    && GetValueHelper.TryGetValue(condition.Target, value, out inputs[1], out types[1])
                    && ConversionHelper.TryGetCommonType(types, out commonType)
                    && GetValueHelper.TryGetValueAs(inputs[0], types[0], commonType, out temps[0])
                    && GetValueHelper.TryGetValueAs(inputs[1], types[1], commonType, out temps[1]))
                {
                    var comparer = CreateComparer(commonType);
                    result = predicate(comparer.Compare(temps[0], temps[1]));
                    return true;
                }

                result = false;
                return false;
            }

            /// <summary>
            /// Converts both sides to the common type before object.Equals. An int field holding 5
            /// and a string literal "5" meet at int, so when the converter parses "5" the test is
            /// Equals(5, 5), which is true.
            /// </summary>
            private static bool TryEvaluateEquals(BinaryCondition condition, object value, out bool result)
            {
                var types = new Type[2];
                var inputs = new object[2];

                Type commonType;
                var temps = new object[2];
                if (GetValueHelper.TryGetValue(condition.Source, value, out inputs[0], out types[0])
                    && GetValueHelper.TryGetValue(condition.Target, value, out inputs[1], out types[1])
                    && ConversionHelper.TryGetCommonType(types, out commonType)
                    && GetValueHelper.TryGetValueAs(inputs[0], types[0], commonType, out temps[0])
                    && GetValueHelper.TryGetValueAs(inputs[1], types[1], commonType, out temps[1]))
                {
                    result = object.Equals(temps[0], temps[1]);
                    return true;
                }

                result = false;
                return false;
            }

            /// <summary>
            /// Only the read has to succeed. The reported type is not used, since null is tested
            /// with object.Equals whatever the type.
            /// </summary>
            private static bool TryEvaluateEqualsNull(UnaryCondition condition, object value, out bool result)
            {
                object input;
                Type temp;
                if (GetValueHelper.TryGetValue(condition.Source, value, out input, out temp))
                {
                    result = object.Equals(input, null);
                    return true;
                }

                result = false;
                return false;
            }

            /// <summary>
            /// The target is not converted: a list is searched for the raw source value through
            /// GetContains, and a bool target is the answer itself.
            /// </summary>
            private static bool TryEvaluateIn(BinaryCondition condition, object value, out bool result)
            {
                var types = new Type[2];
                var inputs = new object[2];

                if (GetValueHelper.TryGetValue(condition.Source, value, out inputs[0], out types[0]) && GetValueHelper.TryGetValue(condition.Target, value, out inputs[1], out types[1]))
                {
                    // A string target also takes this branch, because string implements
                    // IEnumerable.
                    var items = inputs[1] as IEnumerable;
                    if (items != null)
                    {
                        result = items.GetContains(inputs[0]);
                        return true;
                    }

                    if (inputs[1] is bool)
                    {
                        result = (bool)inputs[1];
                        return true;
                    }
                }

                result = false;
                return false;
            }

            /// <summary>
            /// Only a Literal target holding a non-empty string pattern is accepted. The source is
            /// read as a string, and the pattern goes through SqlHelper before matching ignores
            /// case.
            /// </summary>
            private static bool TryEvaluateLike(BinaryCondition condition, object value, out bool result)
            {
                var target = condition.Target as Literal;
                string pattern;
                string input;

                if (target != null && GetValueHelper.TryGetLiteralAs(target, out pattern) && !string.IsNullOrEmpty(pattern) && SqlHelper.TryGetLikeRegexPattern(pattern, out pattern) && GetValueHelper.TryGetValueAs(condition.Source, value, out input))
                {
                    result = Regex.IsMatch(input, pattern, RegexOptions.IgnoreCase);
                    return true;
                }

                result = false;
                return false;
            }

            /// <summary>
            /// Negates only a successful result. A failed evaluation stays failed, so NotEqual or
            /// NotIn on an unreadable operand does not become true.
            /// </summary>
            private static bool TryEvaluateNot<TIn1, TIn2>(TryGetValueDelegate<TIn1, TIn2, bool> tryEvaluateDelegate, TIn1 value1, TIn2 value2, out bool result)
            {
                if (tryEvaluateDelegate(value1, value2, out result))
                {
                    result = !result;
                    return true;
                }

                return false;
            }
            #endregion
        }

        /// <summary>
        /// Reads operand values and types for both paths. Field, Literal and literal-list operands
        /// are tested in that order, and a Select operand is never read.
        /// </summary>
        internal static class GetValueHelper
        {
            #region Public Methods
            /// <summary>
            /// GetType and GetValue are throwing versions of the Try methods below and raise
            /// NotSupportedException when those return false.
            /// </summary>
            public static Type GetType<T>(IXsqlValue value)
            {
                Type result;

                if (!TryGetType<T>(value, out result))
                    throw new NotSupportedException();

                return result;
            }

            public static Type GetType(IXsqlValue value, object input)
            {
                Type result;

                if (!TryGetType(value, input, out result))
                    throw new NotSupportedException();

                return result;
            }

            public static object GetValue(IXsqlValue value, object input)
            {
                object result;
                Type resultType;

                if (!TryGetValue(value, input, out result, out resultType))
                    throw new NotSupportedException();

                return result;
            }
            /// <summary>
            /// Reads a field from the Incident type reached through each input's Incident property,
            /// for fields TIn does not hold itself. The property must exist on Incident. A matching
            /// table name without such a property throws NotSupportedException, as does a field
            /// that matches neither.
            /// </summary>
            private static KeyValuePair<Func<T, object>, Type> GetValue2<T>(Field value)
            {

                var result = new KeyValuePair<Func<T, object>, Type>();
                var ticketType = typeof(Incident);
                if (value.Table.Name == ticketType.Name || ticketType.GetProperty(value.Name) != null)
                {
                    Func<T, object> getValueDelegate = null;
                    var temporalProperty = ticketType.GetProperty(value.Name);
                    if (temporalProperty != null)
                    {
                        // The delegate casts each input to Ticket before reading Incident, so
                        // every value passed to it is expected to be a Ticket.
                        result = new KeyValuePair<Func<T, object>, Type>(getValueDelegate ?? (getValueDelegate = delegate(T x) { return temporalProperty.GetValue(((object)x as Ticket).Incident, null); }), temporalProperty.PropertyType);
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                }
                else
                {
                    throw new NotSupportedException();
                }
                return result;
            }

            /// <summary>
            /// Reads now and converts to targetType with TryConvertTo, throwing
            /// NotSupportedException if either step fails.
            /// </summary>
            public static object GetValueAs(IXsqlValue value, Type targetType, object input)
            {
                object result;
                Type resultType;

                if (!TryGetValue(value, input, out result, out resultType))
                    throw new NotSupportedException();

                if (!ConversionHelper.TryConvertTo(result, resultType, targetType, out result))
                    throw new NotSupportedException();

                return result;
            }

            public static T GetValueAs<T>(IXsqlValue value, object input)
            {
                object result;
                Type resultType;

                if (!TryGetValue(value, input, out result, out resultType))
                    throw new NotSupportedException();

                if (!ConversionHelper.TryConvertTo(result, resultType, typeof(T), out result))
                    throw new NotSupportedException();

                return (T)result;
            }

            /// <summary>
            /// Builds a reader and, when needed, a conversion delegate. A null conversion means the
            /// types already agree, and the raw reader is returned unchanged.
            /// </summary>
            public static Func<TIn, object> GetValueAsDelegate<TIn>(IXsqlValue value, Type targetType)
            {
                Func<TIn, object> getValueDelegate;
                Type resultType;
                if (!TryGetValueDelegate(value, out getValueDelegate, out resultType))
                    throw new NotSupportedException();

                Func<object, object> conversion;
                if (!ConversionHelper.TryGetTypeConversionDelegate(resultType, targetType, out conversion))
                    throw new NotSupportedException();

                return conversion == null
                           ? getValueDelegate
                           : (x => conversion(getValueDelegate(x)));
            }

            public static Func<T, object> GetValueDelegate<T>(IXsqlValue value)
            {
                Func<T, object> result;
                Type resultType;

                if (!TryGetValueDelegate(value, out result, out resultType))
                    throw new NotSupportedException();

                return result;
            }

            /// <summary>
            /// Typed form for a known output type. It always composes the reader with the
            /// conversion, which is at least a cast to TOut.
            /// </summary>
            public static Func<TIn, TOut> GetValueDelegate<TIn, TOut>(IXsqlValue value)
            {
                Func<TIn, object> getValueDelegate;
                Type resultType;
                if (!TryGetValueDelegate(value, out getValueDelegate, out resultType))
                    throw new NotSupportedException();

                Func<object, TOut> conversion;
                if (!ConversionHelper.TryGetTypeConversionDelegate(resultType, out conversion))
                    throw new NotSupportedException();

                return x => conversion(getValueDelegate(x));
            }

            /// <summary>
            /// Accepts the literal when its value equals default(T) or already is a T. For T
            /// string, a null value is accepted as null, so callers still need to check for null or
            /// empty text.
            /// </summary>
            public static bool TryGetLiteralAs<T>([NotNull] Literal literal, out T result)
            {
                if (literal == null)
                    throw new ArgumentNullException("literal");

                result = default(T);
                var isValid = false;
                var tempInternalValue = literal.InternalValue;
                if (object.Equals(tempInternalValue, default(T)) || tempInternalValue is T)
                {
                    result = (T)tempInternalValue;
                    isValid = true;
                }
                return isValid;
            }

            /// <summary>
            /// Type-only lookup for the parse path. Fields are resolved against T's own properties
            /// by name, regardless of the field's table.
            /// </summary>
            public static bool TryGetType<T>(IXsqlValue value, out Type valueType)
            {
                {
                    var temporalField = value as Field;
                    if (temporalField != null)
                        return TryGetType<T>(temporalField, out valueType);
                }

                {
                    var temporalValue = value as Literal;
                    if (temporalValue != null)
                        return TryGetType(temporalValue, out valueType);
                }

                {
                    var temporalList = value as IEnumerable<Literal>;
                    if (temporalList != null)
                        return TryGetType(temporalList, out valueType);
                }

                {
                    // A Select gives false here, while TryGetValue and TryGetValueDelegate throw
                    // NotSupportedException for the same operand.
                    if (value is Select)
                    {
                        valueType = null;
                        return false;
                    }
                }

                valueType = null;
                return false;
            }

            /// <summary>
            /// Runtime form of the type lookup: fields are resolved against the actual input
            /// object's class rather than a generic type.
            /// </summary>
            public static bool TryGetType(IXsqlValue value, object input, out Type valueType)
            {
                {
                    var temporalField = value as Field;
                    if (temporalField != null)
                        return TryGetType(temporalField, input, out valueType);
                }

                {
                    var temporalValue = value as Literal;
                    if (temporalValue != null)
                        return TryGetType(temporalValue, out valueType);
                }

                {
                    var temporalList = value as IEnumerable<Literal>;
                    if (temporalList != null)
                        return TryGetType(temporalList, out valueType);
                }

                {
                    if (value is Select)
                    {
                        valueType = null;
                        return false;
                    }
                }

                valueType = null;
                return false;
            }

            /// <summary>
            /// A property missing from T yields a null type and false, which stops TryParseComparer
            /// and TryParseBetween before any delegate is built.
            /// </summary>
            private static bool TryGetType<T>(Field value, out Type valueType)
            {
                var type = typeof(T);
                var prop = type.GetProperty(value.Name);
                valueType = prop != null ? prop.PropertyType : null;
                return valueType != null;
            }

            /// <summary>
            /// input must not be null, because its runtime type is what gets searched for the
            /// property.
            /// </summary>
            private static bool TryGetType(Field value, [NotNull] object input, out Type valueType)
            {
                if (input == null)
                    throw new ArgumentNullException("input");

                var type = input.GetType();
                var prop = type.GetProperty(value.Name);
                valueType = prop != null ? prop.PropertyType : null;
                return valueType != null;
            }

            /// <summary>
            /// A literal with no declared type and a null value has no type here, so the parse path
            /// fails. TryGetValue treats the same literal as typeof(object) and goes on.
            /// </summary>
            private static bool TryGetType(Literal value, out Type valueType)
            {
                valueType = value.Type ?? (value.InternalValue == null ? null : value.InternalValue.GetType());
                return valueType != null;
            }

            /// <summary>
            /// Lists always report IEnumerable whatever their contents, so they never join a common
            /// type with a scalar operand other than object.
            /// </summary>
            private static bool TryGetType(IEnumerable<Literal> value, out Type valueType)
            {
                valueType = typeof(IEnumerable);
                return true;
            }

            /// <summary>
            /// Evaluation-time dispatch. Each overload reports the value together with the type
            /// used for later conversion.
            /// </summary>
            public static bool TryGetValue(IXsqlValue value, object input, out object result, out Type resultType)
            {
                {
                    var temporalField = value as Field;
                    if (temporalField != null)
                        return TryGetValue(temporalField, input, out result, out resultType);
                }

                {
                    var temporalValue = value as Literal;
                    if (temporalValue != null)
                        return TryGetValue(temporalValue, out result, out resultType);
                }

                {
                    var temporalList = value as IEnumerable<Literal>;
                    if (temporalList != null)
                        return TryGetValue(temporalList, out result, out resultType);
                }

                {
                    if (value is Select)
                    {
                        result = null;
                        resultType = null;
                        throw new NotSupportedException("Parsing select condition not supported");
                    }
                }

                result = null;
                resultType = null;
                return false;
            }

            /// <summary>
            /// A property whose value is null is read successfully with a null result. A missing
            /// property fails.
            /// </summary>
            private static bool TryGetValue(Field value, [NotNull] object input, out object result, out Type resultType)
            {
                if (input == null)
                    throw new ArgumentNullException("input");

                var type = input.GetType();
                PropertyInfo prop;
                if (type.TryGetProperty(value.Name, out prop))
                {
                    result = prop.GetValue(input, null);
                    resultType = prop.PropertyType;
                }
                else
                {
                    result = null;
                    resultType = null;
                }

                return resultType != null;
            }

            /// <summary>
            /// Always succeeds. A declared Type wins over the runtime type, and a null value with
            /// no declared type is given typeof(object).
            /// </summary>
            private static bool TryGetValue(Literal value, out object result, out Type resultType)
            {
                result = value.InternalValue;
                resultType = value.Type ?? (result == null ? typeof(object) : result.GetType());
                return true;
            }

            /// <summary>
            /// The list is copied into an array once, and the result is an object array of each
            /// literal's InternalValue, so the In check searches raw stored values.
            /// </summary>
            private static bool TryGetValue(IEnumerable<Literal> value, out object result, out Type resultType)
            {
                result = null;
                var temporalList = value.ToArray();
                if (TryGetType(temporalList, out resultType))
                    result = temporalList.Select(y => y.InternalValue).ToArray();

                resultType = typeof(IEnumerable);
                return resultType != null;
            }

            /// <summary>
            /// Reads a value and returns it as TOut. It converts only when the types are neither
            /// equal nor assignable, and otherwise casts directly.
            /// </summary>
            public static bool TryGetValueAs<TOut>(IXsqlValue value, object dataFramework, out TOut result)
            {
                var isValid = false;
                result = default(TOut);
                object tempResult;
                Type tempResultType;

                if (TryGetValue(value, dataFramework, out tempResult, out tempResultType))
                {
                    if (ConversionHelper.NeedsTypeConversion(tempResultType, typeof(TOut)))
                    {
                        if (ConversionHelper.TryConvertTo(tempResult, tempResultType, out result))
                            isValid = true;
                    }
                    else
                    {
                        result = (TOut)tempResult;
                        isValid = true;
                    }
                }
                return isValid;
            }

            /// <summary>
            /// Converts an already-read value. Matching or assignable types pass the value through,
            /// so the result can be an instance of a subclass of targetType.
            /// </summary>
            public static bool TryGetValueAs(object value, Type sourceType, Type targetType, out object result)
            {
                var isValid = false;
                if (ConversionHelper.NeedsTypeConversion(sourceType, targetType))
                {
                    if (ConversionHelper.TryConvertTo(value, sourceType, targetType, out result))
                        isValid = true;
                }
                else
                {
                    result = value;
                    isValid = true;
                }

                return isValid;
            }

            /// <summary>
            /// Compiled form of TryGetValueAs: a reader, composed with a conversion only when one
            /// is needed. Success is signalled by a non-null delegate, so a failed conversion
            /// leaves null and returns false.
            /// </summary>
            public static bool TryGetValueAsDelegate<TIn>(IXsqlValue value, Type targetType, out Func<TIn, object> result)
            {
                result = null;
                Func<TIn, object> getValueDelegate;
                Type valueType;
                if (TryGetValueDelegate(value, out getValueDelegate, out valueType))
                {
                    if (ConversionHelper.NeedsTypeConversion(valueType, targetType))
                    {
                        Func<object, object> conversion;
                        if (ConversionHelper.TryGetTypeConversionDelegate(valueType, targetType, out conversion))
                            result = x => conversion(getValueDelegate(x));
                    }
                    else
                    {
                        result = getValueDelegate;
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Typed version used for LIKE sources read as string, and the same rules apply. When
            /// no conversion is needed, the raw reader's result is cast to TOut.
            /// </summary>
            public static bool TryGetValueAsDelegate<TIn, TOut>(IXsqlValue value, out Func<TIn, TOut> result)
            {
                Func<TIn, object> getValueDelegate;
                Type valueType;
                Func<TIn, TOut> conditionDelegate = null;
                result = null;
                if (TryGetValueDelegate(value, out getValueDelegate, out valueType))
                {
                    if (ConversionHelper.NeedsTypeConversion(valueType, typeof(TOut)))
                    {
                        Func<object, TOut> conversion;
                        if (ConversionHelper.TryGetTypeConversionDelegate(valueType, out conversion))
                            result = x => conversion(getValueDelegate(x));
                    }
                    else
                    {
                        result = conditionDelegate ?? (conditionDelegate = x => (TOut)getValueDelegate(x));
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Parse-time dispatch. Unlike TryGetValue, the returned delegate defers reading until
            /// it is called with an instance of TIn.
            /// </summary>
            public static bool TryGetValueDelegate<TIn>(IXsqlValue value, out Func<TIn, object> getValueDelegate, out Type valueType)
            {
                {
                    var temporalField = value as Field;
                    if (temporalField != null)
                        return TryGetValueDelegate(temporalField, out getValueDelegate, out valueType);
                }

                {
                    var temporalValue = value as Literal;
                    if (temporalValue != null)
                        return TryGetValueDelegate(temporalValue, out getValueDelegate, out valueType);
                }

                {
                    var temporalList = value as IEnumerable<Literal>;
                    if (temporalList != null)
                        return TryGetValueDelegate(temporalList, out getValueDelegate, out valueType);
                }

                {
                    if (value is Select)
                    {
                        getValueDelegate = null;
                        valueType = null;
                        throw new NotSupportedException("Parsing select condition not supported");
                    }
                }

                getValueDelegate = null;
                valueType = null;
                return false;
            }

            /// <summary>
            /// Builds a reflection reader for a field. The field is read from TIn directly when its
            /// table name equals TIn's class name and TIn has the property. Otherwise it is
            /// redirected through GetValue2 when TIn exposes a property named Incident.
            /// </summary>
            private static bool TryGetValueDelegate<TIn>(Field value, out Func<TIn, object> getValueDelegate, out Type valueType)
            {
                var type = typeof(TIn);
                getValueDelegate = null;
                valueType = null;

                if (value.Table.Name == type.Name && type.GetProperty(value.Name) != null)
                {
                    Func<TIn, object> temporalValue = null;
                    var temporalProperty = type.GetProperty(value.Name);

                    if (temporalProperty != null)
                    {
                        getValueDelegate = temporalValue ?? (temporalValue = delegate(TIn x) { return temporalProperty.GetValue(x, null); });
                        valueType = temporalProperty.PropertyType;
                    }
                    else
                    {
                        throw new NotSupportedException();
                    }
                }
                else
                {
                    // This branch also covers a matching table name with a missing property. If
                    // TIn has no Incident property, no delegate is set and the method returns
                    // false.
                    foreach (var prop in type.GetProperties())
                    {
                        if (prop.Name == "Incident")
                        {
                            var tempResult = GetValue2<TIn>(value);
                            getValueDelegate = tempResult.Key;
                            valueType = tempResult.Value;
                        }
                    }
                }
                return getValueDelegate != null;
            }

            /// <summary>
            /// The literal's value is read once, here, and the delegate returns that captured
            /// value, so later changes to the Literal do not reach an already parsed predicate.
            /// </summary>
            private static bool TryGetValueDelegate<TIn>(Literal value, out Func<TIn, object> getValueDelegate, out Type valueType)
            {
                var internalValue = value.InternalValue;
                getValueDelegate = delegate { return internalValue; };
                valueType = value.Type ?? (internalValue == null ? typeof(object) : internalValue.GetType());
                return true;
            }

            /// <summary>
            /// Unlike the evaluation path, the list is not copied: every call enumerates the
            /// Literal sequence again and projects each InternalValue.
            /// </summary>
            private static bool TryGetValueDelegate<TIn>(IEnumerable<Literal> value, out Func<TIn, object> getValueDelegate, out Type valueType)
            {
                getValueDelegate = delegate { return value.Select(y => y.InternalValue); };
                valueType = typeof(IEnumerable);
                return true;
            }

            /// <summary>
            /// Requires a Literal holding a non-null string and throws NotSupportedException for
            /// anything else, including a null value.
            /// </summary>
            public static string ValueMustBeString(IXsqlValue value)
            {
                var valueLiteral = value as Literal;
                if (valueLiteral == null)
                    throw new NotSupportedException();

                var valueString = valueLiteral.InternalValue as string;
                if (valueString == null)
                    throw new NotSupportedException();

                return valueString;
            }
            #endregion
        }

        /// <summary>
        /// Compiles a condition tree into a Func&lt;T, bool&gt; once, so the reflection and type
        /// decisions happen at parse time and each call only runs the prepared delegates. Operand
        /// types come from T, not from any instance.
        /// </summary>
        private static class PredicateHelper
        {
            #region Private Methods
            /// <summary>
            /// The target is read before the source on each call. A list is searched with default
            /// object equality, and a bool target is returned as the answer. Any other target type
            /// throws when the predicate runs, not when it is parsed.
            /// </summary>
            private static bool In<T>(T source, Func<T, object> getSource, Func<T, object> getTarget)
            {
                bool inResult;
                var target = getTarget(source);
                var src = getSource(source);
                var items = target as IEnumerable;
                if (items != null)
                {
                    // No type conversion happens here, so a boxed 5 of type int is not found in a
                    // list holding 5 of type long, because their Equals compares types as well.
                    inResult = items.Cast<object>().Contains(src);
                }
                else if (target is bool)
                {
                    inResult = (bool)target;
                }
                else
                {
                    throw new InvalidOperationException("Unexpected type");
                }
                return inResult;
            }

            /// <summary>
            /// Builds a converter from a nullable type to its own base type. Null becomes the base
            /// type's default, and the value goes through Convert.ChangeType with the current
            /// culture.
            /// </summary>
            private static bool TryNullableConversion(Type from, Type to, out Func<object, object> typeAs)
            {
                typeAs = null;
                if (from.IsNullable() && from.GetNullableBaseType() == to)
                {
                    var defaultValue = to.GetDefaultValue();
                    typeAs = x => Convert.ChangeType(x ?? defaultValue, to, CultureInfo.CurrentCulture);
                }

                return typeAs != null;
            }
            #endregion

            #region Public Methods
            /// <summary>
            /// Same runtime-class dispatch as EvaluateHelper. A failing branch resets result to
            /// null, so the returned bool and result always agree.
            /// </summary>
            public static bool TryParse<T>(ICondition condition, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    var conditionCollection = condition as ConditionCollection;
                    if (conditionCollection != null)
                    {
                        if (!TryParse(conditionCollection, out result))
                            result = null;
                    }
                    else
                    {
                        var unaryCondition = condition as UnaryCondition;
                        if (unaryCondition != null)
                        {
                            if (!TryParse(unaryCondition, out result))
                                result = null;
                        }
                        else
                        {
                            var binaryCondition = condition as BinaryCondition;
                            if (binaryCondition != null)
                            {
                                if (!TryParse(binaryCondition, out result))
                                    result = null;
                            }
                            else
                            {
                                var ternaryCondition = condition as TernaryCondition;
                                if (ternaryCondition != null)
                                {
                                    if (!TryParse(ternaryCondition, out result))
                                        result = null;
                                }
                            }
                        }
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Compiles every non-null child first, and one failure makes the whole collection
            /// fail. The surviving predicates are then combined with the And or Or helpers.
            /// </summary>
            private static bool TryParse<T>(ConditionCollection conditions, out Func<T, bool> result)
            {
                result = null;
                if (conditions != null)
                {
                    List<Func<T, bool>> predicates = new List<Func<T, bool>>();
                    foreach (var tempCondition in conditions.Where(x => x != null))
                    {
                        Func<T, bool> tempResult;
                        if (!TryParse(tempCondition, out tempResult))
                        {
                            predicates = null;
                            break;
                        }

                        predicates.Add(tempResult);
                    }

                    // A null predicate list marks a failed child. An unknown logical operator
                    // throws only after every child has compiled.
                    if (predicates != null)
                    {
                        switch (conditions.LogicalOperator)
                        {
                            case LogicalOperator.And:
                                result = predicates.And();
                                break;

                            case LogicalOperator.Or:
                                result = predicates.Or();
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                    }
                }

                return result != null;
            }

            /// <summary>
            /// The IsNull and IsNotNull checks here treat a null property value as a match. Direct
            /// evaluation reads a null field the same way.
            /// </summary>
            private static bool TryParse<T>(UnaryCondition condition, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    Func<T, object> getSourceDelegate;
                    Type sourceType;
                    if (GetValueHelper.TryGetValueDelegate(condition.Source, out getSourceDelegate, out sourceType))
                    {
                        Func<T, bool> conditionDelegateIsNull = null;
                        Func<T, bool> conditionDelegateNotIsNull = null;
                        switch (condition.ConditionType)
                        {
                            case UnaryConditionType.IsNull:
                                result = conditionDelegateIsNull ?? (conditionDelegateIsNull = x => object.Equals(getSourceDelegate(x), null));
                                break;

                            case UnaryConditionType.IsNotNull:
                                result = conditionDelegateNotIsNull ?? (conditionDelegateNotIsNull = x => !object.Equals(getSourceDelegate(x), null));
                                break;

                            default:
                                throw new ArgumentOutOfRangeException("condition", string.Format(CultureInfo.InvariantCulture, "Invalid condition type '{0}'", condition.ConditionType));
                        }
                    }
                }

                return result != null;
            }

            /// <summary>
            /// A null binary condition throws ArgumentNullException, unlike the sibling overloads,
            /// which return false. The comparison predicates are created for each parse rather than
            /// cached in fields.
            /// </summary>
            private static bool TryParse<TIn>([NotNull] BinaryCondition condition, out Func<TIn, bool> result)
            {
                if (condition == null)
                    throw new ArgumentNullException("condition");
                Func<int, bool> caseGreaterThan = null;
                Func<int, bool> caseGreaterThanEqual = null;
                Func<int, bool> caseLessThan = null;
                Func<int, bool> caseLessThanEqual = null;
                switch (condition.ConditionType)
                {
                    case BinaryConditionType.Equal:
                        if (!TryParseEquals(condition, out result))
                            result = null;
                        break;

                    case BinaryConditionType.NotEqual:
                        if (!TryParseNot<TIn, BinaryCondition>(TryParseEquals, condition, out result))
                            result = null;
                        break;

                    case BinaryConditionType.Like:
                        if (!TryParseLike(condition, out result))
                            result = null;
                        break;

                    case BinaryConditionType.NotLike:
                        if (!TryParseNot<TIn, BinaryCondition>(TryParseLike, condition, out result))
                            result = null;
                        break;

                    case BinaryConditionType.GreaterThan:
                        if (!TryParseComparer(condition, caseGreaterThan ?? (caseGreaterThan = x => x > 0), out result))
                            result = null;
                        break;

                    case BinaryConditionType.GreaterThanEqual:
                        if (!TryParseComparer(condition, caseGreaterThanEqual ?? (caseGreaterThanEqual = x => x >= 0), out result))
                            result = null;
                        break;

                    case BinaryConditionType.LessThan:
                        if (!TryParseComparer(condition, caseLessThan ?? (caseLessThan = x => x < 0), out result))
                            result = null;
                        break;

                    case BinaryConditionType.LessThanEqual:
                        if (!TryParseComparer(condition, caseLessThanEqual ?? (caseLessThanEqual = x => x <= 0), out result))
                            result = null;
                        break;

                    case BinaryConditionType.In:
                        if (!TryParseIn(condition, out result))
                            result = null;
                        break;

                    case BinaryConditionType.NotIn:
                        if (!TryParseNot<TIn, BinaryCondition>(TryParseIn, condition, out result))
                            result = null;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException("condition", string.Format(CultureInfo.InvariantCulture, "Invalid condition type '{0}'", condition.ConditionType));
                }
                return result != null;
            }

            /// <summary>
            /// Between and NotBetween share TryParseBetween, and the negated form inverts the
            /// compiled predicate instead of rebuilding it.
            /// </summary>
            private static bool TryParse<T>(TernaryCondition condition, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    switch (condition.ConditionType)
                    {
                        case TernaryConditionType.Between:
                            if (!TryParseBetween(condition, out result))
                                result = null;
                            break;

                        case TernaryConditionType.NotBetween:
                            if (!TryParseNot<T, TernaryCondition>(TryParseBetween, condition, out result))
                                result = null;
                            break;

                        default:
                            throw new InvalidOperationException();
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Types are resolved from T, joined into one common type, and each operand gets a
            /// reader that converts to it. If any step fails, no predicate is built.
            /// </summary>
            private static bool TryParseBetween<T>(TernaryCondition condition, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    var types = new Type[3];
                    var getValueAs = new Func < T, object>[3];

                    Type commonType;
                    if (GetValueHelper.TryGetType<T>(condition.Source, out types[0])
                        && GetValueHelper.TryGetType<T>(condition.Target1, out types[1])
                        && GetValueHelper.TryGetType<T>(condition.Target2, out types[2])
                        && ConversionHelper.TryGetCommonType(types, out commonType)
                        && GetValueHelper.TryGetValueAsDelegate(condition.Source, commonType, out getValueAs[0])
                        && GetValueHelper.TryGetValueAsDelegate(condition.Target1, commonType, out getValueAs[1])
                        && GetValueHelper.TryGetValueAsDelegate(condition.Target2, commonType, out getValueAs[2]))
                    {
                        var comparer = CreateComparer(commonType);
                        result = x =>
                        {
                            // The source is read once per call and used for both bound checks,
                            // while each bound is read anew on every call.
                            var commonValue = getValueAs[0](x);
                            return comparer.Compare(commonValue, getValueAs[1](x)) >= 0 &&
                                   comparer.Compare(commonValue, getValueAs[2](x)) <= 0;
                        };
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Compiled counterpart of TryEvaluateCompare. The comparer is created once and
            /// captured, so each call only reads, converts and compares.
            /// </summary>
            private static bool TryParseComparer<T>(BinaryCondition condition, Func<int, bool> predicate, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    var types = new Type[2];
                    var getValueAs = new Func<T, object>[2];

                    Type commonType;
                    if (GetValueHelper.TryGetType<T>(condition.Source, out types[0])
                        && GetValueHelper.TryGetType<T>(condition.Target, out types[1])
                        && ConversionHelper.TryGetCommonType(types, out commonType)
                        && GetValueHelper.TryGetValueAsDelegate(condition.Source, commonType, out getValueAs[0])
                        && GetValueHelper.TryGetValueAsDelegate(condition.Target, commonType, out getValueAs[1]))
                    {
                        var comparer = CreateComparer(commonType);
                        result = x => predicate(comparer.Compare(getValueAs[0](x), getValueAs[1](x)));
                    }
                }

                return result != null;
            }

            /// <summary>
            /// No common-type conversion is done, unlike the evaluation path. An int field holding
            /// 5 compared with the literal "5" runs object.Equals(5, "5"), which is false.
            /// </summary>
            private static bool TryParseEquals<T>(BinaryCondition condition, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    var getValue = new Func<T, object>[2];
                    var types = new Type[2];

                    if (GetValueHelper.TryGetValueDelegate(condition.Source, out getValue[0], out types[0])
                        && GetValueHelper.TryGetValueDelegate(condition.Target, out getValue[1], out types[1]))
                    {
                        result = x => object.Equals(getValue[0](x), getValue[1](x));
                    }
                }

                return result != null;
            }

            private static bool TryParseIn<T>(BinaryCondition condition, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    var getValue = new Func<T, object>[2];
                    var types = new Type[2];

                    if (GetValueHelper.TryGetValueDelegate(condition.Source, out getValue[0], out types[0])
                        && GetValueHelper.TryGetValueDelegate(condition.Target, out getValue[1], out types[1]))
                    {
                        result = x => In(x, getValue[0], getValue[1]);
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Unlike the evaluation path, the pattern is translated and the Regex object is built
            /// once at parse time and reused by every call of the predicate.
            /// </summary>
            private static bool TryParseLike<T>(BinaryCondition condition, out Func<T, bool> result)
            {
                result = null;
                if (condition != null)
                {
                    var target = condition.Target as Literal;
                    string pattern;
                    if (target != null && GetValueHelper.TryGetLiteralAs(target, out pattern) && !string.IsNullOrEmpty(pattern) && SqlHelper.TryGetLikeRegexPattern(pattern, out pattern))
                    {
                        Func<T, string> getValueAsString;
                        if (GetValueHelper.TryGetValueAsDelegate(condition.Source, out getValueAsString))
                        {
                            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
                            result = x => regex.IsMatch(getValueAsString(x));
                        }
                    }
                }

                return result != null;
            }

            /// <summary>
            /// Inverts a compiled predicate only when the inner parse succeeds. A failed inner
            /// parse leaves result null and returns false.
            /// </summary>
            private static bool TryParseNot<TIn, TIn2>(Vellalor.digiTICKET.Utilities.TryGetValueDelegate<TIn2, Func<TIn, bool>> tryParseDelegate, TIn2 value, out Func<TIn, bool> result)
            {
                result = null;
                if (tryParseDelegate != null)
                {
                    Func<TIn, bool> tempResult;
                    result = tryParseDelegate(value, out tempResult) ? x => !tempResult(x) : (Func<TIn, bool>)null;
                }

                return result != null;
            }
            #endregion
        }

        /// <summary>
        /// Translates SQL LIKE wildcards into .NET regular expression syntax for both paths.
        /// </summary>
        private static class SqlHelper
        {
            #region Public Members
            /// <summary>
            /// Anchors the pattern with ^ and $ so the whole input must match. % becomes .* and _
            /// becomes a single dot, and every other character is escaped. For example "a%b_"
            /// becomes "^a.*b.$", which matches "axxbz" but not "ab". It always returns true.
            /// </summary>
            public static bool TryGetLikeRegexPattern([NotNull] string like, out string result)
            {
                if (like == null)
                    throw new ArgumentNullException("like");

                var builder = new StringBuilder();
                builder.Append("^");
                for (var i = 0; i < like.Length; i++)
                {
                    var c = like[i];
                    switch (c)
                    {
                        case '%':
                            builder.Append(".*");
                            break;

                        case '_':
                            builder.Append(".");
                            break;

                        case '[':
                            // A bracket with a closing ] later in the pattern is kept as a
                            // character class. A leading ^ inside it is copied to keep negation,
                            // and the class body is escaped. "[^ab]" stays "[^ab]". The loop index
                            // then jumps to the closing bracket.
                            var nextBracket = like.IndexOf(']', i + 1);
                            if (nextBracket > -1)
                            {
                                builder.Append(c);
                                if (like[i + 1] == '^')
                                {
                                    builder.Append(like[i + 1]);
                                    i = i + 1;
                                }

                                builder.Append(Regex.Escape(like.Substring(i + 1, (nextBracket - i) - 1)));
                                builder.Append(like[nextBracket]);
                                i = nextBracket;
                            }
                            else
                            {
                                // A [ with no later ] is escaped and matched as a literal bracket
                                // character.
                                builder.Append(Regex.Escape(c.ToString()));
                            }
                            break;

                        default:
                            builder.Append(Regex.Escape(c.ToString()));
                            break;
                    }
                }

                builder.Append("$");
                result = builder.ToString();
                return true;
            }
            #endregion
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Fetches Comparer&lt;T&gt;.Default for a type known only at run time through reflection
        /// on the closed generic. Its non-generic IComparer view is what lets Compare take boxed
        /// operands.
        /// </summary>
        private static IComparer CreateComparer(Type type)
        {
            var result = typeof(Comparer<>).MakeGenericType(type).GetProperty("Default").GetValue<IComparer>(null, null);
            if (result == null)
            {
                throw new InvalidOperationException();
            }

            return result;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Evaluates once against value by reading its runtime properties, and throws
        /// NotSupportedException when the tree cannot be evaluated rather than returning false.
        /// </summary>
        public static bool Evaluate<T>(ICondition condition, T value)
        {
            bool result;
            if (!EvaluateHelper.TryEvaluate(condition, value, out result))
                throw new NotSupportedException();

            return result;
        }

        /// <summary>
        /// Compiles the tree against the declared type T and throws NotSupportedException when any
        /// part cannot be compiled. The returned delegate can be reused across many instances.
        /// </summary>
        public static Func<T, bool> Parse<T>(ICondition condition)
        {
            Func<T, bool> result;
            if (!PredicateHelper.TryParse(condition, out result))
                throw new NotSupportedException();

            return result;
        }

        /// <summary>
        /// Passes a null condition through to the dispatcher, which returns false for it.
        /// </summary>
        public static bool TryEvaluate<T>(ICondition condition, T value, out bool result)
        {
            return EvaluateHelper.TryEvaluate(condition, value, out result);
        }

        /// <summary>
        /// A null condition returns false at once, leaving result null without calling the parser.
        /// </summary>
        public static bool TryParse<T>(ICondition condition, out Func<T, bool> result)
        {
            result = null;
            return condition != null && PredicateHelper.TryParse(condition, out result);
        }
        #endregion
    }
}
