/*
 * Orders decoders by Priority, with null sorting before any decoder and the same instance
 * comparing as equal.
 */
using System.Collections.Generic;

namespace Vellalor.digiTICKET.Decoding {
	internal class DecoderComparer : IComparer<IDecoder> {
		#region IComparer<IDecoder> Members

		public int Compare(IDecoder x, IDecoder y) {
			if (object.ReferenceEquals(x, y)) {
				return 0;
			} else if (object.Equals(x, null)) {
				return -1;
			} else if (object.Equals(y, null)) {
				return 1;
			} else {
				// Equal priorities return 0.
				return x.Priority.CompareTo(y.Priority);
			}
		}

		#endregion IComparer<IDecoder> Members
	}
}
