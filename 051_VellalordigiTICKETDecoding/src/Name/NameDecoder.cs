/*
 * Decodes a person's name from bytes or text as a last-resort decoder. The work itself goes to
 * NameContextDecoder, run over a NameContext built from the input. The byte overload turns the
 * bytes into text with the given encoding and passes that on. The string overload wraps the single
 * decoded name in a one-item sequence. Initialize only sets the IsInitialized flag once.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Decoding.Name
{
    [IsValid(false)]
    public class NameDecoder : IDecoder
    {
        public bool IsInitialized { get; private set; }

        public DecoderPriorities Priority
        {
            get
            {
                return DecoderPriorities.LastResort;
            }
        }

        public void Initialize()
        {
            if (!IsInitialized)
            {
                IsInitialized = true;
            }
        }

        public bool TryDecode(byte[] value, System.Text.Encoding encoding, out IEnumerable<IDecodedObject> result)
        {
            result = null;

            // Null or empty bytes, or a null encoding, give false with a null result before any
            // text is decoded.
            return value != null && value.Length > 0 && encoding != null && TryDecode(encoding.GetString(value, 0, value.Length), out result);
        }

        public bool TryDecode(string value, out IEnumerable<IDecodedObject> decodedObjects)
        {
            decodedObjects = null;
            IDecodedName decodedName;
            if (TryDecode(value, out decodedName))
            {
                decodedObjects = new[] { decodedName };
            }
            return decodedObjects != null && decodedObjects.Any();
        }

        public static IDecodedName Decode(string value)
        {
            DebugX.WriteLine("{0}.Decode('{1}')", typeof(NameDecoder).Name, value);
            // Unlike TryDecode, this goes through ForceDecode, so it has no failure flag to
            // report.
            return new NameContextDecoder().ForceDecode(new NameContext(value));
        }

        public static bool TryDecode(string fullName, out IDecodedName result)
        {
            Name name;
            result = (new NameContextDecoder().TryDecode(new NameContext(fullName), out name))
                         ? name
                         : null;
            return result != null;
        }
    }
}
