/*
 * Tries to convert an arbitrary object to a requested type without throwing on conversion
 * failures. TryCast<T> wraps the private TryCast, which first accepts the value unchanged (object
 * targets, nulls for nullable or reference types, values already of the type). Otherwise it turns
 * enumerables into arrays through ConvertIEnumerable, or converts IConvertible values through a
 * delegate from GetConvertibleConversion. Only the fifteen primitive, DateTime and string targets
 * in _ConvertibleTargetTypes can be converted; format, overflow and cast errors become a false
 * return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Vellalor.Activity.Utils
{
    public static class TypeHelper
    {
        /// <summary>
        /// Must stay in step with the branches of GetConvertibleConversion:
        /// IsDefaultConvertibleTargetType checks this list so that the later delegate lookup never
        /// reaches its throwing else.
        /// </summary>
        private static readonly Type[] _ConvertibleTargetTypes = new Type[] { typeof(bool), typeof(char), typeof(sbyte), typeof(byte), typeof(short), typeof(ushort), typeof(int), typeof(uint), typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(decimal), typeof(DateTime), typeof(string) };

        /// <summary>
        /// Each element is cast with Cast&lt;T&gt; before ChangeType, so elements must already be
        /// of the target element type, except for long targets whose elements are converted; for
        /// example an int array cannot become a double array this way and throws
        /// InvalidCastException when the array is built.
        /// </summary>
        private static object ConvertIEnumerable(object value, Type toType)
        {
            object myReturn;
            if (toType == typeof(bool))
            {
                myReturn = ((IEnumerable)value).Cast<bool>().Select(x => (bool)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(char))
            {
                myReturn = ((IEnumerable)value).Cast<char>().Select(x => (char)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(sbyte))
            {
                myReturn = ((IEnumerable)value).Cast<sbyte>().Select(x => (sbyte)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(byte))
            {
                myReturn = ((IEnumerable)value).Cast<byte>().Select(x => (byte)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(short))
            {
                myReturn = ((IEnumerable)value).Cast<short>().Select(x => (short)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(ushort))
            {
                myReturn = ((IEnumerable)value).Cast<ushort>().Select(x => (ushort)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(int))
            {
                myReturn = ((IEnumerable)value).Cast<int>().Select(x => (int)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(uint))
            {
                myReturn = ((IEnumerable)value).Cast<uint>().Select(x => (uint)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(long))
            {
                // Unlike the other branches, elements are taken as object and converted by
                // ChangeType, so an int array or a List<int> becomes a long[], e.g. {1, 2} gives
                // new long[] {1, 2}.
                myReturn = ((IEnumerable)value).Cast<object>().Select(x => (long)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(ulong))
            {
                myReturn = ((IEnumerable)value).Cast<ulong>().Select(x => (ulong)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(float))
            {
                myReturn = ((IEnumerable)value).Cast<float>().Select(x => (float)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(double))
            {
                myReturn = ((IEnumerable)value).Cast<double>().Select(x => (double)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(decimal))
            {
                myReturn = ((IEnumerable)value).Cast<decimal>().Select(x => (decimal)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(DateTime))
            {
                myReturn = ((IEnumerable)value).Cast<DateTime>().Select(x => (DateTime)Convert.ChangeType(x, toType)).ToArray();
            }
            else if (toType == typeof(string))
            {
                myReturn = ((IEnumerable)value).Cast<string>().Select(x => (string)Convert.ChangeType(x, toType)).ToArray();
            }
            else
            {
                // Element types outside the supported list throw, which the bool TryCast turns
                // into false.
                throw new InvalidOperationException();
            }
            return myReturn;
        }

        /// <summary>
        /// Picks the IConvertible method for the target and returns it as a delegate, so TryCast
        /// can call it inside its own try block; Nullable&lt;T&gt; targets are unwrapped first, so
        /// int? maps to ToInt32.
        /// </summary>
        private static Func<IConvertible, IFormatProvider, object> GetConvertibleConversion(Type toType)
        {
            if (toType.IsGenericType && toType.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                toType = Nullable.GetUnderlyingType(toType);
            }

            Func<IConvertible, IFormatProvider, object> myReturn;

            if (toType == typeof(bool))
            {
                myReturn = (x, y) => x.ToBoolean(y);
            }
            else if (toType == typeof(char))
            {
                myReturn = (x, y) => x.ToChar(y);
            }
            else if (toType == typeof(sbyte))
            {
                myReturn = (x, y) => x.ToSByte(y);
            }
            else if (toType == typeof(byte))
            {
                myReturn = (x, y) => x.ToByte(y);
            }
            else if (toType == typeof(short))
            {
                myReturn = (x, y) => x.ToInt16(y);
            }
            else if (toType == typeof(ushort))
            {
                myReturn = (x, y) => x.ToUInt16(y);
            }
            else if (toType == typeof(int))
            {
                myReturn = (x, y) => x.ToInt32(y);
            }
            else if (toType == typeof(uint))
            {
                myReturn = (x, y) => x.ToUInt32(y);
            }
            else if (toType == typeof(long))
            {
                myReturn = (x, y) => x.ToInt64(y);
            }
            else if (toType == typeof(ulong))
            {
                myReturn = (x, y) => x.ToUInt64(y);
            }
            else if (toType == typeof(float))
            {
                myReturn = (x, y) => x.ToSingle(y);
            }
            else if (toType == typeof(double))
            {
                myReturn = (x, y) => x.ToDouble(y);
            }
            else if (toType == typeof(decimal))
            {
                myReturn = (x, y) => x.ToDecimal(y);
            }
            else if (toType == typeof(DateTime))
            {
                myReturn = (x, y) => x.ToDateTime(y);
            }
            else if (toType == typeof(string))
            {
                myReturn = (x, y) => x.ToString(y);
            }
            else
            {
                throw new InvalidOperationException();
            }

            return myReturn;
        }

        /// <summary>
        /// Unwraps Nullable&lt;T&gt; before the lookup, so int? counts as convertible because int
        /// is listed.
        /// </summary>
        private static bool IsDefaultConvertibleTargetType(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                type = Nullable.GetUnderlyingType(type);
            }
            return Array.IndexOf(_ConvertibleTargetTypes, type) > -1;
        }

        /// <summary>
        /// The checks run in a fixed order: object target, null value, already-an-instance, then
        /// enumerable or IConvertible conversion; only the last two create a new object, and result
        /// starts as the original value.
        /// </summary>
        private static bool TryCast(Type source, object value, out object result)
        {
            if (source == null) throw new ArgumentNullException("source");
            result = value;
            bool myReturn;
            if (source == typeof(object))
            {
                // Any value, including null, passes through unchanged when the target is object.
                myReturn = true;
            }
            else if (value == null)
            {
                // Null is accepted only where the target can hold it: string or int? gives true,
                // int gives false.
                myReturn = !source.IsValueType || (source.IsGenericType && source.GetGenericTypeDefinition() == typeof(Nullable<>));
            }
            else if (source.IsInstanceOfType(value))
            {
                // No conversion is done; result keeps the same reference as value.
                myReturn = true;
            }
            else
            {
                var valueAsConvertible = value as IConvertible;
                if (valueAsConvertible == null)
                {
                    // GetElementType is non-null for array targets, so a non-IConvertible
                    // enumerable can only be turned into an array such as int[], never into a List
                    // or other collection.
                    var sourceElementType = source.GetElementType();
                    if (value is System.Collections.IEnumerable && sourceElementType != null)
                    {
                        try
                        {
                            // ConvertIEnumerable throws InvalidOperationException for unsupported
                            // element types and InvalidCastException for mismatched elements; each
                            // failure maps to false while result still holds the original value.
                            result = ConvertIEnumerable(value, sourceElementType);
                            myReturn = true;
                        }
                        catch (InvalidOperationException) { myReturn = false; }
                        catch (InvalidCastException) { myReturn = false; }
                        catch (FormatException) { myReturn = false; }
                        catch (OverflowException) { myReturn = false; }
                    }
                    else
                    {
                        myReturn = false;
                    }
                }
                else if (IsDefaultConvertibleTargetType(source))
                {
                    try
                    {
                        // Cannot hit the InvalidOperationException branch because
                        // IsDefaultConvertibleTargetType has already confirmed the type is
                        // supported.
                        var conversion = GetConvertibleConversion(source);
                        // A null format provider lets the IConvertible implementation use its
                        // default culture; e.g. "12" to int gives 12, "abc" raises FormatException
                        // and int 300 to byte raises OverflowException, both ending as false.
                        result = conversion(valueAsConvertible, null);
                        myReturn = true;
                    }
                    catch (FormatException) { myReturn = false; }
                    catch (OverflowException) { myReturn = false; }
                    catch (InvalidCastException) { myReturn = false; }
                }
                else
                    myReturn = false;
            }
            return myReturn;
        }

        /// <summary>
        /// Attempts to cast the specified value to a value of the specified type.
        /// </summary>
        /// <typeparam name="T">The target type to cast the value to.</typeparam>
        /// <param name="value">A value to cast.</param>
        /// <param name="result">Receives the result of the cast.</param>
        /// <returns>Returns <b>true</b> if the cast succeeded; otherwise <b>false</b>.</returns>
        public static bool TryCast<T>(object value, out T result)
        {
            bool myReturn;
            object myResult;
            if (TryCast(typeof(T), value, out myResult))
            {
                // The unboxing cast works for every success path: the value was already a T, is
                // null for a type that allows it, or is the boxed result of a conversion to T or
                // to T's underlying type for Nullable<T>.
                result = (T)myResult;
                myReturn = true;
            }
            else
            {
                // On failure the caller gets default(T), not the partly processed value.
                result = default(T);
                myReturn = false;
            }
            return myReturn;
        }
    }
}
