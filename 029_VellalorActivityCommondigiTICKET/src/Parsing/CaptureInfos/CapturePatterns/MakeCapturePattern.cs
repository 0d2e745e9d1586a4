/*
 * Expands a captured vehicle make code into a full make name by parsing the text into a private
 * enum and switching on the result. Enum.TryParse is called without the ignoreCase flag, so only
 * exact-case names match, and an integer string also parses, to the member at that position. Text
 * that does not parse, and integers that name no member, come back unchanged. Each member's own
 * case is what turns it into a full name.
 */
using System;

namespace Vellalor.Activity.Common.digiTICKET.Activities.Parsing.CaptureInfos.CapturePatterns
{
    public class MakeCapturePattern : CapturePattern
    {
        /// <summary>
        /// The 75 members take the values 0 to 74 in declaration order, so "0" parses to ACUR and
        /// "74" to YUGO. Inserting or reordering a member renumbers every member after it and
        /// changes what each numeric capture produces. The member names are the parse keys and must
        /// match the captured codes exactly.
        /// </summary>
        private enum NcicModelCode
        {
            ACUR, ALFA, AMER, ASUN, AUDI, AUST, BMW, BUIC, CADI, CAP, CHEV, CHRY, DAEW, DAIH, DODG,
            EGIL, FIAT, FORD, FRHT, FWD, GEO, GM, GMC, HD, HINO, HOND, HYUN, INFI, INTL, ISU, IVEC,
            JAGU, JEEP, JENS, KAWK, KW, KIA, LADA, LNCI, LNDR, LEXS, LINC, MACK, MAZD, MERZ, MERC,
            MERK, MG, MITS, NISS, OLDS, OPEL, OSHK, PASS, PTRB, PEUG, PLYM, PONT, PORS,
            RENA, SAA, STRN, SSI, STRG, SUBA, SUZI, TOYT, TRIU, VOLK, VOLV, WHIT, WHGM, WINN,
            YAMA, YUGO
        }

