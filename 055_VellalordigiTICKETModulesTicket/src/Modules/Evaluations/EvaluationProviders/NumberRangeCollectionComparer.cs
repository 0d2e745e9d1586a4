using System.Collections;
using System.Linq;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.EvaluationProviders
{
    /// <summary>
    /// Orders number range collections by their ranges in turn; a shorter collection that agrees
    /// so far comes first, and null comes first.
    /// </summary>
    public class NumberRangeCollectionComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            var left = x as NumberRangeCollection;
            var right = y as NumberRangeCollection;
            if (ReferenceEquals(left, right)) return 0;
            if (left == null) return -1;
            if (right == null) return 1;
            var result = left.Zip(right, (a, b) => a.CompareTo(b)).FirstOrDefault(c => c != 0);
            return result != 0 ? result : left.Count.CompareTo(right.Count);
        }
    }
}
