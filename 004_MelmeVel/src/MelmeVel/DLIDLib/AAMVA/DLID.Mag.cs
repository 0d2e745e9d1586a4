/*
 * Represents an identity card read from a magnetic stripe. It wraps up to three track records and
 * answers the DLID members from them. Each member first checks the matching bit in tracksRead and
 * returns a default when that track was not read. The ID number is built from track two on first
 * request: issuer rules turn two-digit letter codes into letters, and the result is cached in
 * idNumber. AdjustExpirationDate rewrites the stored expiration date using per-issuer rules. It
 * depends on DLIDType and IdNumber, so the track data, issuer and birthdate must already be set
 * when it runs.
 */
using System;

using MelmeVel.DLIDLib.UnitNormalization;
using App;
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Collections.Generic;

namespace MelmeVel.DLIDLib.AAMVA
{
    public sealed class DLID_Mag : DLID
    {
        /// <summary>
        /// The track records are only read when the matching bit of tracksRead is set; members
        /// never touch a track whose flag is clear.
        /// </summary>
        internal TrackOneData TrackOne;
        internal TrackTwoData TrackTwo;
        internal TrackThreeData TrackThree;
        private Issuer issuer;
        /// <summary>
        /// Cache for IdNumber. Null means the number has not been built yet, and the first call to
        /// IdNumber fills it.
        /// </summary>
        private String idNumber;
        /// <summary>
        /// DateTime.MinValue is treated as unset by AdjustExpirationDate, which leaves it alone in
        /// that case and otherwise may overwrite it.
        /// </summary>
        private DateTime expirationDate;
        private DateTime birthdate;
        private Tracks tracksRead;
        private JurisdictionCodes vehicleClass;
        private Height height;
        private Weight weight;
        private Name name;
        private Address address;
        private JurisdictionCodes restrictions;
        private JurisdictionCodes endorsements;

        public Tracks TracksRead
        {
            get
            {
                return tracksRead;
            }
        }

        /// <summary>
        /// True if any track that was read reports its Checksum flag as true. Tracks not read are
        /// ignored, so when no track was read the result is false.
        /// </summary>
        public Boolean ChecksumInvalid
        {
            get
            {
                var ret = new Boolean();
                if (((tracksRead & Tracks.Track1) == Tracks.Track1) && TrackOne.Checksum)
                {
                    ret = true;
                }
                else if (((tracksRead & Tracks.Track2) == Tracks.Track2) && TrackTwo.Checksum)
                {
                    ret = true;
                }
                else if (((tracksRead & Tracks.Track3) == Tracks.Track3) && TrackThree.Checksum)
                {
                    ret = true;
                }
                else
                {
                    ret = false;
                }

                return ret;
            }
        }

        public override Issuer Issuer
        {
            get
            {
                Issuer ret = issuer;
                return ret;
            }
        }

