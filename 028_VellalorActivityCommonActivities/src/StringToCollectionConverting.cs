/*
 * Splits the "String" source on Seperator and writes the resulting array to the "Collection"
 * target; without a source value nothing is written.
 */
using System;
using System.Text;

using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.Common.Activities
{
    public class StringToCollectionConverting : Instantiables.Activity
    {
        private const String INPUT_STRING = "String";
        private const String OUTPUT_COLLECTION = "Collection";
        private const Char DEFAULT_SEPERATOR = ',';

        public Encoding Encoding { get; set; }
        public Char Seperator { get; set; }

        public StringToCollectionConverting()
        {
            Encoding = VellalorEncoding.Default;
            Seperator = DEFAULT_SEPERATOR;
        }

        protected override void OnInvoke()
        {
            if (this.TryGetSourceValue<String>(INPUT_STRING, out var str))
            {
                // Empty parts are kept and nothing is trimmed, so "a, b,,c" with ',' gives "a", "
                // b", "" and "c".
                var asCollection = str.Split(Seperator);
                this.SetTargetValue(OUTPUT_COLLECTION, asCollection);
            }
        }
    }
}
