using System;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.UnitNormalization;

namespace DriverLicense
{
    /// <summary>
    /// Turns card values into the library's enums: ages from birth dates, and the AAMVA codes for
    /// sex, eye and hair colour, compliance, name truncation and licence classes.
    /// </summary>
    internal static class AgeCalculator
    {
        /// <summary>Full years between Birthdate and AsOf; 0 for an unset birth date.</summary>
        internal static int CalculateAge(DateTime Birthdate, DateTime AsOf)
        {
            if (Birthdate == DateTime.MinValue || Birthdate > AsOf)
                return 0;
            int age = AsOf.Year - Birthdate.Year;
            if (AsOf < Birthdate.AddYears(age))
                age--;
            return age;
        }

        internal static int Calculate(DateTime Birthdate) => CalculateAge(Birthdate, DateTime.Now.Date);
        internal static int IAgeFromBirthdate(DateTime Birthdate) => Calculate(Birthdate);

        /// <summary>AAMVA sex code: 1 or M male, 2 or F female, 9 or U unknown.</summary>
        internal static Gender ToGender(string Value)
        {
            switch ((Value ?? "").Trim().ToUpperInvariant())
            {
                case "": case "<": return Gender.Unspecified;
                case "1": case "M": return Gender.Male;
                case "2": case "F": return Gender.Female;
                case "9": case "U": case "X": return Gender.Unknown;
                default: return Gender.Invalid;
            }
        }

        internal static Gender IGenderFromString(string Value) => ToGender(Value);
        internal static Gender ParseGender(string Value) => ToGender(Value);

        /// <summary>
        /// Yes for one of YesValues (or Y/1), No for N/0, Unspecified when empty, else Invalid.
        /// </summary>
        internal static OptionalYesNo ToYesNo(string Value, string[] YesValues)
        {
            if (string.IsNullOrEmpty(Value))
                return OptionalYesNo.Unspecified;
            Value = Value.Trim().ToUpperInvariant();
            if (Array.IndexOf(YesValues, Value) > -1 || Value == "Y" || Value == "1")
                return OptionalYesNo.Yes;
            if (Value == "N" || Value == "0")
                return OptionalYesNo.No;
            return OptionalYesNo.Invalid;
        }

        private static int Code(string Value, string Codes, out bool empty)
        {
            Value = (Value ?? "").Trim().ToUpperInvariant();
            empty = Value.Length == 0;
            int index = Value.Length == 3 ? Codes.IndexOf(Value, StringComparison.Ordinal) : -1;
            return index % 3 == 0 ? index / 3 : -1;
        }

        /// <summary>AAMVA eye colour codes, in EyeColor order from Unknown.</summary>
        internal static EyeColor ToEyeColor(string Value)
        {
            bool empty;
            int i = Code(Value, "UNKBLKBLUBROGRYGRNHAZMARPNKDIC", out empty);
            return empty ? EyeColor.Unspecified : i < 0 ? EyeColor.Invalid : (EyeColor)(i + 1);
        }

        /// <summary>AAMVA hair colour codes, in HairColor order from Unknown.</summary>
        internal static HairColor ToHairColor(string Value)
        {
            bool empty;
            int i = Code(Value, "UNKBALBLKBLNBROGRYREDSDYWHI", out empty);
            return empty ? HairColor.Unspecified : i < 0 ? HairColor.Invalid : (HairColor)(i + 1);
        }

        /// <summary>Compliance type (DDA): F fully, M materially, N not compliant.</summary>
        internal static ComplianceType ToComplianceType(string Value)
        {
            switch ((Value ?? "").Trim().ToUpperInvariant())
            {
                case "": return ComplianceType.Unspecified;
                case "F": return ComplianceType.FullyCompliant;
                case "M": return ComplianceType.MateriallyCompliant;
                case "N": return ComplianceType.NonCompliant;
                default: return ComplianceType.Invalid;
            }
        }

