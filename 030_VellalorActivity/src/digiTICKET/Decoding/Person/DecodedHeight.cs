/*
 * Stores a height in whole inches and derives centimetres by rounding inches times 2.54.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Person
{
    internal class DecodedHeight : IDecodedHeight
    {
        private const decimal INCHES_TO_CM = 2.54m;
        /// <summary>
        /// Math.Round on a decimal rounds halves to even: 70 in gives 177.8, so 178, and 75 in
        /// gives 190.5, so 190.
        /// </summary>
        public int Cm { get { return (int)Math.Round(this.Inches * INCHES_TO_CM); } }
        public int Inches { get; set; }

        public static DecodedHeight Create(int totalInches)
        {
            return new DecodedHeight { Inches = totalInches };
        }
    }
}
