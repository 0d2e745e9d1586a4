/*
 * Turns a captured vehicle make code into its full make name and leaves text it cannot map
 * unchanged. Format parses the input against NcicModelCode by exact, case-sensitive member name or
 * by number. A switch then maps each member to its name, and unparsed text or numbers outside the
 * members fall through as they came in.
 */
using System;

namespace Vellalor.Activity.Common.Activities.Parsing.CaptureInfos.CapturePatterns
{
    /// <summary>
    /// Format is the only member callers use, and the class has no fields, so one instance can
    /// format any number of values.
    /// </summary>
    public class MakeCapturePattern : CapturePattern
    {
        /// <summary>
        /// Member names must match the incoming code text exactly, because Enum.TryParse matches
        /// them by name and case. Members get numbers in declaration order (ACUR = 0, ALFA = 1,
        /// AMER = 2, ASUN = 3). A numeric input such as "3" parses as ASUN, so reordering or
        /// inserting members changes the result for numeric input. Every new member also needs a
        /// case below, or Format passes its code through unchanged.
        /// </summary>
        enum NcicModelCode
        {
            ACUR,
            ALFA,
            AMER,
            ASUN,
            AUDI,
            AUST,
            BMW,
            BUIC,
            CADI,
            CAP,
            CHEV,
            CHRY,
            DAEW,
            DAIH,
            DODG,
            EGIL,
            FIAT,
            FORD,
            FRHT,
            FWD,
            GEO,
            /// <summary>
            /// GM and GMC are separate members, and TryParse matches whole names, so "GMC" never
            /// resolves to GM.
            /// </summary>
            GM,
            GMC,
            HD,
            HINO,
            HOND,
            HYUN,
            INFI,
            INTL,
            ISU,
            IVEC,
            JAGU,
            JEEP,
            JENS,
            KAWK,
            /// <summary>
            /// KW is declared before KIA, so the list is not alphabetical: KW is 35 and KIA is 36,
            /// and sorting the members would renumber both.
            /// </summary>
            KW,
            KIA,
            LADA,
            LNCI,
            LNDR,
            /// <summary>
            /// LEXS follows LNCI and LNDR, which gives it 40; numeric input depends on this exact
            /// order.
            /// </summary>
            LEXS,
            LINC,
            MACK,
            MAZD,
            /// <summary>
            /// MERZ (44) comes before MERC (45) and MERK (46), again out of alphabetical order.
            /// </summary>
            MERZ,
            MERC,
            MERK,
            MG,
            MITS,
            NISS,
            OLDS,
            OPEL,
            OSHK,
            PASS,
            /// <summary>
            /// PTRB sits at 54, ahead of PEUG at 55.
            /// </summary>
            PTRB,
            PEUG,
            PLYM,
            PONT,
            PORS,
            RENA,
            SAA,
            /// <summary>
            /// STRN is 61 and SSI is 62, and both keep these numbers only while nothing is inserted
            /// above them.
            /// </summary>
            STRN,
            SSI,
            STRG,
            SUBA,
            SUZI,
            TOYT,
            TRIU,
            VOLK,
            VOLV,
            WHIT,
            WHGM,
            WINN,
            YAMA,
            /// <summary>
            /// YUGO is the last member at 74, so "74" is the highest number that maps to a make;
            /// "75" falls to the default case.
            /// </summary>
            YUGO,
        }

