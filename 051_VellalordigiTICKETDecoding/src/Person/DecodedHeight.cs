/*
 * Stores a height in whole inches and derives centimetres on each read as Inches × 2.54 rounded,
 * so 70 inches gives 177.8, returned as 178.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Person
{
	internal class DecodedHeight : IDecodedHeight
	{
		private static readonly decimal INCHES_TO_CM = 2.54m;

		public int Cm
		{
			get	{ return (int)Math.Round(Inches * INCHES_TO_CM); }
		}

		public int Inches
		{
			get; set;
		}

		public static DecodedHeight Create(int totalInches)
		{
			return new DecodedHeight { Inches = totalInches };
		}
	}
}
