/*
 * Stores a weight in whole pounds and derives kilograms by rounding pounds times 0.453592; 150 lb
 * gives 68.0388, so 68.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Person
{
    internal class Weight : IDecodedWeight
    {
        private const double KG_PER_POUND = 0.453592;
        private const double POUND_PER_KG = 2.20462;

        public int Kg { get { return (int)Math.Round(this.Lbs * KG_PER_POUND); } }
        public int Lbs { get; set; }
    }
}