        public override String IdNumber
        {
            get
            {
                // Returns the cached value, so the issuer decoding below runs once per instance as
                // long as it produced a non-null string.
                if (idNumber != null){
                    return idNumber;
                }

                String ret;
                if (this.Issuer == Issuer.Iowa)
                {
                    // Iowa and Alabama start from the DL/permit number alone, without appending
                    // the discriminator.
                    idNumber = TrackTwo.DLorPermit;
                }
                else if (this.Issuer == Issuer.Alabama)
                {
                    idNumber = TrackTwo.DLorPermit;
                    Byte typeByte = new Byte();
                    // A numeric discriminator from 1 to 26 becomes a leading letter, for example
                    // "2" gives 2 + 64 = 66, which is 'B', prepended to the number. A value that
                    // is empty, not numeric or out of range leaves the number unchanged.
                    if (!String.IsNullOrEmpty(TrackTwo.Descriminator) && Byte.TryParse(TrackTwo.Descriminator, out typeByte))
                    {
                        if (typeByte > 0 && typeByte <= 26)
                        {
                            idNumber = Strings.Chr(checked(typeByte + 64)) + idNumber;
                        }
                    }
                }
                else
                {
                    // All other issuers start from the DL/permit number with the discriminator
                    // appended.
                    idNumber = TrackTwo.DLorPermit + TrackTwo.Descriminator;
                }

                // letters are stored as two digits (01 = A)
                if (
                    this.Issuer == Issuer.Arizona
                    || this.Issuer == Issuer.California
                    || this.Issuer == Issuer.Florida
                    || this.Issuer == Issuer.Idaho
                    || this.Issuer == Issuer.Illinois
                    || this.Issuer == Issuer.Kansas
                    || this.Issuer == Issuer.Massachusetts
                    || this.Issuer == Issuer.NewJersey
                    || this.Issuer == Issuer.WestVirginia
                    || this.Issuer == Issuer.Wisconsin
                    || this.Issuer == Issuer.Newfoundland
                    || this.Issuer == Issuer.Ontario
                    || this.Issuer == Issuer.Quebec
                )
                {
                    Byte typeByte = new Byte();
                    // The first two digits encode a letter, for example "05123" becomes 'E' +
                    // "123" = "E123". A pair that is not 01 to 26 leaves the number as is.
                    if (Byte.TryParse(Strings.Left(idNumber, 2), out typeByte))
                    {
                        if (typeByte > 0 && typeByte <= 26)
                        {
                            idNumber = Strings.Chr(checked(typeByte + 64)) + idNumber.Substring(2);
                        }
                    }
                }
                else if (
                    this.Issuer == Issuer.Maryland
                    || this.Issuer == Issuer.Michigan
                    || this.Issuer == Issuer.Minnesota
                )
                {
                    Byte typeByte = new Byte();
                    // The last two digits encode a letter that moves to the front. For example
                    // "123412" has trailing "12", which is 'L', giving "L1234".
                    if (Byte.TryParse(Strings.Right(idNumber, 2), out typeByte))
                    {
                        if (typeByte > 0 && typeByte <= 26)
                        {
                            idNumber = Strings.Chr(checked(typeByte + 64)) + Strings.Left(idNumber, idNumber.Length - 2);
                        }
                    }
                }
                else if (this.Issuer == Issuer.Ohio)
                {
                    Byte firstByte = new Byte();
                    Byte secondByte = new Byte();
                    // Both of the first two pairs must be codes from 01 to 26, for example
                    // "0102999" becomes "AB999"; otherwise nothing changes.
                    if (Byte.TryParse(Strings.Left(idNumber, 2), out firstByte) && Byte.TryParse(idNumber.Substring(2, 2), out secondByte))
                    {
                        if (firstByte > 0 && firstByte <= 26 && secondByte > 0 && secondByte <= 26)
                        {
                            idNumber = String.Concat(Conversions.ToString(Strings.Chr(checked(firstByte + 64))), Conversions.ToString(Strings.Chr(checked(secondByte + 64))), idNumber.Substring(4));
                        }
                    }
                }
                else if (this.Issuer == Issuer.NewHampshire)
                {
                    // Each position is applied to the string after the earlier replacements.
                    // Positions 2, 3 and 4 therefore turn three consecutive digit pairs starting
                    // at index 2 into three consecutive letters, or leave the number unchanged if
                    // any pair fails.
                    idNumber = LettersFromDigits(idNumber, 2, 3, 4);
                }
                else if (this.Issuer == Issuer.Iowa)
                {
                    if (idNumber.Length > 9)
                    {
                        // The same position rule applies here: pairs at index 3 and then index 4
                        // of the shrinking string become two adjacent letters.
                        idNumber = LettersFromDigits(idNumber, 3, 4);
                    }

                    // An 11-character result whose characters at index 3 and 4 are not numeric is
                    // cut to its first nine characters.
                    if ((idNumber.Length == 11) && (!Versioned.IsNumeric((Object)(idNumber.Substring(3, 2)))))
                    {
                        idNumber = Strings.Left(idNumber, 9);
                    }
                }
                else if (this.Issuer == Issuer.Manitoba)
                {
                    if ((TracksRead & (DLID.Tracks.Track3)) == DLID.Tracks.Track3)
                    {
                        // Manitoba takes track three's Reserved field instead, but only when track
                        // three was read; otherwise the track two result stands.
                        idNumber = TrackThree.Reserved;
                    }
                }

                ret = idNumber;
                return ret;
            }
        }

