using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    internal static class ClosestMatchExtends
    {
        /// <summary>
        /// The item whose key lies nearest the value by the given distance; the first such item
        /// on a tie, default when there are none.
        /// </summary>
        public static T ClosestMatch<T>(this IEnumerable<T> source, Func<T, float> keySelector, float value, Func<float, float, float> distance)
        {
            return source.OrderBy(x => distance(keySelector(x), value)).FirstOrDefault();
        }
    }
}
