using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Utilities;

namespace Decoding.Tests
{
    /// <summary>
    /// Decodes scans as the field app's scanner manager does; the customer is in Montana, so the
    /// Montana registration decoder is among the decoders found.
    /// </summary>
    internal static class Scans
    {
        static Scans()
        {
            Configuration.FromXml(new StringReader("<Configuration><Customer><State>MT</State></Customer></Configuration>"));
        }

        public static T Decode<T>(string scan) where T : class, IDecodedObject
        {
            IEnumerable<IDecodedObject> result;
            return DecoderManager.TryDecode(digiTICKETEncoding.Default.GetBytes(scan), digiTICKETEncoding.Default, out result)
                ? result.OfType<T>().FirstOrDefault() : null;
        }
    }
}
