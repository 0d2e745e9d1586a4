/*
 * Turns a model-year code into a year. Letters other than I, O, Q, U and Z, followed by the digits
 * 1–9, index 0–29; any other code gives -1 and false.
 */
using System;

namespace Vellalor.digiTICKET.Decoding.Vin
{
	internal static class VinModelYearLookup
	{
		internal static bool TryGetValue(char modelYearCode, out int retVal)
		{
			if (modelYearCode >= 'A' && modelYearCode <= 'H')
			{
				retVal = modelYearCode - 65;
			}
			else if (modelYearCode >= 'J' && modelYearCode <= 'N')
			{
				retVal = modelYearCode - 74 + 8;
			}
			else if (modelYearCode == 'P')
			{
				retVal = 13;
			}
			else if (modelYearCode >= 'R' && modelYearCode <= 'T')
			{
				retVal = modelYearCode - 82 + 14;
			}
			else if (modelYearCode >= 'V' && modelYearCode <= 'Y')
			{
				retVal = modelYearCode - 86 + 17;
			}
			else if (modelYearCode >= '1' && modelYearCode <= '9')
			{
				retVal = modelYearCode - 49 + 21;
			}
			else
			{
				retVal = -1;
			}
			if (retVal > -1)
			{
				// An index greater than the current year minus 2010 is based on 1980. With that
				// difference at 14, 'R' (index 14) gives 2024 and 'S' (index 15) gives 1995.
				retVal += ((DateTime.Today.Year - 2010 < retVal) ? 1980 : 2010);
			}
			return retVal > -1;
		}
	}
}
