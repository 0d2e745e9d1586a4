/*
 * Adapts a decoder that yields one object to the sequence-based contract. Null or empty bytes, or
 * a null encoding, return false without calling the typed TryDecode. A success wraps the object in
 * a one-element array.
 */
using System.Collections.Generic;
using System.Text;

namespace Vellalor.digiTICKET.Decoding {
	public abstract class Decoder<TDecoder, TDecodedObject> : Decoder<TDecoder>
		where TDecoder : IDecoder
		where TDecodedObject : class, IDecodedObject {
		protected abstract bool TryDecode(byte[] value, Encoding encoding, out TDecodedObject result);

		protected sealed override bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result) {
			result = null;
			if (value != null && value.Length > 0 && encoding != null) {
				TDecodedObject decodedObject;
				if (TryDecode(value, encoding, out decodedObject)) {
					result = new IDecodedObject[] { decodedObject };
				}
			}
			return result != null;
		}
	}
}
