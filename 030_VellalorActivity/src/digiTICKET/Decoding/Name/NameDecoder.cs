/*
 * Exposes name decoding through the IDecoder interface at last-resort priority and as static
 * helpers. Byte input is decoded to text with the given encoding. Text goes through the static
 * TryDecode, which runs NameContextDecoder over a new NameContext, and a success is wrapped as a
 * one-item sequence.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Vellalor.Activity.digiTICKET.Utilities.Attributes;

namespace Vellalor.Activity.digiTICKET.Decoding.Name
{
    [IsValid(false)]
    public class NameDecoder : IDecoder
    {
        public bool IsInitialized { get; private set; }

        public DecoderPriorities Priority { get { return DecoderPriorities.LastResort; } }

        /// <summary>
        /// Only sets the flag; no other state is prepared, so repeated calls have no further
        /// effect.
        /// </summary>
        public void Initialize()
        {
            if (!IsInitialized) { IsInitialized = true; }
        }

        /// <summary>
        /// Null or empty bytes or a null encoding return false with result null; otherwise the
        /// whole array is decoded to text.
        /// </summary>
        public bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result)
        {
            result = null;
            return (value != null && value.Length > 0 && encoding != null && TryDecode(encoding.GetString(value, 0, value.Length), out result));
        }

        /// <summary>
        /// Calls the static overload, which is chosen by its IDecodedName out parameter; on failure
        /// decodedObjects stays null.
        /// </summary>
        public bool TryDecode(string value, out IEnumerable<IDecodedObject> decodedObjects)
        {
            decodedObjects = null;
            IDecodedName result;
            if (TryDecode(value, out result))
            {
                decodedObjects = new[] { result };
            }
            return (decodedObjects != null && decodedObjects.Any());
        }

        public static IDecodedName Decode(string value)
        {
            Debug.WriteLine("{0}.Decode('{1}')", typeof(NameDecoder).Name, value);
            // Uses ForceDecode rather than TryDecode, so the outcome on undecodable text depends
            // on ForceDecode.
            return new NameContextDecoder().ForceDecode(new NameContext(value));
        }

        /// <summary>
        /// A Name is returned only when NameContextDecoder.TryDecode succeeds; otherwise result is
        /// null and false is returned.
        /// </summary>
        public static bool TryDecode(string fullName, out IDecodedName result) { result = new NameContextDecoder().TryDecode(new NameContext(fullName), out Name name) ? name : null; return result != null; }

    }
}
