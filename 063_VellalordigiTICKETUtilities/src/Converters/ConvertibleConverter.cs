/*
 * Converts values between the primitive IConvertible types, DateTime and string, either at once
 * through the TryConvert overloads or by returning a reusable Func from TryGetConvertDelegate.
 * Every overload tries the same steps in order: if the target already accepts the value or its
 * type, the value passes through unchanged; if the target is object, likewise; otherwise the
 * matching IConvertible method is called with the given format provider. Fifteen targets are
 * handled: bool, char, the eight integer types, float, double, decimal, DateTime and string; any
 * other target yields false. Exceptions thrown by the IConvertible methods are not caught and
 * reach the caller.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Converters
{
    public class ConvertibleConverter
    {
        /// <summary>
        /// Identity conversion shared by the non-generic TryGetConvertDelegate whenever no real
        /// conversion is needed, so those cases allocate no new delegate.
        /// </summary>
        private static Func<object, object> defaultConvert = delegate(object x) { return x; };

        /// <summary>
        /// Checks the runtime value, not a declared type. A null toType yields false, and so does a
        /// null value, even for typeof(object), because success is judged by result != null.
        /// Example: TryConvert("42", typeof(int), null, out r) finds that string is IConvertible,
        /// calls ToInt32 and returns true with r holding a boxed 42.
        /// </summary>
        public static bool TryConvert(object value, Type toType, [CanBeNull] IFormatProvider provider, out object result)
        {
            result = null;

            if (toType != null)
            {
                // Covers exact types, base classes and implemented interfaces, e.g. an int value
                // with typeof(IComparable) is returned as is.
                if (toType.IsInstanceOfType(value))
                {
                    result = value;
                }
                else if (toType == typeof(object))
                {
                    // Reached here only for a null value, since any non-null value is an instance
                    // of object; result stays null, so the method returns false.
                    result = value;
                }
                else
                {
                    IConvertible convertible;

                    // Values that do not implement IConvertible get no conversion attempt, and the
                    // method returns false.
                    if ((convertible = (value as IConvertible)) != null)
                    {
                        // The chain tests exact Type equality, so a target such as an enum type
                        // that the value is not already an instance of matches no branch and
                        // result stays null.
                        if (toType == typeof(bool))
                            result = convertible.ToBoolean(provider);

                        else if (toType == typeof(char))
                            result = convertible.ToChar(provider);

                        else if (toType == typeof(sbyte))
                            result = convertible.ToSByte(provider);

                        else if (toType == typeof(byte))
                            result = convertible.ToByte(provider);

                        else if (toType == typeof(short))
                            result = convertible.ToInt16(provider);

                        else if (toType == typeof(ushort))
                            result = convertible.ToUInt16(provider);

                        else if (toType == typeof(int))
                            result = convertible.ToInt32(provider);

                        else if (toType == typeof(uint))
                            result = convertible.ToUInt32(provider);

                        else if (toType == typeof(long))
                            result = convertible.ToInt64(provider);

                        else if (toType == typeof(ulong))
                            result = convertible.ToUInt64(provider);

                        else if (toType == typeof(float))
                            result = convertible.ToSingle(provider);

                        else if (toType == typeof(double))
                            result = convertible.ToDouble(provider);

                        else if (toType == typeof(decimal))
                            result = convertible.ToDecimal(provider);

                        else if (toType == typeof(DateTime))
                            result = convertible.ToDateTime(provider);

                        else if (toType == typeof(string))
                            result = convertible.ToString(provider);
                    }
                }
            }

            // Success is defined by a non-null result; there is no separate flag for an
            // unsupported target.
            return (result != null);
        }

        /// <summary>
        /// Same steps as the object overload, but the compile-time IConvertible constraint replaces
        /// the runtime cast, so the conversion branches are tried directly on value.
        /// </summary>
        public static bool TryConvert<TIn>(TIn value, Type toType, [CanBeNull] IFormatProvider provider, out object result)
            where TIn : IConvertible
        {
            result = null;

            if (toType != null)
            {
                // IsInstanceOfType takes object, so a value-type TIn is boxed for this test, and a
                // boxed copy is what result holds.
                if (toType.IsInstanceOfType(value))
                {
                    result = value;
                }
                else if (toType == typeof(object))
                {
                    // As in the object overload, this branch is reached for a null reference-type
                    // value, which leaves result null and the method returning false.
                    result = value;
                }
                else if (toType == typeof(bool))
                    result = value.ToBoolean(provider);

                else if (toType == typeof(char))
                    result = value.ToChar(provider);

                else if (toType == typeof(sbyte))
                    result = value.ToSByte(provider);

                else if (toType == typeof(byte))
                    result = value.ToByte(provider);

                else if (toType == typeof(short))
                    result = value.ToInt16(provider);

                else if (toType == typeof(ushort))
                    result = value.ToUInt16(provider);

                else if (toType == typeof(int))
                    result = value.ToInt32(provider);

                else if (toType == typeof(uint))
                    result = value.ToUInt32(provider);

                else if (toType == typeof(long))
                    result = value.ToInt64(provider);

                else if (toType == typeof(ulong))
                    result = value.ToUInt64(provider);

                else if (toType == typeof(float))
                    result = value.ToSingle(provider);

                else if (toType == typeof(double))
                    result = value.ToDouble(provider);

                else if (toType == typeof(decimal))
                    result = value.ToDecimal(provider);

                else if (toType == typeof(DateTime))
                    result = value.ToDateTime(provider);

                else if (toType == typeof(string))
                    result = value.ToString(provider);
            }

            // Unsupported targets fall through with result still null and return false.
            return (result != null);
        }

        /// <summary>
        /// Unlike the other TryConvert overloads, success is tracked by a flag rather than by a
        /// non-null result, so false means only that TOut is unsupported, and a null value
        /// converted to object still returns true with a null result. Example: TryConvert&lt;int,
        /// long&gt;(5, null, out l) fails the is-test, matches typeof(long), calls ToInt64 and
        /// returns true with l = 5.
        /// </summary>
        public static bool TryConvert<TIn, TOut>(TIn value, [CanBeNull] IFormatProvider provider, out TOut result)
            where TIn : IConvertible
        {
            bool success = true;

            result = default(TOut);

            // Taken from the type argument, so toType is never null and needs no check.
            Type toType = typeof(TOut);

            // The is-test is false for a null value.
            if (value is TOut)
            {
                // The double cast through object lets C# convert to a generic TOut: it boxes and
                // then casts or unboxes to exactly TOut. That succeeds here because value is a
                // TOut, and in the branches below because each IConvertible method returns exactly
                // the type that branch tested.
                result = (TOut)(Object)value;
            }
            else if (toType == typeof(object))
            {
                result = (TOut)(Object)value;
            }
            else if (toType == typeof(bool))
                result = (TOut)(Object)value.ToBoolean(provider);

            else if (toType == typeof(char))
                result = (TOut)(Object)value.ToChar(provider);

            else if (toType == typeof(sbyte))
                result = (TOut)(Object)value.ToSByte(provider);

            else if (toType == typeof(byte))
                result = (TOut)(Object)value.ToByte(provider);

            else if (toType == typeof(short))
                result = (TOut)(Object)value.ToInt16(provider);

            else if (toType == typeof(ushort))
                result = (TOut)(Object)value.ToUInt16(provider);

            else if (toType == typeof(int))
                result = (TOut)(Object)value.ToInt32(provider);

            else if (toType == typeof(uint))
                result = (TOut)(Object)value.ToUInt32(provider);

            else if (toType == typeof(long))
                result = (TOut)(Object)value.ToInt64(provider);

            else if (toType == typeof(ulong))
                result = (TOut)(Object)value.ToUInt64(provider);

            else if (toType == typeof(float))
                result = (TOut)(Object)value.ToSingle(provider);

            else if (toType == typeof(double))
                result = (TOut)(Object)value.ToDouble(provider);

            else if (toType == typeof(decimal))
                result = (TOut)(Object)value.ToDecimal(provider);

            else if (toType == typeof(DateTime))
                result = (TOut)(Object)value.ToDateTime(provider);

            else if (toType == typeof(string))
                result = (TOut)(Object)value.ToString(provider);

            else
                success = false;

            // When success is false, result keeps default(TOut).
            return success;
        }

        /// <summary>
        /// Builds a conversion function from a declared source type, so the type checks run once
        /// and the returned delegate can be applied to many values of fromType. A null fromType or
        /// toType yields false. The provider is captured by the delegate and used at every call.
        /// </summary>
        public static bool TryGetConvertDelegate(Type fromType, IFormatProvider provider, Type toType, out Func<object, object> result)
        {
            // Starts null in every call and at most one branch runs, so each matching branch below
            // creates a new delegate.
            Func<object, object> convertDelegate = null;

            result = null;

            if (toType != null && fromType != null)
            {
                // Assignable source types, and any source when the target is object, need no
                // conversion, so the shared identity delegate is returned.
                if (toType.IsAssignableFrom(fromType))
                {
                    result = defaultConvert;
                }
                else if (toType == typeof(object))
                {
                    result = defaultConvert;
                }
                else if (typeof(IConvertible).IsAssignableFrom(fromType))
                {
                    // fromType is only known to implement IConvertible, so each delegate casts its
                    // argument to IConvertible when invoked; an argument that does not implement
                    // it throws InvalidCastException at that call, not here.
                    if (toType == typeof(bool))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToBoolean(provider); }));

                    else if (toType == typeof(char))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToChar(provider); }));

                    else if (toType == typeof(sbyte))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToSByte(provider); }));

                    else if (toType == typeof(byte))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToByte(provider); }));

                    else if (toType == typeof(short))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToInt16(provider); }));

                    else if (toType == typeof(ushort))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToUInt16(provider); }));

                    else if (toType == typeof(int))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToInt32(provider); }));

                    else if (toType == typeof(uint))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToUInt32(provider); }));

                    else if (toType == typeof(long))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToInt64(provider); }));

                    else if (toType == typeof(ulong))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToUInt64(provider); }));

                    else if (toType == typeof(float))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToSingle(provider); }));

                    else if (toType == typeof(double))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToDouble(provider); }));

                    else if (toType == typeof(decimal))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToDecimal(provider); }));

                    else if (toType == typeof(DateTime))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToDateTime(provider); }));

                    else if (toType == typeof(string))
                        result = (convertDelegate ?? (convertDelegate = delegate(object x) { return ((IConvertible)x).ToString(provider); }));
                }
            }

            // Non-IConvertible sources and unsupported targets leave result null and return false.
            return (result != null);
        }

        /// <summary>
        /// Generic form of the delegate factory: the source type is TIn, so the returned Func takes
        /// TIn directly and needs no cast. Example: TryGetConvertDelegate&lt;int&gt;(null,
        /// typeof(string), out f) returns true, and f(7) returns the string "7".
        /// </summary>
        public static bool TryGetConvertDelegate<TIn>(IFormatProvider provider, Type toType, out Func<TIn, object> result)
            where TIn : IConvertible
        {
            Func<TIn, object> convertDelegate = null;

            result = null;

            if (toType != null)
            {
                // Unlike the non-generic overload, the identity case builds a new delegate rather
                // than using defaultConvert, because its parameter type is TIn instead of object;
                // a value-type argument is boxed on return.
                if (toType.IsAssignableFrom(typeof(TIn)))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x; }));

                else if (toType == typeof(object))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x; }));

                else if (toType == typeof(bool))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToBoolean(provider); }));

                else if (toType == typeof(char))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToChar(provider); }));

                else if (toType == typeof(sbyte))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToSByte(provider); }));

                else if (toType == typeof(byte))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToByte(provider); }));

                else if (toType == typeof(short))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToInt16(provider); }));

                else if (toType == typeof(ushort))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToUInt16(provider); }));

                else if (toType == typeof(int))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToInt32(provider); }));

                else if (toType == typeof(uint))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToUInt32(provider); }));

                else if (toType == typeof(long))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToInt64(provider); }));

                else if (toType == typeof(ulong))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToUInt64(provider); }));

                else if (toType == typeof(float))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToSingle(provider); }));

                else if (toType == typeof(double))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToDouble(provider); }));

                else if (toType == typeof(decimal))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToDecimal(provider); }));

                else if (toType == typeof(DateTime))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToDateTime(provider); }));

                else if (toType == typeof(string))
                    result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return x.ToString(provider); }));
            }

            return (result != null);
        }

        /// <summary>
        /// Fully typed factory: both ends are type arguments, so toType comes from typeof(TOut) and
        /// is never null. Example: TryGetConvertDelegate&lt;int, double&gt;(null, out f) matches
        /// typeof(double), and f(3) returns 3.0.
        /// </summary>
        public static bool TryGetConvertDelegate<TIn, TOut>(IFormatProvider provider, out Func<TIn, TOut> result)
            where TIn : IConvertible
        {
            Type toType;
            Func<TIn, TOut> convertDelegate = null;

            result = null;

            toType = typeof(TOut);

            // The (TOut)(object) casts in these delegates box the converted value and cast it back
            // as TOut. This succeeds because each branch runs only when TOut is exactly the type
            // its method returns, or when TIn is assignable to TOut.
            if (toType.IsAssignableFrom(typeof(TIn)))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x; }));

            else if (toType == typeof(object))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x; }));

            else if (toType == typeof(bool))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToBoolean(provider); }));

            else if (toType == typeof(char))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToChar(provider); }));

            else if (toType == typeof(sbyte))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToSByte(provider); }));

            else if (toType == typeof(byte))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToByte(provider); }));

            else if (toType == typeof(short))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToInt16(provider); }));

            else if (toType == typeof(ushort))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToUInt16(provider); }));

            else if (toType == typeof(int))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToInt32(provider); }));

            else if (toType == typeof(uint))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToUInt32(provider); }));

            else if (toType == typeof(long))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToInt64(provider); }));

            else if (toType == typeof(ulong))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToUInt64(provider); }));

            else if (toType == typeof(float))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToSingle(provider); }));

            else if (toType == typeof(double))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToDouble(provider); }));

            else if (toType == typeof(decimal))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToDecimal(provider); }));

            else if (toType == typeof(DateTime))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToDateTime(provider); }));

            else if (toType == typeof(string))
                result = (convertDelegate ?? (convertDelegate = delegate(TIn x) { return (TOut)(object)x.ToString(provider); }));

            // An unsupported TOut, such as an enum type reached from a non-enum TIn, returns false
            // with result null.
            return (result != null);
        }
    }
}
