using System;

namespace Vellalor.digiTICKET.Decoding.Vin
{
	/// <summary>
	/// Model year of a VIN's tenth character. The 30 year codes repeat every 30 years (A is 1980
	/// and 2010), so the later year that is not after next year is taken.
	/// </summary>
	internal static class VinModelYearLookup
	{
		private const string YearCodes = "ABCDEFGHJKLMNPRSTVWXY123456789";

		public static bool TryGetValue(char code, out int result)
		{
			int index = YearCodes.IndexOf(char.ToUpperInvariant(code));
			result = 0;
			if (index < 0)
				return false;
			result = 2010 + index <= DateTime.Now.Year + 1 ? 2010 + index : 1980 + index;
			return true;
		}
	}
}
