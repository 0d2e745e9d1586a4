/*
 * Wraps a height given in whole inches and works out centimetres each time Cm is read. Zero and
 * positive values are accepted and negatives give false. The object-typed entry points return
 * false for null and otherwise unbox to int. A boxed value of another type, such as a long, throws
 * InvalidCastException.
 */
using System;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Person {
    public class DecodedHeightProvider : IAssociatedItemProvider<int, IDecodedHeight> {
        bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
            IDecodedHeight height;
            result = value != null && this.TryGetItem((int)value, out height) ? height : null;
            return result != default(object);
        }

        bool IAssociatedItemProvider<IDecodedHeight>.TryGetItem(object value, out IDecodedHeight result) {
            result = default(IDecodedHeight);
            return value != default(object) && this.TryGetItem((int)value, out result);
        }

        public bool TryGetItem(int value, out IDecodedHeight result) {
            result = value > -1 ? new DecodedHeight(value) : default(IDecodedHeight);
            return result != default(IDecodedHeight);
        }

        private class DecodedHeight : IDecodedHeight {
            private const decimal INCHES_TO_CM = 2.54M;

            public DecodedHeight(int inches) {
                this.Inches = inches;
            }

            public int Cm {
                // Decimal Math.Round rounds halves to the even neighbour by default. For example,
                // 70 in gives 177.8, which rounds to 178. 25 in gives 63.5, which rounds to 64,
                // and 75 in gives 190.5, which rounds to 190.
                get { return (int)Math.Round(this.Inches * INCHES_TO_CM); }
            }

            public int Inches {get; private set; }
        }
    }
}