        public override DateTime ExpirationDate
        {
            get
            {
                DateTime ret = expirationDate;
                return ret;
            }
        }

        public override DateTime Birthdate
        {
            get
            {
                DateTime ret = birthdate;
                return ret;
            }
        }

        public override Byte AAMVAVersion
        {
            get
            {
                Byte ret;

                // A digit character gives its own value, for example '3' gives 3. Another
                // character maps by its code: 32 to 95 add 96, for example 'A' (65) gives 161, and
                // any other code gets the high bit set.
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    if (Char.IsDigit(TrackThree.AAMVAVersion))
                    {
                        ret = Byte.Parse(Conversions.ToString(TrackThree.AAMVAVersion));
                    }
                    else
                    {
                        // The checked cast throws OverflowException for a character whose code is
                        // above 255.
                        Byte typeByte = checked((Byte)Strings.Asc(TrackThree.AAMVAVersion));

                        if (typeByte >= 32 && typeByte <= 95)
                        {
                            ret = (Byte)(typeByte + 96);
                        }
                        else
                        {
                            ret = (Byte)(typeByte | 0x80);
                        }
                    }
                }
                else
                {
                    // 255 means the version is unknown because track three was not read.
                    ret = 255;
                }

                return ret;
            }
        }

        public override Byte JurisdictionVersion
        {
            get
            {
                Byte ret;

                if ((this.tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    if (Char.IsDigit(TrackThree.JuridictionVersion))
                    {
                        ret = Byte.Parse(Conversions.ToString(TrackThree.JuridictionVersion));
                    }
                    else
                    {
                        // This is the same mapping as AAMVAVersion, split into nested branches:
                        // codes below 32 and codes above 95 both get the high bit set.
                        Byte typeByte = checked((Byte)Strings.Asc(TrackThree.JuridictionVersion));

                        if (typeByte >= 32)
                        {
                            if (typeByte <= 95)
                            {
                                ret = (Byte)(typeByte + 96);
                            }
                            else
                            {
                                ret = (Byte)(typeByte | 0x80);
                            }
                        }
                        else
                        {
                            ret = (Byte)(typeByte | 0x80);
                        }
                    }
                }
                else
                {
                    ret = 255;
                }

                return ret;
            }
        }

        public override Gender Gender
        {
            get
            {
                Gender ret;
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    // Track three's raw sex, hair and eye values go through ValueConverter;
                    // without track three these members report Unspecified.
                    ret = ValueConverter.NormalizeGender(TrackThree.Sex);
                }
                else
                {
                    ret = Gender.Unspecified;
                }

                return ret;
            }
        }

