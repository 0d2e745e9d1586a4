/*
 * Maps characters of a VIN to place names through two overloads that share no state and can be
 * called in any order: one turns a single character into a continent, the other reads the first
 * two characters and narrows them to a country. Both are plain switch statements over character
 * codes. Matching is case-sensitive and ordinal, so lowercase letters never match a case. Each
 * method sets result to null for unknown input and returns true only when a name was found.
 */
namespace Vellalor.Activity.belsaTro.Decoding.Vin
{
	internal static class VinCountryLookup
	{
		/// <summary>
		/// Groups by range: A–H Africa, J–R Asia, S–Z Europe, 1–5 North America, 6–7 Oceania, 8–9
		/// South America. 'I', '0' and any character outside these labels go to default, so they
		/// return false. The Asia labels include 'O' and 'Q', so they map to Asia here even though
		/// the two-character overload gives null for a leading 'O' or 'Q'.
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
			// Any other character, including lowercase letters and punctuation, ends up here.
			default:
				result = null;
				break;
			}
			return result != null;
		}

		/// <summary>
		/// Reads countryCode[0] to pick a region and, for most letters, tests countryCode[1]
		/// against ranges of character codes; digits sort below 'A', so they need their own tests,
		/// such as '1'..'2'. A null input throws NullReferenceException. An empty string throws
		/// IndexOutOfRangeException, and so does a one-character string whose first-character
		/// branch reads the second. Characters after the second are ignored. Example: "SP" takes
		/// case 'S', and 'P' lies in 'N'..'T', so the result is Germany and the method returns
		/// true.
		/// </summary>
		public static bool TryGetValue(string countryCode, out string result)
		{
			char c = countryCode[0];
			switch (c)
			{
			// A second character of 'I' falls between the two ranges and gives null, as do 'O'–'Z'
			// and any digit.
			case 'A':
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
			// 'D' and 'E' fall in no range here, so "CD" and "CE" return false.
			case 'C':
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
			// G, H and I, and further down O and Q, give null whatever the second character is, so
			// the method returns false without reading it.
			case 'G':
				result = null;
				break;
			case 'H':
				result = null;
				break;
			case 'I':
				result = null;
				break;
			// J, L and W resolve from the first character alone and never read the second, so "J"
			// on its own is accepted.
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
			// Second characters 'A'..'E' are not covered, so "NA" returns false while "NF" gives
			// Pakistan.
			case 'N':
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
			// These ranges skip 'A'..'E', 'I' and 'Q' and accept the digit '1' as Portugal, so
			// "TI" returns false and "T1" returns Portugal.
			case 'T':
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
			// 'A'..'G' and '1'..'4' assign null explicitly, which gives the same false result as
			// the final else; only H–Z and 5–7 name a country.
			case 'U':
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
			// The digit ranges carry on from the letters: X–Z with 1–2 is Yugoslavia, 3–5 is
			// Croatia, and 6–9 with 0 is Estonia. For example, "V4" lies in '3'..'5' and returns
			// Croatia.
			case 'V':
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
				result = "Germany";
				break;
			// "X0" fails every test before the last one and matches it through the '0' check,
			// giving Russia.
			case 'X':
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
			// 'S'..'W' sets null, so "ZT" returns false; digits 6–9 and '0' also give null.
			case 'Z':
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
			// '1', '2', '4' and '5' also ignore the second character. '3' splits on it into Mexico
			// (A–W) and Costa Rica (X–Z, 1–7), and any other second character under '3' gives
			// null.
			case '1':
				result = "United States";
				break;
			case '2':
				result = "Canada";
				break;
			case '3':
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
			// Brazil comes from two separate ranges, A–E and 3–9; "90" matches none of the tests
			// and returns false.
			case '9':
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
			// Reached for '0' and for any lowercase or non-alphanumeric first character.
			default:
				result = null;
				break;
			}
			return result != null;
		}
	}
}
