/*
 * Reads a byte array from the sequence's "Bytes" source, decodes it with the instance's Encoding
 * and writes the text to the "String" target; when no byte source is available, nothing is written
 * and the invocation simply returns.
 */
using System;
using System.Text;

using Vellalor.Activity.Instantiables;
using Vellalor.Activity.Utils.Encoding;

namespace Vellalor.Activity.Common.Activities
{
    public class BytesToStringConverting : Instantiables.Activity
    {
        private const string INPUT_BYTES = "Bytes";
        private const string OUTPUT_STRING = "String";

        public Encoding Encoding { get; set; }

        public BytesToStringConverting() => Encoding = VellalorEncoding.Default;

        protected override void OnInvoke()
        {
            if (this.TryGetSourceValue<Byte[]>(INPUT_BYTES, out var bytes))
            {
                // Uses the Encoding property, which defaults to VellalorEncoding.Default but can be
                // swapped per instance.
                String asString = Encoding.GetString(bytes);
                this.SetTargetValue(OUTPUT_STRING, asString);
            }
        }
    }
}