        /// <summary>
        /// Both branches assign parsedValue, so the result is either a mapped name or the input
        /// itself, and TryParse reports bad text by returning false rather than throwing.
        /// </summary>
        public override string Format(string value)
        {
            string parsedValue;
            NcicModelCode modelCode;
            // Enum.TryParse also accepts comma-separated names and ORs their numbers: "ALFA,AMER"
            // gives 1 | 2 = 3, which is ASUN, so the result is "ASUNA".
            if (Enum.TryParse(value, out modelCode))
            {
                // All 75 members currently have a case, so the default branch is reached only by
                // numbers that match no member.
                switch (modelCode)
                {
                    case NcicModelCode.ACUR:
                        // ACUR is 0, so the numeric input "0" also produces "ACURA".
                        parsedValue = "ACURA";
                        break;

                    case NcicModelCode.ALFA:
                        parsedValue = "ALFA ROMEO";
                        break;

                    case NcicModelCode.AMER:
                        parsedValue = "AMERICAN MOTORS";
                        break;

                    case NcicModelCode.ASUN:
                        parsedValue = "ASUNA";
                        break;

                    // Where the name equals the code, this case still matters for numeric input:
                    // "4" parses to AUDI and returns "AUDI", but without the case the default
                    // would return "4".
                    case NcicModelCode.AUDI:
                        parsedValue = "AUDI";
                        break;

                    case NcicModelCode.AUST:
                        parsedValue = "AUSTIN";
                        break;

                    case NcicModelCode.BMW:
                        parsedValue = "BMW";
                        break;

                    case NcicModelCode.BUIC:
                        parsedValue = "BUICK";
                        break;

                    case NcicModelCode.CADI:
                        parsedValue = "CADILLAC";
                        break;

                    case NcicModelCode.CAP:
                        parsedValue = "CAPRI";
                        break;

                    case NcicModelCode.CHEV:
                        parsedValue = "CHEVROLET";
                        break;

                    case NcicModelCode.CHRY:
                        parsedValue = "CHRYSLER";
                        break;

                    case NcicModelCode.DAEW:
                        parsedValue = "DAEWOO";
                        break;

                    case NcicModelCode.DAIH:
                        parsedValue = "DAIHATSU";
                        break;

                    case NcicModelCode.DODG:
                        parsedValue = "DODGE";
                        break;

                    // The code EGIL maps to "EAGLE", so the output cannot be derived from the
                    // code's letters and each pair has to be kept by hand.
                    case NcicModelCode.EGIL:
                        parsedValue = "EAGLE";
                        break;

                    case NcicModelCode.FIAT:
                        parsedValue = "FIAT";
                        break;

                    case NcicModelCode.FORD:
                        parsedValue = "FORD";
                        break;

                    case NcicModelCode.FRHT:
                        parsedValue = "FREIGHTLINER";
                        break;

                    case NcicModelCode.FWD:
                        parsedValue = "FWD";
                        break;

                    case NcicModelCode.GEO:
                        parsedValue = "GEO";
                        break;

                    case NcicModelCode.GM:
                        parsedValue = "GM";
                        break;

                    case NcicModelCode.GMC:
                        parsedValue = "GMC";
                        break;

                    // Short codes such as HD can expand to multi-word names separated by a space.
                    case NcicModelCode.HD:
                        parsedValue = "HARLEY DAVIDSON";
                        break;

                    case NcicModelCode.HINO:
                        parsedValue = "HINO";
                        break;

                    case NcicModelCode.HOND:
                        parsedValue = "HONDA";
                        break;

                    case NcicModelCode.HYUN:
                        parsedValue = "HYUNDAI";
                        break;

                    case NcicModelCode.INFI:
                        parsedValue = "INFINITI";
                        break;

                    case NcicModelCode.INTL:
                        parsedValue = "INTERNATIONAL";
                        break;

                    case NcicModelCode.ISU:
                        parsedValue = "ISUZU";
                        break;

                    case NcicModelCode.IVEC:
                        parsedValue = "IVECO";
                        break;

                    case NcicModelCode.JAGU:
                        parsedValue = "JAGUAR";
                        break;

                    case NcicModelCode.JEEP:
                        parsedValue = "JEEP";
                        break;

                    case NcicModelCode.JENS:
                        parsedValue = "JENSEN";
                        break;

                    case NcicModelCode.KAWK:
                        parsedValue = "KAWASAKI";
                        break;

                    case NcicModelCode.KW:
                        parsedValue = "KENWORTH";
                        break;

                    case NcicModelCode.KIA:
                        parsedValue = "KIA";
                        break;

                    case NcicModelCode.LADA:
                        parsedValue = "LADA";
                        break;

                    case NcicModelCode.LNCI:
                        parsedValue = "LANCIA";
                        break;

                    case NcicModelCode.LNDR:
                        parsedValue = "LAND ROVER";
                        break;

                    case NcicModelCode.LEXS:
                        parsedValue = "LEXUS";
                        break;

                    case NcicModelCode.LINC:
                        parsedValue = "LINCOLN";
                        break;

                    case NcicModelCode.MACK:
                        parsedValue = "MACK";
                        break;

                    case NcicModelCode.MAZD:
                        parsedValue = "MAZDA";
                        break;

                    case NcicModelCode.MERZ:
                        parsedValue = "MERCEDES BENZ";
                        break;

                    case NcicModelCode.MERC:
                        parsedValue = "MERCURY";
                        break;

                    case NcicModelCode.MERK:
                        parsedValue = "MERKUR";
                        break;

                    case NcicModelCode.MG:
                        parsedValue = "MG";
                        break;

                    case NcicModelCode.MITS:
                        parsedValue = "MITSUBISHI";
                        break;

                    case NcicModelCode.NISS:
                        parsedValue = "NISSAN";
                        break;

                    case NcicModelCode.OLDS:
                        parsedValue = "OLDSMOBILE";
                        break;

                    case NcicModelCode.OPEL:
                        parsedValue = "OPEL";
                        break;

                    case NcicModelCode.OSHK:
                        parsedValue = "OSHKOSH";
                        break;

                    // Feeding "PASSPORT" back in fails the parse and returns it unchanged, so a
                    // second pass does not alter this expanded name.
                    case NcicModelCode.PASS:
                        parsedValue = "PASSPORT";
                        break;

                    case NcicModelCode.PTRB:
                        parsedValue = "PETERBILT";
                        break;

                    case NcicModelCode.PEUG:
                        parsedValue = "PEUGEOT";
                        break;

                    case NcicModelCode.PLYM:
                        parsedValue = "PLYMOUTH";
                        break;

                    case NcicModelCode.PONT:
                        parsedValue = "PONTIAC";
                        break;

                    case NcicModelCode.PORS:
                        parsedValue = "PORSCHE";
                        break;

                    case NcicModelCode.RENA:
                        parsedValue = "RENAULT";
                        break;

                    // SAA maps to "SAAB", but the parse needs the exact three letters, so the
                    // input "SAAB" fails and passes through as "SAAB".
                    case NcicModelCode.SAA:
                        parsedValue = "SAAB";
                        break;

                    case NcicModelCode.STRN:
                        parsedValue = "SATURN";
                        break;

                    case NcicModelCode.SSI:
                        parsedValue = "SSI";
                        break;

                    case NcicModelCode.STRG:
                        parsedValue = "STERLING";
                        break;

                    case NcicModelCode.SUBA:
                        parsedValue = "SUBARU";
                        break;

                    case NcicModelCode.SUZI:
                        parsedValue = "SUZUKI";
                        break;

                    case NcicModelCode.TOYT:
                        parsedValue = "TOYOTA";
                        break;

                    case NcicModelCode.TRIU:
                        parsedValue = "TRIUMPH";
                        break;

                    case NcicModelCode.VOLK:
                        parsedValue = "VOLKSWAGEN";
                        break;

                    case NcicModelCode.VOLV:
                        parsedValue = "VOLVO";
                        break;

                    case NcicModelCode.WHIT:
                        parsedValue = "WHITE";
                        break;

                    // WHGM yields "WHITEGMC" with no space, unlike the spaced two-word names
                    // elsewhere, so downstream matches must expect that exact form.
                    case NcicModelCode.WHGM:
                        parsedValue = "WHITEGMC";
                        break;

                    case NcicModelCode.WINN:
                        parsedValue = "WINNEBAGO";
                        break;

                    case NcicModelCode.YAMA:
                        parsedValue = "YAMAHA";
                        break;

                    case NcicModelCode.YUGO:
                        parsedValue = "YUGO";
                        break;

                    // Reached when the text parses to a number with no matching member, for
                    // example "500", or when a member has no case. Such a value passes through as
                    // captured.
                    default:
                        parsedValue = value;
                        break;
                }
            }
            else
            {
                // Text that is neither a member name nor a number, such as a lowercase or unknown
                // code, is returned as given; a null input returns null.
                parsedValue = value;
            }

            return parsedValue;
        }
    }
}
