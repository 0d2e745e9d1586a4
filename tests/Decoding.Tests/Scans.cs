using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vellalor.digiTICKET.Configuration;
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
            // Errors the decoders hand to ExceptionHandler (the ID parser's licence start) are taken here, not shown in a message box.
            ExceptionHandler.ErrorOccurred += (sender, e) => e.Handled = true;
        }

        public static T Decode<T>(string scan) where T : class, IDecodedObject
        {
            IEnumerable<IDecodedObject> result;
            return DecoderManager.TryDecode(digiTICKETEncoding.Default.GetBytes(scan), digiTICKETEncoding.Default, out result)
                ? result.OfType<T>().FirstOrDefault() : null;
        }
    }
}
