/*
 * Translates VIN manufacturer-prefix characters into place names. The char overload maps the first
 * character to a region by fixed groups. The string overload maps the first two characters to a
 * country: the first picks a branch and the second picks an inclusive range. Both return true
 * exactly when a name was found and give null otherwise. Range tests compare character codes, so
 * digits sort below letters, and '0' is tested on its own where a range continues past '9'.
 */
namespace Vellalor.digiTICKET.Decoding.Vin
{
	internal static class VinCountryLookup
	{
		/// <summary>
		/// Matching is case-sensitive. Any character not listed, such as 'I', '0' or any lowercase
		/// letter, reaches default, sets null and returns false. Example: '1' through '5' all give
		/// "North America", so a VIN starting with '3' reports North America.
		/// </summary>
		public static bool TryGetValue(char countryCode, out string result)
		{
			switch (countryCode)
			{
				case 'A':
				case 'B':
				case 'C':
				case 'D':
				case 'E':
				case 'F':
				case 'G':
				case 'H':
					result = "Africa";
					break;
				case 'J':
				case 'K':
				case 'L':
				case 'M':
				case 'N':
				case 'O':
				case 'P':
				case 'Q':
				case 'R':
					result = "Asia";
					break;
				case 'S':
				case 'T':
				case 'U':
				case 'V':
				case 'W':
				case 'X':
				case 'Y':
				case 'Z':
					result = "Europe";
					break;
				case '1':
				case '2':
				case '3':
				case '4':
				case '5':
					result = "North America";
					break;
				case '6':
				case '7':
					result = "Oceania";
					break;
				case '8':
				case '9':
					result = "South America";
					break;
				default:
					result = null;
					break;
			}

			return result != null;
		}