        /// <summary>Name truncation (DDE-DDG): T truncated, N not truncated, U unknown.</summary>
        internal static NameTruncation ToNameTruncation(string Value)
        {
            switch ((Value ?? "").Trim().ToUpperInvariant())
            {
                case "": return NameTruncation.Unspecified;
                case "T": return NameTruncation.Truncated;
                case "N": return NameTruncation.NotTruncated;
                case "U": return NameTruncation.Unknown;
                default: return NameTruncation.Invalid;
            }
        }

        internal static Country IIssuerCountry(Issuer Issuer)
        {
            switch (Issuer)
            {
                case Issuer.Unknown:
                    return Country.Unspecified;
                case Issuer.Alberta: case Issuer.BritishColumbia: case Issuer.Manitoba: case Issuer.NewBrunswick:
                case Issuer.Newfoundland: case Issuer.NorthwestTerritories: case Issuer.NovaScotia: case Issuer.Ontario:
                case Issuer.Quebec: case Issuer.PrinceEdwardIsland: case Issuer.Saskatchewan: case Issuer.Yukon:
                    return Country.Canada;
                case Issuer.Coahuila: case Issuer.Hidalgo:
                    return Country.Mexico;
                default:
                    return Country.USA;
            }
        }

        /// <summary>Federal commercial vehicle codes (DCH): only NONE is known.</summary>
        internal static CommercialVehicleCodes IPossibleCvcs(string Value)
        {
            return (Value == "" || Value == "NONE") ? CommercialVehicleCodes.None : CommercialVehicleCodes.Invalid;
        }

        /// <summary>
        /// Each letter of Codes is looked up in Letters and sets the flag at the same index; an
        /// unknown letter sets Invalid.
        /// </summary>
        private static int Flags(string Codes, string Letters)
        {
            int result = 0;
            foreach (char c in (Codes ?? "").ToUpperInvariant())
            {
                int i = Letters.IndexOf(c);
                if (i > -1) result |= 1 << i;
                else if (!char.IsWhiteSpace(c)) result |= int.MinValue;
            }
            return result;
        }

        internal static VehicleClasses IPossibleClass(string Value) => (VehicleClasses)Flags(Value, "ABCM");
        internal static Endorsements IPossibleEndorsements(string Value) => Value == "NONE" ? Endorsements.None : (Endorsements)Flags(Value, "MPTHN");
        internal static Restrictions IPossibleRestrictions(string Value) => Value == "NONE" ? Restrictions.None : (Restrictions)Flags(Value, "B");

        /// <summary>Citizen (C) or permanent resident (R) from a document discriminator.</summary>
        internal static Residency GetResidency(string Discriminator)
        {
            if (string.IsNullOrEmpty(Discriminator)) return Residency.Unspecified;
            switch (char.ToUpperInvariant(Discriminator[0]))
            {
                case 'C': return Residency.Citizen;
                case 'R': return Residency.PermanentResident;
                default: return Residency.Invalid;
            }
        }

        private const string Initials = "AL636033AK636059AZ636026AR636021CA636014CO636020CT636006DC636043DE636011FL636010GA636055HI636047ID636050IL636035IN636037IA636018KS636022KY636046LA636007ME636041MD636003MA636002MI636032MN636038MS636051MO636030MT636008NE636054NV636049NH636039NJ636036NM636009NY636001NC636004ND636034OH636023OK636058OR636029PA636025RI636052SC636005SD636042TN636053TX636015UT636040VT636024VA636000WA636045WV636061WI636031AS604427GU636019VI636062US636027AB990876BC636028MB636048NB636017NL636016NT999999NS636013ON636012QC604428PE604426SK636044YT604429CU636056HL636057PR604431";

        /// <summary>Postal abbreviation of the issuer, from its card code; empty if unknown.</summary>
        internal static string GetIssuerInitials(Issuer IssuerId)
        {
            int i = Initials.IndexOf(((int)IssuerId).ToString(), StringComparison.Ordinal);
            return (i >= 2 && i % 8 == 2) ? Initials.Substring(i - 2, 2) : string.Empty;
        }
    }
}
