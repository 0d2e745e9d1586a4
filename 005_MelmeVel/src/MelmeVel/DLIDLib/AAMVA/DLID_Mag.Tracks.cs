/*
 * Splits raw magnetic stripe text into tracks, builds the three segment readers from them (tracks
 * 1 and 3 are given track 2), and fills the card's fields once in the constructor. The properties
 * return those stored values. The expiry rules decode the special month codes of track 2, using
 * the birth date for two of them.
 */
using System;
using DriverLicense;

namespace MelmeVel.DLIDLib.AAMVA
{
    public sealed partial class DLID_Mag
    {
        /// <summary>
        /// Splits the stripe text into its tracks. Each track runs from its start sentinel to '?'
        /// and an optional check character: track 1 starts with '%', track 2 with ';' or '@', and
        /// whatever follows track 2 is track 3. Track 2 carries the issuer, number and dates, so
        /// it is required.
        /// </summary>
        internal DLID_Mag(string RawData)
        {
            // Index 0 holds track 1, index 1 track 2 and index 2 track 3; an index stays null when
            // its track is not found.
            string[] tracks = new string[3];
            int start = 0;
            while (start < RawData.Length)
            {
                // A track ends just after its terminator, or at the end of the data when no
                // terminator follows.
                int end = RawData.IndexOf(DataElementSubfile.DataTerminator, start);
                end = (end == -1) ? RawData.Length : end + 1;
                // A character after '?' that starts no track is the track's check character.
                if (end < RawData.Length && Array.IndexOf(DataElementSubfile.Separators[1], RawData[end]) == -1 && Array.IndexOf(DataElementSubfile.Separators[2], RawData[end]) == -1)
                {
                    // The check character is kept with its track, so the next track starts after
                    // it.
                    end++;
                }
                // The track is never empty, because end is always past start, so track[0] below is
                // always in range.
                string track = RawData.Substring(start, end - start);
                // A track 2 sentinel always wins, replacing any earlier track 2. Track 1 is taken
                // only while no track has been kept yet. The first other piece after track 2
                // becomes track 3, and any piece after that is dropped.
                if (Array.IndexOf(DataElementSubfile.Separators[1], track[0]) > -1)
                    tracks[1] = track;
                else if (tracks[1] == null && tracks[0] == null && Array.IndexOf(DataElementSubfile.Separators[0], track[0]) > -1)
                    tracks[0] = track;
                else if (tracks[1] != null && tracks[2] == null)
                    tracks[2] = track;
                // Example: "%AB?;12?" gives "%AB?" (no check character, since ';' opens a track),
                // then ";12?", which ends at the data's length.
                start = end;
            }
            if (tracks[1] == null)
            {
                throw new InvalidFormatException("The magnetic stripe data holds no track 2.");
            }

            // Track 2 is built first because the track 1 and track 3 readers take it.
            Track2 = new IssuerSegment(tracks[1]);
            Track1 = new HeaderSegment(tracks[0], Track2);
            Track3 = new PersonalSegment(tracks[2], Track2);
            tracksRead = Tracks.Track2;
            if (!((DataElementSubfile)Track1).IsEmpty) tracksRead |= Tracks.Track1;
            if (!((DataElementSubfile)Track3).IsEmpty) tracksRead |= Tracks.Track3;
            // The issuer comes from track 2 alone, so it is set even when tracks 1 and 3 are
            // absent.
            issuer = (Issuer)Track2.IssuerCode;

            // Track 2 holds the birth date as CCYY MM DD and the expiry as YY MM; month 77 never
            // expires, 88 and 99 expire in the birth month (88 of the following year).
            DateTime.TryParseExact(Track2.BirthYear + Track2.BirthMonth + Track2.BirthDay, "yyyyMMdd", LicensingModule.Culture, System.Globalization.DateTimeStyles.None, out birthdate);
            // If either expiry part fails to parse, or the month is none of the handled codes,
            // expirationDate is not assigned here.
            int year, month;
            if (int.TryParse(Track2.ExpirationYear, out year) && int.TryParse(Track2.ExpirationMonth, out month))
            {
                // Example: expiry year 25 becomes 2025; month 88 with birth month 6 gives month 6
                // of 2026.
                year += 2000;
                if (month == 77)
                {
                    expirationDate = DateTime.MaxValue.Date;
                }
                else if ((month == 88 || month == 99) && birthdate != DateTime.MinValue)
                {
                    // A failed birth date parse leaves birthdate at DateTime.MinValue, which is
                    // why 88 and 99 are skipped then.
                    expirationDate = new DateTime(month == 88 ? year + 1 : year, birthdate.Month, 1);
                    AdjustExpirationDate();
                }
                else if (month >= 1 && month <= 12)
                {
                    expirationDate = new DateTime(year, month, 1);
                    AdjustExpirationDate();
                }
            }

            // Name and address come only from track 1; the postal code is added only when track 3
            // was also read.
            if ((tracksRead & Tracks.Track1) != 0)
            {
                name = UnitNormalization.Name.FromSource(Track1.Name, issuer, SourceFormat.MagStripe);
                address = new UnitNormalization.Address(Track1.StreetAddress, null, Track1.City, Track1.State, (tracksRead & Tracks.Track3) != 0 ? Track3.PostalCode : null, null);
            }
            if ((tracksRead & Tracks.Track3) != 0)
            {
                vehicleClassCodes = new UnitNormalization.JurisdictionCodes(Track3.VehicleClass);
                restrictionCodes = new UnitNormalization.JurisdictionCodes(Track3.Restrictions);
                endorsementCodes = new UnitNormalization.JurisdictionCodes(Track3.Endorsements);
                // Height and weight are built only from non-empty text; otherwise the fields keep
                // their initial values.
                if (!string.IsNullOrEmpty(Track3.HeightText)) height = new UnitNormalization.Height(Track3.HeightText);
                if (!string.IsNullOrEmpty(Track3.WeightText)) weight = new UnitNormalization.Weight(Track3.WeightText, UnitNormalization.HeightUnit.Version2003GeneralSpecificationSection10);
            }
        }

        /// <summary>
        /// These return what the constructor stored; fields of a track that was not read keep their
        /// initial values.
        /// </summary>
        public override UnitNormalization.Name Name => name;
        public override UnitNormalization.Address Address => address;
        public override UnitNormalization.Height Height => height;
        public override UnitNormalization.Weight Weight => weight;
        public override UnitNormalization.JurisdictionCodes JurisdictionVehicleClass => vehicleClassCodes;
        public override UnitNormalization.JurisdictionCodes JurisdictionRestrictions => restrictionCodes;
        public override UnitNormalization.JurisdictionCodes JurisdictionEndorsements => endorsementCodes;
    }
}
