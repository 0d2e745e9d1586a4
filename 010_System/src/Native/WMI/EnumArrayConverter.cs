/*
 * Turns ushort arrays into arrays of T by boxing each value and unboxing it as T. A member-less
 * marker attribute is declared alongside.
 */
using System;
using System.Management;

namespace System.Native.WMI
{
    internal static class EnumArrayConverter
    {
        public static T[] Convert<T>(ushort[] value)
        {
            T[] result;
            // TryConvert returns true in every case, so null here means only that the input was
            // null.
            return TryConvert(value, out result) ? result : null;
        }

        public static bool TryConvert<T>(ushort[] value, out T[] result)
        {
            if (value == null)
                result = null;
            else
            {
                result = new T[value.Length];
                for (var i = 0; i < value.Length; i++)
                    result[i] = (T)(object)value[i];
            }

            return true;
        }
    }

    public class DynamicAttribute : Attribute
    {
        public DynamicAttribute() { }
    }
}
