/*
 * Wraps a weight given in whole pounds and works out kilograms each time Kg is read. Zero and
 * positive values are accepted and negatives give false. The object-typed entry points return
 * false for null and otherwise unbox to int, so a boxed value of another numeric type throws
 * InvalidCastException.
 */
using System;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Person {
    public class DecodedWeightProvider : IAssociatedItemProvider<int, IDecodedWeight> {
        bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
            IDecodedWeight weight;
            result = value != null && this.TryGetItem((int)value, out weight) ? weight : null;
            return result != default(object);
        }

        bool IAssociatedItemProvider<IDecodedWeight>.TryGetItem(object value, out IDecodedWeight result) {
            result = default(IDecodedWeight);
            return value != default(object) && this.TryGetItem((int)value, out result);
        }

        public bool TryGetItem(int value, out IDecodedWeight result) {
            result = value > -1 ? new DecodedWeight(value) : default(IDecodedWeight);
            return result != default(IDecodedWeight);
        }

        private class DecodedWeight : IDecodedWeight {
            private const double KG_PER_POUND = 0.453592;

            private const double POUND_PER_KG = 2.20462;

            public DecodedWeight(int lbs) {
                this.Lbs = lbs;
            }

            public int Kg {
                // The product is a double, and Math.Round rounds halves to even. For example, 150
                // lb × 0.453592 = 68.0388, which becomes 68. Likewise, 1 lb gives 0.453592, which
                // becomes 0.
                get { return (int)Math.Round(this.Lbs * KG_PER_POUND); }
            }

            public int Lbs { get; private set; }
        }
    }
}
