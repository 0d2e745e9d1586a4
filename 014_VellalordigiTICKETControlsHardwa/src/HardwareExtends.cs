using System;
using System.Text;

namespace Vellalor.digiTICKET.Controls.Hardware
{
    /// <summary>
    /// Byte-array helpers the device drivers use on the replies and scans they read.
    /// </summary>
    internal static class HardwareExtends
    {
        public static T[] SubArray<T>(this T[] source, int startIndex)
        {
            return source.SubArray(startIndex, source.Length - startIndex);
        }

        public static T[] SubArray<T>(this T[] source, int startIndex, int length)
        {
            var result = new T[length];
            Array.Copy(source, startIndex, result, 0, length);
            return result;
        }

        /// <summary>
        /// True when value appears in source as a run of bytes.
        /// </summary>
        public static bool Contains(this byte[] source, byte[] value)
        {
            for (var i = 0; i + value.Length <= source.Length; i++)
            {
                var j = 0;
                while (j < value.Length && source[i + j] == value[j])
                {
                    j++;
                }
                if (j == value.Length)
                {
                    return true;
                }
            }
            return false;
        }

        public static bool Contains(this byte[] source, string value, Encoding encoding)
        {
            return source.Contains(encoding.GetBytes(value));
        }
    }
}