        public override string Format(string value)
        {
            string retValue;
            // Besides a single name or an integer, TryParse accepts a comma-separated list of
            // names and ORs their values: "ACUR, AUDI" is 0 | 4 = 4, which yields AUDI.
            if (Enum.TryParse(value, out NcicModelCode o))
            {
                switch (o)
                {
                    // Each case sets a fixed uppercase name, so "ACUR" and "0" both give "ACURA".
                    case NcicModelCode.ACUR:
                        retValue = "ACURA";
                        break;
                    case NcicModelCode.ALFA:
                        retValue = "ALFA ROMEO";
                        break;
                    case NcicModelCode.AMER:
                        retValue = "AMERICAN MOTORS";
                        break;
                    case NcicModelCode.ASUN:
                        retValue = "ASUNA";
                        break;
                    // Codes that already equal the make, like AUDI, still need a case. "AUDI"
                    // would pass through unchanged anyway, but "4" becomes "AUDI" only because of
                    // this case.
                    case NcicModelCode.AUDI:
                        retValue = "AUDI";
                        break;
                    case NcicModelCode.AUST:
                        retValue = "AUSTIN";
                        break;
                    case NcicModelCode.BMW:
                        retValue = "BMW";
                        break;
                    case NcicModelCode.BUIC:
                        retValue = "BUICK";
                        break;
                    case NcicModelCode.CADI:
                        retValue = "CADILLAC";
                        break;
                    case NcicModelCode.CAP:
                        retValue = "CAPRI";
                        break;
                    case NcicModelCode.CHEV:
                        retValue = "CHEVROLET";
                        break;
                    case NcicModelCode.CHRY:
                        retValue = "CHRYSLER";
                        break;
                    case NcicModelCode.DAEW:
                        retValue = "DAEWOO";
                        break;
                    case NcicModelCode.DAIH:
                        retValue = "DAIHATSU";
                        break;
                    case NcicModelCode.DODG:
                        retValue = "DODGE";
                        break;
                    // The code and the output are independent strings: EGIL gives EAGLE, so the
                    // output cannot be worked out from the member name.
                    case NcicModelCode.EGIL:
                        retValue = "EAGLE";
                        break;
                    case NcicModelCode.FIAT:
                        retValue = "FIAT";
                        break;
                    case NcicModelCode.FORD:
                        retValue = "FORD";
                        break;
                    case NcicModelCode.FRHT:
                        retValue = "FREIGHTLINER";
                        break;
                    // FWD returns itself, as do BMW, GEO and KIA. The case still matters for
                    // numeric input such as "19".
                    case NcicModelCode.FWD:
                        retValue = "FWD";
                        break;
                    case NcicModelCode.GEO:
                        retValue = "GEO";
                        break;
                    // GM and GMC are separate members. Parsing matches whole names, so "GMC" never
                    // resolves to GM and "GM" never resolves to GMC.
                    case NcicModelCode.GM:
                        retValue = "GM";
                        break;
                    case NcicModelCode.GMC:
                        retValue = "GMC";
                        break;
                    // HD expands to two words, and callers receive the space as part of the make.
                    case NcicModelCode.HD:
                        retValue = "HARLEY DAVIDSON";
                        break;
                    case NcicModelCode.HINO:
                        retValue = "HINO";
                        break;
                    case NcicModelCode.HOND:
                        retValue = "HONDA";
                        break;
                    case NcicModelCode.HYUN:
                        retValue = "HYUNDAI";
                        break;
                    case NcicModelCode.INFI:
                        retValue = "INFINITI";
                        break;
                    case NcicModelCode.INTL:
                        retValue = "INTERNATIONAL";
                        break;
                    // ISU is the full member name. A longer spelling such as "ISUZ" does not parse
                    // and is returned as captured.
                    case NcicModelCode.ISU:
                        retValue = "ISUZU";
                        break;
                    case NcicModelCode.IVEC:
                        retValue = "IVECO";
                        break;
                    case NcicModelCode.JAGU:
                        retValue = "JAGUAR";
                        break;
                    case NcicModelCode.JEEP:
                        retValue = "JEEP";
                        break;
                    case NcicModelCode.JENS:
                        retValue = "JENSEN";
                        break;
                    case NcicModelCode.KAWK:
                        retValue = "KAWASAKI";
                        break;
                    // KW is member 35 and KIA is member 36, so the numeric text "35" gives
                    // KENWORTH. Declaration order, not alphabetical order, sets these numbers.
                    case NcicModelCode.KW:
                        retValue = "KENWORTH";
                        break;
                    case NcicModelCode.KIA:
                        retValue = "KIA";
                        break;
                    case NcicModelCode.LADA:
                        retValue = "LADA";
                        break;
                    case NcicModelCode.LNCI:
                        retValue = "LANCIA";
                        break;
                    case NcicModelCode.LNDR:
                        retValue = "LAND ROVER";
                        break;
                    case NcicModelCode.LEXS:
                        retValue = "LEXUS";
                        break;
                    case NcicModelCode.LINC:
                        retValue = "LINCOLN";
                        break;
                    case NcicModelCode.MACK:
                        retValue = "MACK";
                        break;
                    case NcicModelCode.MAZD:
                        retValue = "MAZDA";
                        break;
                    // MERZ, MERC and MERK differ by one letter yet give three different makes. A
                    // capture with any one of them parses, so a misread letter produces another
                    // make instead of falling through unchanged.
                    case NcicModelCode.MERZ:
                        retValue = "MERCEDES BENZ";
                        break;
                    case NcicModelCode.MERC:
                        retValue = "MERCURY";
                        break;
                    case NcicModelCode.MERK:
                        retValue = "MERKUR";
                        break;
                    case NcicModelCode.MG:
                        retValue = "MG";
                        break;
                    case NcicModelCode.MITS:
                        retValue = "MITSUBISHI";
                        break;
                    case NcicModelCode.NISS:
                        retValue = "NISSAN";
                        break;
                    case NcicModelCode.OLDS:
                        retValue = "OLDSMOBILE";
                        break;
                    case NcicModelCode.OPEL:
                        retValue = "OPEL";
                        break;
                    case NcicModelCode.OSHK:
                        retValue = "OSHKOSH";
                        break;
                    case NcicModelCode.PASS:
                        retValue = "PASSPORT";
                        break;
                    case NcicModelCode.PTRB:
                        retValue = "PETERBILT";
                        break;
                    case NcicModelCode.PEUG:
                        retValue = "PEUGEOT";
                        break;
                    case NcicModelCode.PLYM:
                        retValue = "PLYMOUTH";
                        break;
                    case NcicModelCode.PONT:
                        retValue = "PONTIAC";
                        break;
                    case NcicModelCode.PORS:
                        retValue = "PORSCHE";
                        break;
                    case NcicModelCode.RENA:
                        retValue = "RENAULT";
                        break;
                    // SAA is matched as a whole name. "SAAB" is not a member and is returned
                    // unchanged, which here happens to be the same text.
                    case NcicModelCode.SAA:
                        retValue = "SAAB";
                        break;
                    case NcicModelCode.STRN:
                        retValue = "SATURN";
                        break;
                    case NcicModelCode.SSI:
                        retValue = "SSI";
                        break;
                    case NcicModelCode.STRG:
                        retValue = "STERLING";
                        break;
                    case NcicModelCode.SUBA:
                        retValue = "SUBARU";
                        break;
                    case NcicModelCode.SUZI:
                        retValue = "SUZUKI";
                        break;
                    // TOYT is one of several codes shortened from the make. The case table, not
                    // any rule, supplies each expansion.
                    case NcicModelCode.TOYT:
                        retValue = "TOYOTA";
                        break;
                    case NcicModelCode.TRIU:
                        retValue = "TRIUMPH";
                        break;
                    case NcicModelCode.VOLK:
                        retValue = "VOLKSWAGEN";
                        break;
                    case NcicModelCode.VOLV:
                        retValue = "VOLVO";
                        break;
                    case NcicModelCode.WHIT:
                        retValue = "WHITE";
                        break;
                    case NcicModelCode.WHGM:
                        retValue = "WHITEGMC";
                        break;
                    case NcicModelCode.WINN:
                        retValue = "WINNEBAGO";
                        break;
                    case NcicModelCode.YAMA:
                        retValue = "YAMAHA";
                        break;
                    // YUGO is the last member, value 74. Any larger integer string parses but
                    // matches no case and reaches default.
                    case NcicModelCode.YUGO:
                        retValue = "YUGO";
                        break;
                    // Reached when a numeric string names no defined member, for example "500".
                    // Such a value passes through as captured.
                    default:
                        retValue = value;
                        break;
                }
            }
            else
            {
                // Reached for null, empty text, lowercase codes such as "ford" and any other text
                // that is neither a member name nor an integer. The input is returned as is, so
                // null stays null.
                retValue = value;
            }
            return retValue;
        }
    }
}
