/*
 * Minimal IDecodedTag holding only the tag text, which can be reassigned.
 */
namespace Vellalor.digiTICKET.Decoding.Tag {
	internal class Tag : IDecodedTag {
		public Tag(string value) {
			Value = value;
		}

		public string Value { get; set; }
	}
}
