/*
 * Maps one indexed part of a pipe-separated string to its own value and joins the parts back into
 * one string. Reading splits the value with PipeParser and picks the part at PartIndex; combining
 * trims empty trailing parts before joining them with '|'.
 */
using System.Linq;
using System.Collections.Generic;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Modules.Modules.InputElements;

namespace Vellalor.digiTICKET.Modules.Modules.TypeConverters
{
    public class PipeParsingConverter : ManyStringsToOneConverter
    {
        public PipeParsingConverter([NotNull] IInputElement context, int itemIndex)
            : this(context, (IndexPart)itemIndex)
        {
        }

        public PipeParsingConverter([NotNull] IInputElement context, IndexPart part)
            : base(context, part)
        {
        }

        #region ManyStringsToOneConverter Members

        protected override string GetCurrentPartValue(string value)
        {
            var values = PipeParser.Parse(value);
            int index = PartIndex;
            // Returns null when the parsed array has no element at this part's index.
            return values.Length > index ? values[index] : null;
        }

        protected override string GetCombineValue(string[] values)
        {
            List<string> list = values.ToList();
            // Only trailing empties are removed: ["a", "", "b", "", null] joins to "a||b", and an
            // input made only of empties gives null.
            while (list.Count > 0 && string.IsNullOrEmpty(list[list.Count - 1]))
            {
                list.RemoveAt(list.Count - 1);
            }
            return list.Count > 0 ? string.Join("|", list.ToArray()) : null;
        }

        #endregion ManyStringsToOneConverter Members
    }
}
