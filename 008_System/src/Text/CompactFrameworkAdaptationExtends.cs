using System;
using System.Text;

namespace System.Text
{

    /// <summary>
    /// 紧凑框架适配扩展方法。
    /// </summary>
    public static class CompactFrameworkAdaptationExtends
    {

        /// <summary>
        /// 返回 byte[] 数组指定字节的字符串形式。
        /// </summary>
        /// <param name="source">Encoding 字符编码的规范名称。</param>
        /// <param name="value">包含要解码的字符序列的 byte[] 数组。</param>
        /// <returns>指定的字节序列转换而成的 string。</returns>
        /// <exception cref="System.ArgumentNullException"></exception>
        public static string GetString(this Encoding source, byte[] value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Decodes the whole array, offset 0 through value.Length, with the three-argument
            // overload. Both null checks run first so the exception names the argument that was
            // null.
            return source.GetString(value, 0, value.Length);
        }

    }

}
