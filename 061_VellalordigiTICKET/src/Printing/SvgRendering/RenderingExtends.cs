/*
 * Adds stream writes for whole byte arrays and encoded strings, and inserts a sequence into a
 * list.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Vellalor.digiTICKET.Printing.SvgRendering
{
    internal static class RenderingExtends
    {
        public static void Write(this Stream stream, byte[] value)
        {
            stream.Write(value, 0, value.Length);
        }

        public static void Write(this Stream stream, string value, Encoding encoding)
        {
            stream.Write(encoding.GetBytes(value));
        }

        public static void InsertRange<T>(this IList<T> list, int index, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                // Advancing the index keeps source order: inserting a and b at 2 puts them at 2
                // and 3.
                list.Insert(index++, item);
            }
        }
    }
}