		/// <summary>
		/// The second character is never read when the first is 'J', 'L', 'W', '1', '2', '4' or
		/// '5', or 'G', 'H', 'I', 'O' or 'Q', which always yield null. Every other listed first
		/// character does read it, so the string must then have at least two characters or an
		/// IndexOutOfRangeException is thrown. A null string throws before any test, and lowercase
		/// input matches no case.
		/// </summary>
		public static bool TryGetValue(string countryCode, out string result)
		{
			switch (countryCode[0])
			{
				case 'A':
					// Second-character ranges leave gaps. Under 'A', 'I' and anything after 'N'
					// yield null, so "AJ" gives "Ivory Coast" but "AP" returns false.
					if (countryCode[1] >= 'A' && countryCode[1] <= 'H')
					{
						result = "South Africa";
					}
					else if (countryCode[1] >= 'J' && countryCode[1] <= 'N')
					{
						result = "Ivory Coast";
					}
					else
					{
						result = null;
					}
					break;
				case 'B':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Angola";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Kenya";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Tanzania";
					}
					else
					{
						result = null;
					}
					break;
				case 'C':
					// 'D' and 'E' fall in neither range here, so "CD" and "CE" return false, while
					// "CA" through "CC" give "Benin".
					if (countryCode[1] >= 'A' && countryCode[1] <= 'C')
					{
						result = "Benin";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Malagasy";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Tunisia";
					}
					else
					{
						result = null;
					}
					break;
				case 'D':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Egypt";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Morocco";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Zambia";
					}
					else
					{
						result = null;
					}
					break;
				case 'E':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Ethiopia";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Mozambique";
					}
					else
					{
						result = null;
					}
					break;
				case 'F':
					// Example: "FA" gives "Ghana" and "FG" gives "Nigeria"; second characters from
					// 'L' onward return false.
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Ghana";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Nigeria";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Madagascar";
					}
					else
					{
						result = null;
					}
					break;
				case 'G':
					result = null;
					break;
				case 'H':
					result = null;
					break;
				case 'I':
					result = null;
					break;
				// 'J' here and 'L' below assign one country without reading a second character.
				case 'J':
					result = "Japan";
					break;
				case 'K':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Sri Lanka";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Israel";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Korea (South)";
					}
					else
					{
						result = null;
					}
					break;
				case 'L':
					result = "China";
					break;
				case 'M':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "India";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Indonesia";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Thailand";
					}
					else
					{
						result = null;
					}
					break;
				case 'N':
					// For 'N' the first range starts at 'F', so "NA" through "NE" return false.
					if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Pakistan";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Turkey";
					}
					else
					{
						result = null;
					}
					break;
				case 'O':
					result = null;
					break;
				case 'P':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Philipines";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Singapore";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Malaysia";
					}
					else
					{
						result = null;
					}
					break;
				case 'Q':
					result = null;
					break;
				case 'R':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "United Arab Emirates";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Taiwan";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Vietnam";
					}
					else
					{
						result = null;
					}
					break;
				case 'S':
					// 'S' splits the alphabet into A-M, N-T and U-Z, so any uppercase second
					// letter succeeds and any digit returns false.
					if (countryCode[1] >= 'A' && countryCode[1] <= 'M')
					{
						result = "Great Britain";
					}
					else if (countryCode[1] >= 'N' && countryCode[1] <= 'T')
					{
						result = "Germany";
					}
					else if (countryCode[1] >= 'U' && countryCode[1] <= 'Z')
					{
						result = "Poland";
					}
					else
					{
						result = null;
					}
					break;
				case 'T':
					// 'T' starts at 'F', skips 'I' and 'Q', and accepts '1' as its only digit.
					// "TZ" and "T1" both give "Portugal", while "T2" returns false.
					if (countryCode[1] >= 'F' && countryCode[1] <= 'H')
					{
						result = "Switzerland";
					}
					else if (countryCode[1] >= 'J' && countryCode[1] <= 'P')
					{
						result = "Czechoslovakia";
					}
					else if (countryCode[1] >= 'R' && countryCode[1] <= 'V')
					{
						result = "Hungary";
					}
					else if ((countryCode[1] >= 'W' && countryCode[1] <= 'Z') || countryCode[1] == '1')
					{
						result = "Portugal";
					}
					else
					{
						result = null;
					}
					break;
				case 'U':
					// Under 'U', the ranges A-G and 1-4 are tested but still give null, so only
					// H-Z and 5-7 succeed; "U5" gives "Slovakia".
					if (countryCode[1] >= 'A' && countryCode[1] <= 'G')
					{
						result = null;
					}
					else if (countryCode[1] >= 'H' && countryCode[1] <= 'M')
					{
						result = "Denmark";
					}
					else if (countryCode[1] >= 'N' && countryCode[1] <= 'T')
					{
						result = "Ireland";
					}
					else if (countryCode[1] >= 'U' && countryCode[1] <= 'Z')
					{
						result = "Romania";
					}
					else if (countryCode[1] >= '1' && countryCode[1] <= '4')
					{
						result = null;
					}
					else if (countryCode[1] >= '5' && countryCode[1] <= '7')
					{
						result = "Slovakia";
					}
					else
					{
						result = null;
					}
					break;
				case 'V':
					// Ranges run on from letters into digits: 'X'-'Z' or '1'-'2' give
					// "Yugoslavia", '3'-'5' give "Croatia", and '6'-'9' or '0' give "Estonia".
					// Examples: "V0" gives "Estonia" and "VF" gives "France".
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Austria";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'R')
					{
						result = "France";
					}
					else if (countryCode[1] >= 'S' && countryCode[1] <= 'W')
					{
						result = "Spain";
					}
					else if ((countryCode[1] >= 'X' && countryCode[1] <= 'Z') || (countryCode[1] >= '1' && countryCode[1] <= '2'))
					{
						result = "Yugoslavia";
					}
					else if (countryCode[1] >= '3' && countryCode[1] <= '5')
					{
						result = "Croatia";
					}
					else if ((countryCode[1] >= '6' && countryCode[1] <= '9') || countryCode[1] == '0')
					{
						result = "Estonia";
					}
					else
					{
						result = null;
					}
					break;
				case 'W':
					// 'W' gives "Germany" for any second character, the same name "SN" through
					// "ST" produce.
					result = "Germany";
					break;
				case 'X':
					// Under 'X' and under 'Y' every uppercase letter and every digit falls in some
					// range. Examples: "XS" gives "U.S.S.R.", "X1" gives "Luxembourg" and "X0"
					// gives "Russia".
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Bulgaria";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Greece";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Netherlands";
					}
					else if (countryCode[1] >= 'S' && countryCode[1] <= 'W')
					{
						result = "U.S.S.R.";
					}
					else if ((countryCode[1] >= 'X' && countryCode[1] <= 'Z') || (countryCode[1] >= '1' && countryCode[1] <= '2'))
					{
						result = "Luxembourg";
					}
					else if ((countryCode[1] >= '3' && countryCode[1] <= '9') || countryCode[1] == '0')
					{
						result = "Russia";
					}
					else
					{
						result = null;
					}
					break;
				case 'Y':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Belgium";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Finland";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Malta";
					}
					else if (countryCode[1] >= 'S' && countryCode[1] <= 'W')
					{
						result = "Sweden";
					}
					else if ((countryCode[1] >= 'X' && countryCode[1] <= 'Z') || (countryCode[1] >= '1' && countryCode[1] <= '2'))
					{
						result = "Norway";
					}
					else if (countryCode[1] >= '3' && countryCode[1] <= '5')
					{
						result = "Belarus";
					}
					else if ((countryCode[1] >= '6' && countryCode[1] <= '9') || countryCode[1] == '0')
					{
						result = "Ukraine";
					}
					else
					{
						result = null;
					}
					break;
				case 'Z':
					// Under 'Z', 'S'-'W' are tested but give null, and '6'-'9' and '0' return
					// false; "ZA" through "ZR" give "Italy".
					if (countryCode[1] >= 'A' && countryCode[1] <= 'R')
					{
						result = "Italy";
					}
					else if (countryCode[1] >= 'S' && countryCode[1] <= 'W')
					{
						result = null;
					}
					else if ((countryCode[1] >= 'X' && countryCode[1] <= 'Z') || (countryCode[1] >= '1' && countryCode[1] <= '2'))
					{
						result = "Slovenia";
					}
					else if (countryCode[1] >= '3' && countryCode[1] <= '5')
					{
						result = "Lithuania";
					}
					else
					{
						result = null;
					}
					break;
				// '1', '4' and '5' give "United States" and '2' gives "Canada", none of them
				// reading a second character.
				case '1':
					result = "United States";
					break;
				case '2':
					result = "Canada";
					break;
				case '3':
					// For '3', any letter A-W gives "Mexico" and 'X'-'Z' or '1'-'7' give "Costa
					// Rica", while '8', '9' and '0' return false.
					if (countryCode[1] >= 'A' && countryCode[1] <= 'W')
					{
						result = "Mexico";
					}
					else if ((countryCode[1] >= 'X' && countryCode[1] <= 'Z') || (countryCode[1] >= '1' && countryCode[1] <= '7'))
					{
						result = "Costa Rica";
					}
					else
					{
						result = null;
					}
					break;
				case '4':
					result = "United States";
					break;
				case '5':
					result = "United States";
					break;
				case '6':
					// '6' and '7' accept only letter ranges, so "6X" and "7F" return false.
					if (countryCode[1] >= 'A' && countryCode[1] <= 'W')
					{
						result = "Australia";
					}
					else
					{
						result = null;
					}
					break;
				case '7':
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "New Zealand";
					}
					else
					{
						result = null;
					}
					break;
				case '8':
					// '8' covers every uppercase letter plus '1'-'2'; "8X" gives "Venezuela" and
					// "83" returns false.
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Argentina";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Chile";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Ecuador";
					}
					else if (countryCode[1] >= 'S' && countryCode[1] <= 'W')
					{
						result = "Peru";
					}
					else if ((countryCode[1] >= 'X' && countryCode[1] <= 'Z') || (countryCode[1] >= '1' && countryCode[1] <= '2'))
					{
						result = "Venezuela";
					}
					else
					{
						result = null;
					}
					break;
				case '9':
					// '9' gives "Brazil" from two separate ranges, A-E and 3-9, so "9A" and "93"
					// give the same name while "90" returns false.
					if (countryCode[1] >= 'A' && countryCode[1] <= 'E')
					{
						result = "Brazil";
					}
					else if (countryCode[1] >= 'F' && countryCode[1] <= 'K')
					{
						result = "Colombia";
					}
					else if (countryCode[1] >= 'L' && countryCode[1] <= 'R')
					{
						result = "Paraguay";
					}
					else if (countryCode[1] >= 'S' && countryCode[1] <= 'W')
					{
						result = "Uruguay";
					}
					else if ((countryCode[1] >= 'X' && countryCode[1] <= 'Z') || (countryCode[1] >= '1' && countryCode[1] <= '2'))
					{
						result = "Trinidad & Tobago";
					}
					else if (countryCode[1] >= '3' && countryCode[1] <= '9')
					{
						result = "Brazil";
					}
					else
					{
						result = null;
					}
					break;
				default:
					result = null;
					break;
			}

			// Any branch that set null, including ranges that are tested but name nothing, returns
			// false here.
			return result != null;
		}
	}
}