        public override HairColor HairColor
        {
            get
            {
                HairColor ret;
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    ret = ValueConverter.NormalizeHairColor(TrackThree.HairColor);
                }
                else
                {
                    ret = HairColor.Unspecified;
                }

                return ret;
            }
        }

        public override EyeColor EyeColor
        {
            get
            {
                EyeColor ret;
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    ret = ValueConverter.NormalizeEyeColor(TrackThree.EyeColor);
                }
                else
                {
                    ret = EyeColor.Unspecified;
                }

                return ret;
            }
        }

        public String JurisdictionID
        {
            get
            {
                String ret;
                // This property and the three raw track-three strings below return null when track
                // three was not read.
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    ret = TrackThree.JurisdictionDesignated;
                }
                else
                {
                    ret = null;
                }

                return ret;
            }
        }

        public String Reserved
        {
            get
            {
                String ret;
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    ret = TrackThree.Reserved;
                }
                else
                {
                    ret = null;
                }

                return ret;
            }
        }

        public String ErrorCorrection
        {
            get
            {
                String ret;

                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    ret = TrackThree.ErrorCorrection;
                }
                else
                {
                    ret = null;
                }

                return ret;
            }
        }

        public String Security
        {
            get
            {
                String ret;
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    ret = TrackThree.SecurityVersion;
                }
                else
                {
                    ret = null;
                }

                return ret;
            }
        }

        public DateTime? IssueDate
        {
            get
            {
                // Starts as null and stays null when track three is absent, its issue date is
                // empty, or parsing fails.
                DateTime? ret = new DateTime?();
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    if (!String.IsNullOrEmpty(TrackThree.IssueDate))
                    {
                        try
                        {
                            // The expected layout is a two-digit day, an abbreviated month name
                            // and a four-digit year. The null provider means the month names come
                            // from the current culture.
                            ret = DateTime.ParseExact(TrackThree.IssueDate, Strings.Trim(Conversions.ToString("ddMMMyyyy")), null);
                        }
                        catch (Exception ex)
                        {
                            // A parse failure is swallowed: the Visual Basic error state is set
                            // and then cleared, and the result is null.
                            ProjectData.SetProjectError(ex);
                            ret = new DateTime?();
                            ProjectData.ClearProjectError();
                        }
                    }
                }

                return ret;
            }
        }

        public override DLIDType DLIDType
        {
            get
            {
                var ret = new DLIDType();
                if ((tracksRead & Tracks.Track3) == Tracks.Track3)
                {
                    // For Alabama this checks the decoded IdNumber, so a letter prefixed from the
                    // discriminator is part of the "ID" test. This check runs before the
                    // vehicle-class test.
                    if (issuer == Issuer.Alabama)
                    {
                        if (IdNumber.StartsWith(Strings.Trim("ID")))
                        {
                            ret = DLIDType.StateID;
                            return ret;
                        }
                    }

                    // No vehicle-class codes means the card carries no driving class, so it counts
                    // as a state ID.
                    if (String.IsNullOrEmpty(JurisdictionVehicleClass.Codes))
                    {
                        ret = DLIDType.StateID;
                    }
                    else
                    {
                        ret = DLIDType.License;
                    }
                }
                else
                {
                    ret = DLIDType.Undetermined;
                }

                return ret;
            }
        }

        /// <summary>
        /// Replaces the two-digit code at each position with its letter (01 = 'A', 26 = 'Z'),
        /// working on the already converted string. For example "12010203" with positions 2, 3, 4
        /// gives "12ABC". If any pair is not numeric or is outside 1 to 26, the untouched input is
        /// returned, so the change is all or nothing.
        /// </summary>
        private String LettersFromDigits(String value, params Int32[] positions)
        {
            String ret;
            String converted = value;
            Byte letterByte = new Byte();
            foreach (Int32 position in positions)
            {
                if (Byte.TryParse(converted.Substring(position, 2), out letterByte) && (letterByte > 0 && letterByte <= 26))
                {
                    converted = converted.Remove(position, 2);
                    converted = converted.Insert(position, Conversions.ToString(Strings.Chr(checked(letterByte + 64))));
                }
                else
                {
                    ret = value;
                    return ret;
                }
            }
            ret = converted;
            return ret;
        }

        /// <summary>
        /// Moves the stored expiration date within its year and month to the day each issuer
        /// actually uses, keeping the original time of day.
        /// </summary>
        private void AdjustExpirationDate()
        {
            var adjusted = new DateTime();
            Int32 year;
            Int32 month;
            Int32 day;
            year = expirationDate.Year;
            month = expirationDate.Month;
            day = expirationDate.Day;
            if (expirationDate.CompareTo(DateTime.MinValue) == 0)
            {
                return;
            }

            // Each case either sets adjusted to a full date, or changes only day and leaves
            // adjusted at MinValue so the block after the switch builds the date from year, month
            // and day.
            switch (issuer)
            {
                case Issuer.Alabama:
                    switch (this.DLIDType)
                    {
                        case DLIDType.License:
                            // Alabama licenses expire on the last day of the month. Permits expire
                            // on the day after the birthday's day number, which is clamped below;
                            // for example a birthday on the 31st gives 32, which becomes the
                            // month's last day.
                            day = DateTime.DaysInMonth(year, month);
                            break;

                        case DLIDType.Permit:
                            day = birthdate.Day + 1;
                            break;
                    }
                    break;

                case Issuer.Hawaii:
                    // This is the day before the birthday in the expiration month. A birthday on
                    // the 1st therefore gives the last day of the previous month.
                    adjusted = BirthdayInExpirationMonth().AddDays(-1);
                    break;

                case Issuer.Pennsylvania:
                    adjusted = this.DLIDType == DLIDType.StateID ? EndOfExpirationMonth() : BirthdayInExpirationMonth().AddDays(-1);
                    break;

                case Issuer.Kansas:
                case Issuer.Kentucky:
                    // Only cards with a "T" vehicle-class code move to the day after the birthday.
                    // For other cards neither day nor adjusted changes, so the rebuilt date equals
                    // the original and nothing is written.
                    if (JurisdictionVehicleClass.Codes.Contains(Strings.Trim("T")))
                    {
                        adjusted = BirthdayInExpirationMonth().AddDays(1);
                    }
                    break;

                case Issuer.Massachusetts:
                    if (this.DLIDType == DLIDType.StateID)
                    {
                        // Massachusetts state IDs are given the largest possible date.
                        adjusted = DateTime.MaxValue;
                    }
                    break;

                case Issuer.Oklahoma:
                    adjusted = EndOfExpirationMonth();
                    break;

                case Issuer.NewMexico:
                case Issuer.NewJersey:
                    adjusted = EndOfExpirationMonth();
                    break;

                case Issuer.Manitoba:
                    adjusted = BirthdayInExpirationMonth().AddDays(-1);
                    break;

                default:
                    // All other issuers expire on the birthday's day number within the stored
                    // expiration month and year.
                    day = birthdate.Day;
                    break;
            }

            if (adjusted.CompareTo(DateTime.MinValue) == 0)
            {
                // The day is clamped to the month's length. For example, birthday day 30 in a
                // 28-day February gives the 28th.
                day = Math.Min(day, DateTime.DaysInMonth(year, month));
                adjusted = new DateTime(year, month, day);
            }

            adjusted = adjusted.Add(expirationDate.TimeOfDay);
            // If the rule produced the same value, the field is left untouched.
            if (adjusted.CompareTo(expirationDate) == 0)
            {
                return;
            }

            expirationDate = adjusted;
        }

        private DateTime BirthdayInExpirationMonth()
        {
            // The birthday's day number placed in the expiration month, clamped to that month's
            // length.
            var ret = new DateTime(expirationDate.Year, expirationDate.Month, Math.Min(birthdate.Day, DateTime.DaysInMonth(expirationDate.Year, expirationDate.Month)));
            return ret;
        }

        private DateTime EndOfExpirationMonth()
        {
            // The last day of the expiration month.
            var ret = new DateTime(expirationDate.Year, expirationDate.Month, DateTime.DaysInMonth(expirationDate.Year, expirationDate.Month));
            return ret;
        }

        public override String ToString()
        {
            String ret;
            if ((tracksRead & Tracks.Track3) == Tracks.Track3)
            {
                // The type is shown only when track three was read, because the type depends on
                // it; otherwise the text "Unknown" is used.
                ret = String.Format(SharedState.Culture, Conversions.ToString("{0}, Issuer: {1}, Expires: {2}, Born: {3}, Type: {4}"), new Object[] { Versioned.TypeName((Object)this), this.Issuer.ToString(), ExpirationDate.ToShortDateString(), Birthdate.ToShortDateString(), this.IdType.ToString() });
            }
            else
            {
                ret = String.Format(SharedState.Culture, Conversions.ToString("{0}, Issuer: {1}, Expires: {2}, Born: {3}, Type: {4}"), new Object[] { Versioned.TypeName((Object)this), this.Issuer.ToString(), ExpirationDate.ToShortDateString(), Birthdate.ToShortDateString(), Strings.Trim("Unknown") });
            }

            return ret;
        }
    }
}
