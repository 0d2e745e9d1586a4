/*
 * Wraps a tag string in an object. Only null is rejected. Unlike the decal number path, an empty
 * string still yields a tag and true. The object-typed entry points cast their argument to string,
 * so a non-string argument throws InvalidCastException, while null gives false.
 */
using Vellalor.digiTICKET.Utilities.Providers;


namespace Vellalor.digiTICKET.Decoding.Tag {
    public class DecodedTagProvidedr : IAssociatedItemProvider<string, IDecodedTag> {
        bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
            IDecodedTag tag;
            result = this.TryGetItem((string)value, out tag) ? tag : null;
            return result != default(object);
        }

        bool IAssociatedItemProvider<IDecodedTag>.TryGetItem(object value, out IDecodedTag result) {
            return this.TryGetItem((string)value, out result);
        }

        public bool TryGetItem(string value, out IDecodedTag result) {
            result =  value != null ? new DecodedTag(value) : default(IDecodedTag);
            return result != default(IDecodedTag);
        }

        private class DecodedTag : IDecodedTag {
            public DecodedTag(string value) {
                this.Value = value;
            }

            /// <summary>
            /// The public setter lets holders of the object replace the value after creation,
            /// including with null.
            /// </summary>
            public string Value { get; set; }
        }
    }
}
