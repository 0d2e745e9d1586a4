using System.Collections.ObjectModel;
using System.Linq;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes
{
    /// <summary>
    /// The number ranges of a custom lookup item, for example the block numbers of a street segment.
    /// </summary>
    public class NumberRangeCollection : Collection<NumberRange>
    {
        public bool Contains(int value)
        {
            return this.Any(x => x == value);
        }
    }
}
