/*
 * Maps a VIN manufacturer code to a make name by exact, case-sensitive string comparison in one
 * switch. The input is not normalised, so it must already be upper case with no padding, and a
 * string of any other length never matches a three-character label. A null or unmatched code
 * reaches default, leaves result null and returns false. Several codes map to each make, and one
 * make's codes need not share a first character, so the make cannot be read from a single
 * character.
 */
namespace Vellalor.Activity.belsaTro.Decoding.Vin
{
	internal static class VinManufacturerLookup
	{
		/// <summary>
		/// In C#, a switch on a null string matches no case label and goes to default, so null
		/// input returns false instead of throwing.
		/// </summary>
		public static bool TryGetValue(string manufacturerCode, out string result)
		{
			switch (manufacturerCode)
			{
			// Case labels are grouped by result, not sorted by code: "JH4" lands here just as
			// "19U" does.
			case "19U":
			case "5J8":
			case "2HH":
			case "2HN":
			case "JAE":
			case "JH4":
				result = "Acura";
				break;
			case "ZAR":
				result = "Alfa Romeo";
				break;
			case "1AC":
			case "1AM":
			case "1XM":
			case "1JD":
			case "2CM":
				result = "AMC";
				break;
			case "5SX":
				result = "Amercian LeFrance";
				break;
			case "SCF":
				result = "Aston Martin";
				break;
			case "KL7":
				result = "Asuna";
				break;
			case "WAU":
			case "WUA":
			case "TRU":
			case "WA1":
				result = "Audi";
				break;
			case "1WA":
			case "1WB":
				result = "Autostar";
				break;
			case "SCB":
				result = "Bentley";
				break;
			case "1BA":
			case "1BD":
			case "1BB":
				result = "Blue Bird";
				break;
			// BMW takes codes that start with 4 or 5 and codes that start with W, such as "5UX"
			// and "WBA".
			case "4US":
			case "WBA":
			case "WBX":
			case "5UM":
			case "5UX":
			case "WBS":
				result = "BMW";
				break;
			case "3G4":
			case "1G4":
			case "5GA":
			case "3G5":
				result = "Buick";
				break;
			// "2G4" yields the separate string BuickX, which does not equal the Buick returned for
			// "1G4".
			case "2G4":
				result = "BuickX";
				break;
			case "1GE":
			case "1GY":
			case "1G6":
			case "3GY":
			case "W06":
				result = "Cadillac";
				break;
			case "1C9":
				result = "Chance";
				break;
			// Chevrolet has twenty codes here, including "KL1" and "J8B".
			case "1G1":
			case "1GA":
			case "2G8":
			case "2GA":
			case "4G1":
			case "4KB":
			case "J8B":
			case "J8Z":
			case "2G1":
			case "3G1":
			case "3GE":
			case "3GB":
			case "1GB":
			case "2GB":
			case "3GC":
			case "1GC":
			case "KL1":
			case "1GN":
			case "2GN":
			case "3GN":
				result = "Chevrolet";
				break;
			// Chrysler and Dodge can share a first character and differ later: "1C3" is Chrysler
			// and "1D3" is Dodge.
			case "1A8":
			case "3A8":
			case "1A4":
			case "1C8":
			case "3C8":
			case "2A8":
			case "3A4":
			case "2C4":
			case "2C8":
			case "3C3":
			case "2C3":
			case "1C3":
			case "4C3":
			case "2A3":
			case "ZC2":
			case "1C4":
			case "2A4":
			case "3CA":
			case "JJ3":
			case "3C4":
				result = "Chrysler";
				break;
			case "VF7":
				result = "Citroën";
				break;
			case "1CY":
				result = "Crane Carrier";
				break;
			case "KLA":
				result = "Daewoo";
				break;
			case "JD2":
			case "JD1":
				result = "Daihatsu";
				break;
			case "3AB":
				result = "Dina";
				break;
			// Dodge has forty codes. W-prefixed ones such as "WD1" sit beside the Mercedes-Benz
			// codes "WDB", "WDC" and "WDD", so changing only the third character changes the make.
			case "1B3":
			case "1B4":
			case "2D6":
			case "1D3":
			case "1D4":
			case "1B6":
			case "2D7":
			case "1D5":
			case "1D8":
			case "1D7":
			case "2B3":
			case "2B4":
			case "2B5":
			case "2B6":
			case "2B7":
			case "2B8":
			case "2D4":
			case "2D8":
			case "3B3":
			case "3B4":
			case "3B6":
			case "3B7":
			case "3D3":
			case "3D5":
			case "3D6":
			case "3D7":
			case "1B7":
			case "4B3":
			case "JB3":
			case "JB4":
			case "JB7":
			case "ML3":
			case "WD8":
			case "WD0":
			case "WD1":
			case "WD5":
			case "WD2":
			case "WDP":
			case "WDX":
			case "WDY":
				result = "Dodge";
				break;
			case "2E3":
			case "4E3":
			case "JE3":
			case "2XM":
			case "2CC":
				result = "Eagle";
				break;
			case "WKK":
				result = "Fahrzeugwerke";
				break;
			case "ZFF":
				result = "Ferrari";
				break;
			case "ZFA":
				result = "Fiat";
				break;
			case "1EC":
				result = "Fleetwood";
				break;
			case "1GF":
				result = "Flexible";
				break;
			// Ford includes "KNJ" and "9BF", while "KNA" and "KND" go to Kia and "9BW" goes to
			// Volkswagen; all three characters decide the result.
			case "1F6":
			case "1FD":
			case "1FA":
			case "1FT":
			case "1FB":
			case "1F1":
			case "1FM":
			case "1ZV":
			case "1FC":
			case "2FA":
			case "2FM":
			case "1FE":
			case "2FD":
			case "3FA":
			case "3FR":
			case "JC2":
			case "3FD":
			case "3FT":
			case "3FC":
			case "KNJ":
			case "2FT":
			case "9BF":
				result = "Ford";
				break;
			// "1FU" and "1FV" are Freightliner, although other "1F" codes such as "1FT" are Ford.
			case "1FU":
			case "1FV":
			case "2FU":
			case "2FV":
			case "3AL":
			case "3FE":
			case "4UZ":
				result = "Freightliner";
				break;
			case "5AS":
				result = "GEM";
				break;
			case "4DR":
				result = "Genesis";
				break;
			case "J81":
			case "1Y1":
			case "2C1":
			case "2CN":
			case "JG1":
			case "JGC":
				result = "Geo";
				break;
			case "15G":
			case "46G":
				result = "Gillig";
				break;
			// GMC and Chevrolet codes differ by third character: "1GT" and "1GK" are GMC, while
			// "1GC" and "1GB" are Chevrolet.
			case "1GD":
			case "1GT":
			case "2G0":
			case "2G5":
			case "2GD":
			case "2GT":
			case "3GT":
			case "3GD":
			case "4GD":
			case "4KD":
			case "J8D":
			case "1GJ":
			case "2GJ":
			case "1GK":
			case "2GK":
			case "3GK":
				result = "GMC";
				break;
			case "5PV":
			case "JHB":
				result = "Hino";
				break;
			// Honda's thirteen codes include "SHH" and "4S6". The "4S" prefix alone spreads over
			// five makes: Isuzu (4S1, 4S2), Subaru (4S3, 4S4), Honda (4S6), Spartan (4S7) and
			// Magnum (4SL).
			case "1HG":
			case "2HG":
			case "2HJ":
			case "2HK":
			case "3HG":
			case "3HM":
			case "4S6":
			case "5FN":
			case "5J6":
			case "JHL":
			case "JHM":
			case "SHH":
			case "SHS":
				result = "Honda";
				break;
			case "137":
			case "5GR":
			case "5GT":
				result = "Hummer";
				break;
			case "KM8":
			case "2HM":
			case "KMH":
			case "5NP":
			case "5NM":
			case "KMF":
				result = "Hyundai";
				break;
			case "JNK":
			case "5N3":
			case "JNR":
			case "JNX":
				result = "Infiniti";
				break;
			case "1HS":
			case "1HT":
			case "1HV":
			case "2HS":
			case "2HT":
			case "3HA":
			case "3HS":
			case "3HT":
				result = "International";
				break;
			case "1GG":
			case "4KL":
			case "4NU":
			case "4S1":
			case "4S2":
			case "J87":
			case "JAA":
			case "JAB":
			case "JAC":
			case "JAL":
			case "JR2X":
			case "LM5":
			case "LES":
			case "4GT":
				result = "Isuzu";
				break;
			case "SAJ":
				result = "Jaguar";
				break;
			case "1JC":
			case "1JT":
			case "1J4":
			case "2BC":
			case "1J7":
			case "1J8":
			case "2J4":
				result = "Jeep";
				break;
			case "17N":
				result = "John Deere";
				break;
			case "1NK":
			case "1XK":
			case "2NK":
			case "2XK":
			case "3BK":
			case "3NK":
			case "3WK":
				result = "Kenworth";
				break;
			case "KND":
			case "KNA":
				result = "Kia";
				break;
			case "XTA":
				result = "Lada";
				break;
			case "ZA9":
			case "ZHWX":
				result = "Lamborghini";
				break;
			case "SAL":
				result = "Land Rover";
				break;
			case "2T2":
			case "JT6":
			case "JT8":
			case "JTH":
			case "JTJ":
				result = "Lexus";
				break;
			case "1L1":
			case "1LN":
			case "1MR":
			case "2LM":
			case "3LN":
			case "5LM":
			case "5LT":
				result = "Lincoln";
				break;
			case "SCC":
				result = "Lotus";
				break;
			case "VG6":
			case "1M1":
			case "2M2":
			case "1M3":
			case "1M2":
				result = "Mack";
				break;
			case "4SL":
				result = "Magnum";
				break;
			case "ZAM":
				result = "Maserati";
				break;
			case "1YV":
			case "4F2":
			case "4F4":
			case "JM1":
			case "JM2":
			case "JM3":
				result = "Mazda";
				break;
			case "1M8":
				result = "MCI";
				break;
			case "WDB":
			case "WME":
			case "4JG":
			case "WDC":
			case "WDD":
				result = "Mercedes-Benz";
				break;
			case "1ME":
			case "1ZW":
			case "2ME":
			case "2MH":
			case "2MR":
			case "3MA":
			case "3ME":
			case "4M2":
			case "6MP":
				result = "Mercury";
				break;
			case "WF1":
				result = "Merkur";
				break;
			case "WMW":
				result = "Mini";
				break;
			case "1Z3":
			case "1Z5":
			case "1Z7":
			case "4A3":
			case "4A4":
			case "6MM":
			case "JA3":
			case "JA4":
			case "JA7":
			case "JL6":
			case "JW6":
			case "JW7":
			case "KPH":
				result = "Mitsubishi";
				break;
			case "SA9":
				result = "Morgan";
				break;
			case "1N9":
				result = "Neoplan";
				break;
			case "5FY":
				result = "New Flyer";
				break;
			// Nissan and Infiniti share the "JN" prefix: "JN1" is Nissan and "JNK" is Infiniti.
			case "1N6":
			case "JN1":
			case "JN6":
			case "1N4":
			case "3N1":
			case "4N1":
			case "4N2":
			case "5N1":
			case "JN3":
			case "JN4":
			case "JN8":
			case "JNA":
			case "SJN":
				result = "Nissan";
				break;
			case "1G3":
			case "1GH":
			case "2G3":
				result = "Oldsmobile";
				break;
			case "2B1":
				result = "Orion";
				break;
			case "10T":
			case "4CD":
				result = "Oshkosh";
				break;
			case "11V":
				result = "Ottawa";
				break;
			case "1P9":
				result = "Panoz";
				break;
			case "1NP":
			case "1XP":
			case "2NP":
			case "2XP":
			case "3BP":
			case "3NM":
				result = "Peterbilt";
				break;
			case "VF3":
				result = "Peugeot";
				break;
			case "1P3":
			case "1P4":
			case "2P4":
			case "1P7":
			case "2P3":
			case "2P5":
			case "3P3":
			case "4P3":
			case "JP3":
			case "JP4":
			case "JP7":
				result = "Plymouth";
				break;
			// "1G2" and "2G2" give Pontiac, while "1G1" and "2G1" give Chevrolet and "1G3" gives
			// Oldsmobile.
			case "1G5":
			case "1GM":
			case "1G2":
			case "2G2":
			case "2C7":
			case "2G7":
			case "3G2":
			case "3G7":
			case "4G2":
			case "5Y2":
			case "6G2":
			case "JG7":
			case "KL2":
			case "2CK":
				result = "Pontiac";
				break;
			case "WP0":
			case "WP1":
				result = "Porsche";
				break;
			case "2P9":
			case "2PC":
				result = "Prevost";
				break;
			case "VF1":
				result = "Renault";
				break;
			case "1RF":
				result = "Roadmaster";
				break;
			case "SCA":
				result = "Rolls-Royce";
				break;
			case "YS3":
			case "5S3":
			case "JF4":
				result = "Saab";
				break;
			case "1S9":
				result = "Saleen";
				break;
			case "1G8":
			case "5GZ":
				result = "Saturn";
				break;
			case "JTK":
			case "JTL":
				result = "Scion";
				break;
			case "VSS":
				result = "Seat";
				break;
			case "4VZ":
			case "4S7":
				result = "Spartan";
				break;
			case "49H":
			case "2FW":
			case "2FZ":
			case "JLS":
			case "SAX":
				result = "Sterling";
				break;
			case "4S3":
			case "4S4":
			case "JF1":
			case "JF2":
			case "JF3":
				result = "Subaru";
				break;
			case "2S2":
			case "2S3":
			case "JS2":
			case "JS3":
			case "JS4":
			case "KL5":
				result = "Suzuki";
				break;
			case "177":
			case "1T8":
				result = "Thomas";
				break;
			case "1TU":
				result = "TMC";
				break;
			// Toyota, Lexus and Scion split the "JT" prefix by third character: "JTD" is Toyota,
			// "JTH" is Lexus and "JTK" is Scion.
			case "1NX":
			case "2T1":
			case "3TM":
			case "4T1":
			case "4T3":
			case "4TA":
			case "5TB":
			case "5TD":
			case "5TE":
			case "5TF":
			case "JT2":
			case "JT3":
			case "JT4":
			case "JT5":
			case "JTD":
			case "JTE":
			case "JTM":
			case "JTN":
				result = "Toyota";
				break;
			case "SAT":
				result = "Triumph";
				break;
			case "SDL":
				result = "TVR Engineering";
				break;
			case "45V":
				result = "Utilimaster";
				break;
			case "1VW":
			case "1V1":
			case "9BW":
			case "WVG":
			case "WVW":
			case "3VW":
			case "9DW":
			case "WV2":
			case "WV3":
				result = "Volkswagen";
				break;
			// "4VA" and "4V1" return Volvo, but "4VZ" returns Spartan.
			case "4V4":
			case "1WU":
			case "4VA":
			case "4VH":
			case "4VL":
			case "4VM":
			case "YB3":
			case "YV1":
			case "YV2":
			case "YV4":
			case "YV5":
			case "4V1":
			case "4V2":
			case "4V5":
			case "4VG":
				result = "Volvo";
				break;
			case "5CK":
			case "2WK":
			case "2WL":
			case "5KJ":
			case "5KK":
				result = "Western Star Trucks";
				break;
			case "1WV":
				result = "Winnebago";
				break;
			case "5B4":
			case "5T4":
				result = "Workhorse";
				break;
			case "18X":
				result = "WRV";
				break;
			// Every unlisted code ends here with null, including lowercase spellings such as "wau"
			// and the empty string.
			default:
				result = null;
				break;
			}
			// True only for labelled codes, since every labelled branch assigns a non-null name.
			return result != null;
		}
	}
}
