/*
 * Maps a short manufacturer code string to a fixed display name through one switch statement. A
 * match sets the out value to its group's name and returns true. Anything else, such as null, an
 * empty string, lowercase text or a longer string, reaches the default section and returns false
 * with a null result. Regions only group the cases for reading: callers receive only the string
 * assigned inside each group, never the region label.
 */
namespace Vellalor.digiTICKET.Decoding.Vin
{
    /// <summary>
    /// Has no fields, so it needs no instance or setup call, and each result depends only on the
    /// argument passed.
    /// </summary>
    static class VinManufacturerLookup
    { // Consult this page for new/updated World Manufacturer Codes: http://en.wikipedia.org/wiki/World_Manufacturer_Identifier
        /// <summary>
        /// Compares the whole argument with each case label, exactly and case-sensitively. For
        /// example, "WBA" matches a label, gets that group's name and returns true, while "wba" or
        /// "WBA1" match nothing and return false. Callers must cut out the exact code and
        /// upper-case it first.
        /// </summary>
        public static bool TryGetValue(string manufacturerCode, out string result)
        {
            // A null string matches no case label and runs the default section, so a null code
            // returns false without throwing.
            switch(manufacturerCode)
            {
                #region Acura
                // Stacked labels share one body; C# allows this only for empty labels. Each label
                // string may appear once in the whole switch, or the code fails to compile, so a
                // code maps to at most one name.
                case "19U":
                case "JH4":
                case "JAE":
                case "2HH":
                case "5J8":
                case "2HN":
                    // Each section must end in break; C# rejects falling from one group's body
                    // into the next, so a new group needs its own break.
                    result = "Acura";
                    break;
                #endregion

                #region Alfa Romeo
                case "ZAR":
                    result = "Alfa Romeo";
                    break;
                #endregion

                #region AMC
                // Codes in a group need not share a leading character: this group mixes codes
                // starting with 1 and 2, and only the shared assignment ties them together.
                case "1AM":
                case "2CM":
                case "1AC":
                case "1JD":
                case "1XM":
                    result = "AMC";
                    break;
                #endregion

                #region American La France
                case "5SX":
                    result = "Amercian LeFrance";
                    break;
                #endregion

                #region Aston Martin
                case "SCF":
                    result = "Aston Martin";
                    break;
                #endregion

                #region Asuna
                case "KL7":
                    result = "Asuna";
                    break;
                #endregion

                #region Audi
                case "WAU":
                case "WA1":
                case "WUA":
                case "TRU":
                    result = "Audi";
                    break;
                #endregion

                #region Autostar-White Motor Corporation
                case "1WA":
                case "1WB":
                    // The returned text is shorter than the region label above; renaming a region
                    // changes nothing at run time.
                    result = "Autostar";
                    break;
                #endregion

                #region Bentley
                case "SCB":
                    result = "Bentley";
                    break;
                #endregion

                #region BlueBird Wanderlodge
                // Label order inside a group does not matter. Since labels are unique across the
                // switch, reordering labels or whole sections never changes which name a code
                // gets.
                case "1BA":
                case "1BD":
                case "1BB":
                    result = "Blue Bird";
                    break;
                #endregion

                #region BMW
                case "WBA":
                case "WBS":
                case "WBX":
                case "4US":
                case "5UM":
                case "5UX":
                    result = "BMW";
                    break;
                #endregion

                #region Buick
                case "1G4":
                case "3G4":
                case "5GA":
                case "3G5":
                    result = "Buick";
                    break;
                #endregion

                #region Buick - Country specialized codes
                case "2G4":
                    result = "BuickX";
                    break;
                #endregion

                #region Cadillac
                case "1G6":
                case "1GY":
                // "W06" ends in the digit zero, so an input with a letter O in that place does not
                // match, because the comparison goes character by character.
                case "W06":
                case "1GE":
                case "3GY":
                    result = "Cadillac";
                    break;
                #endregion

                #region Capacity Of Texas
                case "1C9":
                    result = "Chance";
                    break;
                #endregion

                #region Chevrolet
                // Twenty labels share this one assignment. Splitting them into separate sections
                // with the same string would return the same results, so the grouping is only for
                // reading.
                case "1G1":
                case "1GB":
                case "3G1":
                case "2G1":
                case "1GN":
                case "3GC":
                case "KL1":
                case "3GB":
                case "1GA":
                case "2GA":
                case "2GB":
                case "3GE":
                case "1GC":
                case "J8Z":
                case "2GN":
                case "3GN":
                case "4KB":
                case "2G8":
                case "J8B":
                case "4G1":
                    result = "Chevrolet";
                    break;
                #endregion

                #region Chrysler
                // Another twenty-label group. Codes here such as "2C3" and "3C4" differ from codes
                // in other groups only by a later character, so the full string is needed.
                case "1C3":
                case "3C3":
                case "2C3":
                case "2C8":
                case "3A8":
                case "1C8":
                case "3C8":
                case "2A3":
                case "2A8":
                case "1A8":
                case "1C4":
                case "2C4":
                case "3A4":
                case "3CA":
                case "4C3":
                case "JJ3":
                case "1A4":
                case "3C4":
                case "2A4":
                case "ZC2":
                    result = "Chrysler";
                    break;
                #endregion

                #region Citroën
                case "VF7":
                    // The returned name contains a non-ASCII character, so code that stores, logs
                    // or compares results must handle Unicode text.
                    result = "Citroën";
                    break;
                #endregion

                #region Crane Carrier
                case "1CY":
                    result = "Crane Carrier";
                    break;
                #endregion

                #region Daewoo
                case "KLA":
                    result = "Daewoo";
                    break;
                #endregion

                #region Daihatsu
                case "JD1":
                case "JD2":
                    result = "Daihatsu";
                    break;
                #endregion

                #region Dina
                case "3AB":
                    result = "Dina";
                    break;
                #endregion

                #region Dodge
                // With forty labels this is the largest group. Codes such as "WD0" end in the
                // digit zero, and "WDP", "WDX" and "WDY" sit beside "WDB", "WDC" and "WDD", which
                // belong to another group.
                case "1B3":
                case "1B6":
                case "1B7":
                case "3D7":
                case "1D7":
                case "2B7":
                case "2D7":
                case "3B7":
                case "2B4":
                case "1B4":
                case "1D4":
                case "2D4":
                case "3B4":
                case "3D6":
                case "2D6":
                case "3B6":
                case "2B6":
                case "2D8":
                case "1D3":
                case "2B3":
                case "3B3":
                case "1D8":
                case "2B8":
                case "3D3":
                case "WD0":
                case "4B3":
                case "WD1":
                case "WD2":
                case "JB3":
                case "JB4":
                case "JB7":
                case "2B5":
                case "3D5":
                case "WD5":
                case "1D5":
                case "WDP":
                case "WDX":
                case "WDY":
                case "WD8":
                case "ML3":
                    result = "Dodge";
                    break;
                #endregion

                #region Eagle
                case "JE3":
                case "2E3":
                case "2XM":
                case "2CC":
                case "4E3":
                    result = "Eagle";
                    break;
                #endregion

                #region Fahrzeugwerke
                case "WKK":
                    result = "Fahrzeugwerke";
                    break;
                #endregion

                #region Ferrari
                // "ZFF" here and "ZFA" just below differ only in the last character yet give
                // different names, so a prefix shorter than the full code cannot be used for
                // lookup.
                case "ZFF":
                    result = "Ferrari";
                    break;
                #endregion

                #region Fiat
                case "ZFA":
                    result = "Fiat";
                    break;
                #endregion

                #region Fleetwood
                case "1EC":
                    result = "Fleetwood";
                    break;
                #endregion

                #region Flexible
                case "1GF":
                    result = "Flexible";
                    break;
                #endregion

                #region Ford
                // The leading character does not pick the group: these twenty-two codes start with
                // 1, 2, 3, 9, J and K.
                case "1F1":
                case "1F6":
                case "1FA":
                case "1FC":
                case "1FD":
                case "2FA":
                case "1FT":
                case "3FA":
                case "2FT":
                case "1FM":
                case "1FB":
                case "1FE":
                case "2FD":
                case "KNJ":
                case "1ZV":
                case "9BF":
                case "3FD":
                case "2FM":
                case "JC2":
                case "3FC":
                case "3FR":
                case "3FT":
                    result = "Ford";
                    break;
                #endregion

                #region Freightliner
                // "1FV" and "1FU" here sit next to "1FT" and "1FM" in the group above;
                // neighbouring codes can give different names.
                case "4UZ":
                case "3AL":
                case "1FV":
                case "2FU":
                case "2FV":
                case "1FU":
                case "3FE":
                    result = "Freightliner";
                    break;
                #endregion

                #region GEM
                case "5AS":
                    result = "GEM";
                    break;
                #endregion

                #region Genesis
                case "4DR":
                    result = "Genesis";
                    break;
                #endregion

                #region Geo
                case "JG1":
                case "J81":
                case "2CN":
                case "2C1":
                case "1Y1":
                case "JGC":
                    result = "Geo";
                    break;
                #endregion

                #region Gillig
                case "15G":
                case "46G":
                    result = "Gillig";
                    break;
                #endregion

                #region GMC
                // Sixteen labels; "2G0" ends in the digit zero, so an input written with a letter
                // O finds no match.
                case "1GD":
                case "4KD":
                case "2G5":
                case "J8D":
                case "1GJ":
                case "4GD":
                case "1GK":
                case "2GJ":
                case "2GK":
                case "3GD":
                case "3GK":
                case "1GT":
                case "2GD":
                case "2GT":
                case "3GT":
                case "2G0":
                    result = "GMC";
                    break;
                #endregion

                #region Hino
                case "5PV":
                case "JHB":
                    result = "Hino";
                    break;
                #endregion

                #region Honda
                // Thirteen labels. "JHM" and "JHL" here differ by one character from "JH4" and
                // "JHB" in other groups.
                case "1HG":
                case "5FN":
                case "2HJ":
                case "2HK":
                case "2HG":
                case "JHM":
                case "3HG":
                case "SHH":
                case "4S6":
                case "JHL":
                case "5J6":
                case "SHS":
                case "3HM":
                    result = "Honda";
                    break;
                #endregion

                #region Hummer
                case "5GR":
                case "5GT":
                    result = "Hummer";
                    break;
                #endregion

                #region Huntsville Body Works
                case "137":
                    result = "Hummer";
                    break;
                    #endregion

                #region Hyundai
                case "KM8":
                case "KMH":
                case "2HM":
                case "5NM":
                case "KMF":
                case "5NP":
                    result = "Hyundai";
                    break;
                #endregion

                #region Infiniti
                case "JNK":
                case "JNR":
                case "5N3":
                case "JNX":
                    result = "Infiniti";
                    break;
                #endregion

                #region International
                case "1HS":
                case "1HT":
                case "1HV":
                case "2HT":
                case "3HT":
                case "3HS":
                case "3HA":
                case "2HS":
                    result = "International";
                    break;
                #endregion

                #region Isuzu
                case "4KL":
                case "4NU":
                case "4S1":
                case "1GG":
                case "JAA":
                case "JAB":
                case "4S2":
                case "LES":
                case "JAL":
                case "LM5":
                case "JAC":
                case "JR2X":
                case "4GT":
                case "J87":
                    result = "Isuzu";
                    break;
                #endregion

                #region Jaguar
                case "SAJ":
                    result = "Jaguar";
                    break;
                #endregion

                #region Jeep
                case "1J7":
                case "1JC":
                case "2BC":
                case "1JT":
                case "1J4":
                case "1J8":
                case "2J4":
                    result = "Jeep";
                    break;
                #endregion

                #region John Deere
                case "17N":
                    result = "John Deere";
                    break;
                #endregion

                #region Kenworth
                case "1NK":
                case "1XK":
                case "2NK":
                case "2XK":
                case "3WK":
                case "3BK":
                case "3NK":
                    result = "Kenworth";
                    break;
                #endregion

                #region Kia
                case "KNA":
                case "KND":
                    result = "Kia";
                    break;
                #endregion

                #region Lada
                case "XTA":
                    result = "Lada";
                    break;
                #endregion

                #region Lamborghini
                case "ZHWX":
                case "ZA9":
                    result = "Lamborghini";
                    break;
                #endregion

                #region Land Rover
                case "SAL":
                    result = "Land Rover";
                    break;
                #endregion

                #region Lexus
                // Codes starting "JT" are spread across this group and two later ones, so only the
                // third character decides which name comes back.
                case "JTH":
                case "2T2":
                case "JTJ":
                case "JT6":
                case "JT8":
                    result = "Lexus";
                    break;
                #endregion

                #region Lincoln
                case "1LN":
                case "1MR":
                case "2LM":
                case "1L1":
                case "3LN":
                case "5LM":
                case "5LT":
                    result = "Lincoln";
                    break;
                #endregion

                #region Lotus
                case "SCC":
                    result = "Lotus";
                    break;
                #endregion

                #region Mack
                case "1M1":
                case "1M2":
                case "VG6":
                case "2M2":
                case "1M3":
                    result = "Mack";
                    break;
                #endregion

                #region Magnum
                case "4SL":
                    result = "Magnum";
                    break;
                #endregion

                #region Maserati
                case "ZAM":
                    result = "Maserati";
                    break;
                #endregion

                #region Mazda
                case "JM1":
                case "JM2":
                case "JM3":
                case "1YV":
                case "4F4":
                case "4F2":
                    result = "Mazda";
                    break;
                #endregion

                #region Corporation Motor Coach
                case "1M8":
                    // The returned text differs from the region label; only this string reaches
                    // callers.
                    result = "MCI";
                    break;
                #endregion

                #region Mercedes-Benz
                // "WDB", "WDC" and "WDD" here differ from "WD0" and "WD1" in an earlier group only
                // in the third character.
                case "WDB":
                case "WDC":
                case "4JG":
                case "WDD":
                case "WME":
                    result = "Mercedes-Benz";
                    break;
                #endregion

                #region Mercury
                case "1ME":
                case "1ZW":
                case "4M2":
                case "2ME":
                case "2MH":
                case "2MR":
                case "3ME":
                case "3MA":
                case "6MP":
                    result = "Mercury";
                    break;
                #endregion

                #region Merkur
                case "WF1":
                    result = "Merkur";
                    break;
                #endregion

                #region Mini
                case "WMW":
                    result = "Mini";
                    break;
                #endregion

                #region Mitsubishi
                // Thirteen labels mixing codes that start with J, K and digits 1, 4 and 6.
                case "JA3":
                case "JA4":
                case "JA7":
                case "JL6":
                case "JW6":
                case "JW7":
                case "6MM":
                case "4A4":
                case "4A3":
                case "1Z5":
                case "KPH":
                case "1Z3":
                case "1Z7":
                    result = "Mitsubishi";
                    break;
                #endregion

                #region Morgan
                case "SA9":
                    result = "Morgan";
                    break;
                #endregion

                #region Neoplan
                case "1N9":
                    result = "Neoplan";
                    break;
                #endregion

                #region New Flyer
                case "5FY":
                    result = "New Flyer";
                    break;
                #endregion

                #region Nissan
                // Thirteen labels. "JN1" and "JNA" here sit beside "JNK" and "JNX" in another
                // group, so the last character decides which name is returned.
                case "JN1":
                case "JN8":
                case "JNA":
                case "JN6":
                case "1N4":
                case "JN3":
                case "3N1":
                case "4N2":
                case "JN4":
                case "SJN":
                case "1N6":
                case "5N1":
                case "4N1":
                    result = "Nissan";
                    break;
                #endregion

                #region Oldsmobile
                case "1G3":
                case "2G3":
                case "1GH":
                    result = "Oldsmobile";
                    break;
                #endregion

                #region Orion
                case "2B1":
                    result = "Orion";
                    break;
                #endregion

                #region Oshkosh
                case "4CD":
                case "10T":
                    result = "Oshkosh";
                    break;
                #endregion

                #region Ottawa
                case "11V":
                    result = "Ottawa";
                    break;
                #endregion

                #region Panoz
                case "1P9":
                    result = "Panoz";
                    break;
                #endregion

                #region Peterbilt
                case "1NP":
                case "1XP":
                case "2XP":
                case "3BP":
                case "3NM":
                case "2NP":
                    result = "Peterbilt";
                    break;
                #endregion

                #region Peugeot
                case "VF3":
                    result = "Peugeot";
                    break;
                #endregion

                #region Plymouth
                case "1P3":
                case "1P4":
                case "1P7":
                case "2P3":
                case "2P4":
                case "2P5":
                case "3P3":
                case "4P3":
                case "JP3":
                case "JP4":
                case "JP7":
                    result = "Plymouth";
                    break;
                #endregion

                #region Pontiac
                // Fourteen labels, several of them ("1G2", "2G2", "3G2") one character away from
                // codes in other groups.
                case "2CK":
                case "1G5":
                case "1G2":
                case "1GM":
                case "2C7":
                case "2G2":
                case "2G7":
                case "3G2":
                case "3G7":
                case "4G2":
                case "5Y2":
                case "6G2":
                case "JG7":
                case "KL2":
                    result = "Pontiac";
                    break;
                #endregion

                #region Porsche
                // "WP0" ends in zero and "WP1" in one; both give the same name, and no other final
                // digit after "WP" matches.
                case "WP0":
                case "WP1":
                    result = "Porsche";
                    break;
                #endregion

                #region Prevost
                case "2PC":
                case "2P9":
                    result = "Prevost";
                    break;
                #endregion

                #region Renault
                case "VF1":
                    result = "Renault";
                    break;
                #endregion

                #region Roadmaster
                case "1RF":
                    result = "Roadmaster";
                    break;
                #endregion

                #region Rolls-Royce
                case "SCA":
                    result = "Rolls-Royce";
                    break;
                #endregion

                #region Saab
                case "JF4":
                case "YS3":
                case "5S3":
                    result = "Saab";
                    break;
                #endregion

                #region Saleen
                case "1S9":
                    result = "Saleen";
                    break;
                #endregion

                #region Saturn
                case "1G8":
                case "5GZ":
                    result = "Saturn";
                    break;
                #endregion

                #region Scion
                case "JTL":
                case "JTK":
                    result = "Scion";
                    break;
                #endregion

                #region Seat
                case "VSS":
                    result = "Seat";
                    break;
                #endregion

                #region Spartan Motors
                case "4VZ":
                case "4S7":
                    // The returned text is shorter than the region label above.
                    result = "Spartan";
                    break;
                #endregion

                #region Sterling
                // "2FW" and "2FZ" here differ only in the last letter from "2FU" and "2FV" in
                // another group.
                case "2FW":
                case "2FZ":
                case "49H":
                case "JLS":
                case "SAX":
                    result = "Sterling";
                    break;
                #endregion

                #region Subaru
                case "JF2":
                case "4S3":
                case "4S4":
                case "JF1":
                case "JF3":
                    result = "Subaru";
                    break;
                #endregion

                #region Suzuki
                case "2S2":
                case "KL5":
                case "JS3":
                case "JS2":
                case "JS4":
                case "2S3":
                    result = "Suzuki";
                    break;
                #endregion

                #region Thomas
                case "1T8":
                // "177" is only digits, but it is compared as text like any other label, so a
                // caller holding a number must pass exactly this three-character string.
                case "177":
                    result = "Thomas";
                    break;
                #endregion

                #region TMC
                case "1TU":
                    result = "TMC";
                    break;
                #endregion

                #region Toyota
                // Eighteen labels. "JT4" and "JTD" here sit beside "JTH" and "JTK" in other
                // groups.
                case "JT4":
                case "4TA":
                case "JT2":
                case "JT3":
                case "JT5":
                case "5TD":
                case "4T1":
                case "5TF":
                case "4T3":
                case "5TE":
                case "1NX":
                case "2T1":
                case "5TB":
                case "JTM":
                case "JTN":
                case "JTD":
                case "3TM":
                case "JTE":
                    result = "Toyota";
                    break;
                #endregion

                #region Triumph
                case "SAT":
                    result = "Triumph";
                    break;
                #endregion

                #region TVR
                case "SDL":
                    // The returned text is longer than the region label above, which plays no part
                    // in the result.
                    result = "TVR Engineering";
                    break;
                #endregion

                #region Utilimaster
                case "45V":
                    result = "Utilimaster";
                    break;
                #endregion

                #region Volkswagen
                // Nine labels. "9BW" here and "9BF" in another group differ only in the last
                // character.
                case "1VW":
                case "1V1":
                case "3VW":
                case "9BW":
                case "WVW":
                case "9DW":
                case "WVG":
                case "WV2":
                case "WV3":
                    result = "Volkswagen";
                    break;
                #endregion

                #region Volvo
                // Fifteen labels. Nothing depends on where a section sits in the switch, so a new
                // group can go anywhere as long as its labels are new.
                case "4VL":
                case "4V1":
                case "4V2":
                case "4V4":
                case "4V5":
                case "4VG":
                case "4VM":
                case "4VH":
                case "YV1":
                case "YV2":
                case "YV4":
                case "YV5":
                case "YB3":
                case "1WU":
                case "4VA":
                    result = "Volvo";
                    break;
                #endregion

                #region Western Star Trucks
                case "2WK":
                case "2WL":
                case "5CK":
                case "5KJ":
                case "5KK":
                    result = "Western Star Trucks";
                    break;
                #endregion

                #region Winnebago
                case "1WV":
                    result = "Winnebago";
                    break;
                #endregion

                #region Workhorse
                case "5B4":
                case "5T4":
                    result = "Workhorse";
                    break;
                #endregion

                #region WRV
                // Last group; the default section below handles every string no label matched.
                case "18X":
                    result = "WRV";
                    break;
                #endregion

                // Assigning null here gives the out parameter a value on the unmatched path, which
                // C# requires before returning. A code outside every group therefore leaves result
                // null.
                default:
                    result = null;
                    break;
            }

            // Success is read back from result, not tracked separately, so every matched section
            // must assign a non-null string, or a known code would be reported as unknown.
            return result != null;
        }
    }
}
