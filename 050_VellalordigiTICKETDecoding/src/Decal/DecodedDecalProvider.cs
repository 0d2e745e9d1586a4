/*
 * Creates decal objects either from a parsed decal record or from a bare decal number string. The
 * object-typed interface methods cast their argument to the record dictionary and forward to the
 * record overload, so the string overload is reached only by a direct call. A null record, or a
 * null or empty string, gives false and a null result.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Decal {
    public class DecodedDecalProvider : IAssociatedItemProvider<IReadOnlyDictionary<DecalField, IParsedValue>, IDecodedDecal>, IAssociatedItemProvider<string, IDecodedDecal> {
        /// <summary>
        /// A null argument casts to a null dictionary and yields false. An argument that is not
        /// such a dictionary throws InvalidCastException.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
            IDecodedDecal decal;
            result = this.TryGetItem((IReadOnlyDictionary<DecalField, IParsedValue>)value, out decal) ? decal : null;
            return result != default(object);
        }

        bool IAssociatedItemProvider<IDecodedDecal>.TryGetItem(object value, out IDecodedDecal result) {
            return this.TryGetItem((IReadOnlyDictionary<DecalField, IParsedValue>)value, out result);
        }

        public bool TryGetItem(IReadOnlyDictionary<DecalField, IParsedValue> value, out IDecodedDecal result) {
            result = value != default(IReadOnlyDictionary<DecalField, IParsedValue>) ? new DecodedDecal(value) : default(IDecodedDecal);
            return result != default(IDecodedDecal);
        }

        public bool TryGetItem(string value, out IDecodedDecal result) {
            result = !string.IsNullOrEmpty(value) ? new DecodedDecal(value) : default(IDecodedDecal);
            return result != default(IDecodedDecal);
        }

        internal class DecodedDecal : IDecodedDecal {
            public DecodedDecal(IReadOnlyDictionary<DecalField, IParsedValue> parsedRecord) {
                string decalNumberString;
                // If the record has no usable DecalNumber entry, DecalNumber stays null, but the
                // object is still created and TryGetItem still returns true.
                if (parsedRecord.TryGetParsedValue(DecalField.DecalNumber, out decalNumberString)) {
                    this.DecalNumber = decalNumberString;
                }
            }

            public DecodedDecal(string decalNumber) {
                this.DecalNumber = decalNumber;
            }

            /// <summary>
            /// Name, StudentId and Tag have public setters and are never assigned in this file, so
            /// callers must fill them in after construction.
            /// </summary>
            public string DecalNumber { get; set; }

            // Only the decal number is read from a decal record.
            public Name.IDecodedName Name { get; set; }

            public string StudentId { get; set; }

            public string Tag { get; set; }
        }
    }
}
