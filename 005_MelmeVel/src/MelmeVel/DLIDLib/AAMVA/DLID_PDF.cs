/*
 * Turns an AAMVA PDF417 compliance string into named subfiles and exposes license fields read from
 * them. CreateForVersion checks the string, builds a DriverLicenseHeader and picks a
 * version-specific subclass; that subclass's constructor runs this base constructor, which stores
 * the header and raw text and calls Parse. Parse reads the subfile offset table that follows the
 * header, corrects each subfile's start and length against the raw text, keys the subfiles by
 * designator and chooses the primary one. Properties then read elements through GetFirstElement,
 * GetSubfileElement and GetDate, with issuer-specific fallbacks when the primary value is missing
 * or unusable. PrimarySubfile and SubfileSet stay null until Parse succeeds, so every reader
 * depends on it having run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Linq;
using MelmeVel.DLIDLib.MediaFormats.PDF417;
using MelmeVel.DLIDLib.UnitNormalization;
using DriverLicense;

namespace MelmeVel.DLIDLib.AAMVA
{
    public abstract partial class DLID_PDF : DLID
    {
        /// <summary>
        /// Text left after the last subfile. Parse sets it and clears it again if it becomes an
        /// extra subfile.
        /// </summary>
        internal string Remainder;
        internal DriverLicenseHeader Header;
        /// <summary>
        /// Every parsed subfile, keyed by its designator. It is assigned only when a primary
        /// subfile was found.
        /// </summary>
        internal Subfiles SubfileSet;
        /// <summary>
        /// The subfile that most properties read from. The last step of Parse picks it by a fixed
        /// designator priority.
        /// </summary>
        internal Subfile PrimarySubfile;
        /// <summary>
        /// The whole compliance string. All subfile offsets and lengths are character indexes into
        /// it.
        /// </summary>
        internal string RawData;
        private Weight __mWeight;
        private Name __mName;
        private Photo __mPhoto;
        private Name __mCustomerName;
        /// <summary>
        /// Set after the first read of Photo, so the photo lookup runs at most once even when it
        /// yields null.
        /// </summary>
        private bool _mEmbeddedData;
        private Height __mHeight;

        #region Constructors

        /// <summary>
        /// A malformed string throws ParseException out of this constructor, so a partly parsed
        /// object is never returned.
        /// </summary>
        internal DLID_PDF(DriverLicenseHeader fileHeader, string barcodeData) : base()
        {
            Header = fileHeader;
            RawData = barcodeData;

            // Header must be assigned first, because Parse reads its payload length, entry count
            // and marker characters, and Issuer reads Header.IssuerId.
            Parse();
        }

        #endregion

        #region Public Properties

        public override Issuer Issuer
        {
            get { return Header.IssuerId; }
        }

        public override byte AAMVAVersion
        {
            get { return Header.AamvaVersion; }
        }

        public override byte JurisdictionVersion
        {
            get { return Header.JurisdictionVersion; }
        }

        public Subfiles Subfiles
        {
            get { return SubfileSet; }
        }

        public override string IdNumber
        {
            get
            {
                // Falls back to null when the element is absent, because no empty-string id is
                // passed.
                string retVal = GetFirstElement(EmbeddedResources.hz(4015));

                // SPECIAL CASE -- Iowa sometimes has a DLID that is too long
                if (Issuer == Issuer.Iowa)
                {
                    // Iowa fix: an 11-character number whose characters at index 3 and 4 are not
                    // numeric is cut to its first 9 characters. For example, "123AB678901" becomes
                    // "123AB6789", while "12345678901" is kept whole.
                    if (!string.IsNullOrEmpty(retVal) && retVal.Length == 11)
                    {
                        if (!Versioned.IsNumeric(retVal.Substring(3, 2)))
                        {
                            retVal = Strings.Left(retVal, 9);
                        }
                    }
                }

                return retVal;
            }
        }

        public virtual DateTime? IssueDate
        {
            get
            {
                // Unlike ExpirationDate and Birthdate, this stays nullable: null means the element
                // is absent or no date format matched.
                return GetDate(EmbeddedResources.hz(4064));
            }
        }

        public override DateTime ExpirationDate
        {
            get
            {
                DateTime? retVal;
                // An absent or unparseable date becomes DateTime.MinValue rather than null, so
                // callers must test for that value.
                retVal = GetDate(EmbeddedResources.hz(4071));
                if (retVal.HasValue)
                    return retVal.Value;
                else
                    return DateTime.MinValue;
            }
        }

        public override DateTime Birthdate
        {
            get
            {
                DateTime? retVal;
                retVal = GetDate(EmbeddedResources.hz(4078));
                if (retVal.HasValue)
                    return retVal.Value;
                else
                    return DateTime.MinValue;
            }
        }

        public override Gender Gender
        {
            get
            {
                Gender retVal;

                // The element value is sanitized before mapping. Only an Unspecified result leads
                // to the Ontario fallback below.
                retVal = AgeCalculator.ToGender(LicensingModule.SanitizeOptional(GetFirstElement(EmbeddedResources.hz(4085))));
                // SPECIAL CASE: Attempt to guess the gender from the DLID on Ontario licenses
                if (retVal == Gender.Unspecified)
                {
                    if (Issuer == Issuer.Ontario)
                    {
                        try
                        {
                            byte genderHint;

                            // Spaces are stripped from the number, and the two characters at index
                            // 11 are read as a byte. A value above 50 means Female and any other
                            // value means Male, so "62" gives Female and "07" gives Male. A number
                            // that is too short throws inside the try, and Gender then stays
                            // Unspecified.
                            if (byte.TryParse(IdNumber.Replace(" ", "").Substring(11, 2), out genderHint) == true)
                            {
                                if (genderHint > 50)
                                {
                                    retVal = Gender.Female;
                                }
                                else
                                {
                                    retVal = Gender.Male;
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }

                return retVal;
            }
        }

        public override EyeColor EyeColor
        {
            get
            {
                EyeColor retVal;

                // Both Unspecified and Unknown lead to the issuer fallbacks below.
                retVal = AgeCalculator.ToEyeColor(LicensingModule.SanitizeOptional(GetFirstElement(EmbeddedResources.hz(4137))));

                if (retVal == EyeColor.Unspecified | retVal == EyeColor.Unknown)
                {
                    switch (this.Issuer)
                    {
                        case Issuer.PrinceEdwardIsland:
                            {
                                // The Prince Edward Island fallback reads a '/'-separated list
                                // from another subfile, and the first part that does not map to
                                // Invalid wins. If every part maps to Invalid, the result is
                                // Invalid instead of the earlier Unspecified or Unknown.
                                string valueString = LicensingModule.SanitizeOptional(GetSubfileElement(EmbeddedResources.hz(4144), EmbeddedResources.hz(4149)));
                                if (!string.IsNullOrEmpty(valueString))
                                {
                                    foreach (string value in valueString.Split(new char[] { '/' }))
                                    {
                                        retVal = AgeCalculator.ToEyeColor(value);
                                        if (retVal != EyeColor.Invalid)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            }

                        case Issuer.NewBrunswick:
                            {
                                // Same '/'-split rule as the case above, but New Brunswick reads a
                                // different subfile and element.
                                string valueString = LicensingModule.SanitizeOptional(GetSubfileElement(EmbeddedResources.hz(4156), EmbeddedResources.hz(4161)));
                                if (!string.IsNullOrEmpty(valueString))
                                {
                                    foreach (string value in valueString.Split(new char[] { '/' }))
                                    {
                                        retVal = AgeCalculator.ToEyeColor(value);
                                        if (retVal != EyeColor.Invalid)
                                        {
                                            break;
                                        }
                                    }
                                }
                                break;
                            }
                    }
                }

                return retVal;
            }
        }

        public override HairColor HairColor
        {
            get
            {
                HairColor retVal;

                // Only Indiana has a fallback. It reads a hair color element from the subfile that
                // Indiana, Iowa and Idaho also use for organ donor data.
                retVal = AgeCalculator.ToHairColor(LicensingModule.SanitizeOptional(GetFirstElement(EmbeddedResources.hz(4168))));

                if (retVal == HairColor.Unspecified)
                {
                    switch (this.Issuer)
                    {
                        case Issuer.Indiana:
                            {
                                retVal = AgeCalculator.ToHairColor(LicensingModule.SanitizeOptional(GetSubfileElement(EmbeddedResources.hz(4175), EmbeddedResources.hz(4180))));
                                break;
                            }
                    }
                }

                return retVal;
            }
        }

        public virtual string SSN
        {
            get
            {
                string retVal;

                // Returns null when the element is absent. For Maine, a value of 9 or more
                // characters is replaced by the result of LicenseDecryptor.io, which receives the
                // element id and this object. Shorter Maine values and all values from other
                // issuers are returned unchanged.
                retVal = GetFirstElement(EmbeddedResources.hz(2413));

                if (Header.IssuerId == Issuer.Maine)
                {
                    if (!string.IsNullOrEmpty(retVal))
                    {
                        if (retVal.Length >= 9)
                        {
                            retVal = LicenseDecryptor.io(EmbeddedResources.hz(2413), retVal, this);
                        }
                    }
                }

                return retVal;
            }
        }

        public virtual OptionalYesNo OrganDonor
        {
            get
            {
                OptionalYesNo retVal;

                // Two accepted strings are passed to ToYesNo. The fallback below runs only when
                // the mapping gives Unspecified.
                retVal = AgeCalculator.ToYesNo(GetFirstElement(EmbeddedResources.hz(4236)), new string[] { EmbeddedResources.hz(4243), EmbeddedResources.hz(4254) });

                if (retVal == OptionalYesNo.Unspecified)
                {
                    string valueString = null;

                    switch (this.Issuer)
                    {
                        case Issuer.Indiana:
                            {
                                // Indiana reads a different element than Iowa and Idaho, although
                                // all three use the same subfile.
                                valueString = GetSubfileElement(EmbeddedResources.hz(4175), EmbeddedResources.hz(4277));
                                break;
                            }
                        case Issuer.Iowa:
                        case Issuer.Idaho:
                            {
                                valueString = GetSubfileElement(EmbeddedResources.hz(4175), EmbeddedResources.hz(4284));
                                break;
                            }
                        case Issuer.NewMexico:
                            {
                                valueString = GetSubfileElement(EmbeddedResources.hz(4156), EmbeddedResources.hz(4291));
                                break;
                            }
                    }

                    // The fallback can only yield Yes: only an exact ordinal match with the
                    // hz(4243) string sets it, and any other value leaves Unspecified.
                    if (!string.IsNullOrEmpty(valueString))
                    {
                        if (string.CompareOrdinal(valueString, EmbeddedResources.hz(4243)) == 0)
                        {
                            retVal = OptionalYesNo.Yes;
                        }
                    }
                }

                return retVal;
            }
        }

        public virtual OptionalYesNo NonResident
        {
            get
            {
                OptionalYesNo retVal;

                // An empty string array is passed here, unlike OrganDonor, so ToYesNo gets no
                // extra accepted values.
                retVal = AgeCalculator.ToYesNo(GetFirstElement(EmbeddedResources.hz(4298)), new string[0]);

                return retVal;
            }
        }

        public virtual int? DuplicateCount
        {
            get
            {
                int outInt;
                int? retVal = null;

                // Returns null when the element is absent or is not a whole number.
                if (PrimarySubfile.ContainsElement(EmbeddedResources.hz(4305)))
                {
                    if (int.TryParse(PrimarySubfile.GetElement(EmbeddedResources.hz(4305)), out outInt))
                    {
                        retVal = outInt;
                    }
                }

                return retVal;
            }
        }

        public virtual string UniqueCustomerID
        {
            get
            {
                string retVal;

                retVal = GetFirstElement(EmbeddedResources.hz(4312));

                return retVal;
            }
        }

        public virtual string IssueTimestamp
        {
            get
            {
                string retVal;

                retVal = GetFirstElement(EmbeddedResources.hz(4319));

                return retVal;
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base Photo: code holding a DLID reference reads the
        /// base member, not this one.
        /// </summary>
        public new Photo Photo
        {
            get
            {
                if (!_mEmbeddedData)
                {
                    try
                    {
                        // Only Rhode Island gets a photo, built from a subfile element as
                        // JPEG2000. Every other issuer returns null.
                        switch (this.Issuer)
                        {
                            case Issuer.RhodeIsland:
                                {
                                    __mPhoto = new Photo(GetSubfileElement(EmbeddedResources.hz(4326), EmbeddedResources.hz(4331)), EmbeddedImageFormat.JPEG2000, this);
                                    break;
                                }
                        }
                    }
                    catch (ArgumentNullException ex)
                    {
                        
                    }

                    // The flag is set even after a caught exception, so a failed build is not
                    // retried and null is returned from then on.
                    _mEmbeddedData = true;
                }

                return __mPhoto;
            }
        }

        public override DLIDType DLIDType
        {
            get
            {
                // Issuer special cases come first and return early when they match. A case that
                // does not match falls through to the general rules below.
                DLIDType retVal;
                JurisdictionCodes vehicleClass;
                JurisdictionCodes endorsementCodes;
                JurisdictionCodes restrictionCodes;

                // SPECIAL CASES
                switch (this.Issuer)
                {
                    case Issuer.Alaska:
                        {
                            vehicleClass = JurisdictionVehicleClass;

                            // For Alaska, a vehicle class equal to the same designator that marks
                            // an ID subfile below means a state ID.
                            if (string.CompareOrdinal(vehicleClass.Codes, EmbeddedResources.hz(4338)) == 0)
                            {
                                retVal = DLIDType.StateID;
                                return retVal;
                            }
                            break;
                        }
                    case Issuer.Illinois:
                        {
                            var value = this.IdNumber;
                            // Test for Illinois ID formats

                            if (char.IsLetter(value[0]) && char.IsNumber(value[value.Length - 1]))
                            {
                                retVal = DLIDType.License;
                                return retVal;
                            }
                            else if (char.IsNumber(value[0]) && char.IsLetter(value[value.Length - 1]))
                            {
                                retVal = DLIDType.StateID;
                                return retVal;
                            }

                            break;
                        }
                    case Issuer.Minnesota:
                        {
                            // For Minnesota, an empty vehicle class gives Undetermined instead of
                            // the general fallback to StateID.
                            if (JurisdictionVehicleClass == JurisdictionCodes.Empty)
                            {
                                retVal = DLIDType.Undetermined;
                                return retVal;
                            }
                            break;
                        }
                    case Issuer.Alabama:
                        {
                            // For Alabama, a number that starts with the hz(2562) prefix is a
                            // state ID.
                            if (this.IdNumber.StartsWith(EmbeddedResources.hz(2562)))
                            {
                                retVal = DLIDType.StateID;
                                return retVal;

                            }
                            break;
                        }
                }

                // General testing
                // This is the first and simplest test -- a subfile designator exists for StateID or License
                if (string.CompareOrdinal(PrimarySubfile.SubfileType, EmbeddedResources.hz(4338)) == 0)
                {
                    retVal = DLIDType.StateID;
                }
                else if (this.Issuer == Issuer.Ontario && string.CompareOrdinal(PrimarySubfile.SubfileType, EmbeddedResources.hz(4343)) == 0)
                {
                    retVal = DLIDType.StateID;
                }
                else
                {
                    // Now check for a Class
                    vehicleClass = JurisdictionVehicleClass;
                    if (!string.IsNullOrEmpty(vehicleClass.Codes))
                    {
                        retVal = DLIDType.License;
                    }
                    else
                    {
                        endorsementCodes = JurisdictionEndorsements;
                        restrictionCodes = JurisdictionRestrictions;
                        if (!string.IsNullOrEmpty(endorsementCodes.Codes) || !string.IsNullOrEmpty(restrictionCodes.Codes))
                        {
                            retVal = DLIDType.Permit;
                        }
                        else
                        {
                            retVal = DLIDType.StateID;
                        }
                    }
                }

                // Done
                return retVal;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads only the primary subfile, with no fallback ids and no other subfiles.
        /// </summary>
        public string GetElement(string ElementId)
        {

            return PrimarySubfile.GetElement(ElementId);
        }

        #endregion

        #region Internal Properties

        internal string UnparsedRemainder
        {
            get { return Remainder; }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Tries the ids in order, and the first one present wins even if its value is empty. If
        /// none is present, the result is "" when the empty string was one of the ids passed, and
        /// null otherwise. For example, GetFirstElement(a, b, string.Empty) with neither a nor b
        /// present returns "".
        /// </summary>
        internal string GetFirstElement(params string[] elementIDs)
        {
            string retVal;
            foreach (string id in elementIDs)
            {
                if (PrimarySubfile.ContainsElement(id))
                {
                    retVal = PrimarySubfile.GetElement(id);
                    return retVal;
                }
            }
            if (Array.IndexOf(elementIDs, string.Empty) > -1)
            {
                retVal = string.Empty;
            }
            else
            {
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// Same rules as GetFirstElement, but it searches only the named subfile. A missing subfile
        /// is treated as if no id were found, so the empty-string rule still applies.
        /// </summary>
        internal string GetSubfileElement(string subfileType, params string[] elementIDs)
        {
            string retVal;
            if (SubfileSet.ContainsSubfile(subfileType))
            {
                Subfile subfile = SubfileSet[subfileType];
                foreach (string id in elementIDs)
                {
                    if (subfile.ContainsElement(id))
                    {
                        retVal = subfile[id];
                        return retVal;
                    }
                }
            }
            if (Array.IndexOf(elementIDs, string.Empty) > -1)
            {
                retVal = string.Empty;
            }
            else
            {
                retVal = null;
            }

            return retVal;
        }

        /// <summary>
        /// Get the DateTime object
        /// </summary>
        /// <remarks>Return null if the desired subfile or element does not exist.</remarks>
        internal DateTime? GetSubfileDate(string subfileType, string elementId)
        {
            // Formats are tried in order: yyyyMMdd, then MMddyyyy, then a general parse. An
            // eight-digit string that is valid both ways is therefore read year first. The null
            // provider means the current culture is used, and the last parse also depends on that
            // culture.
            DateTime? retVal = null;
            DateTime backupDate;
            string dateString;

            if (SubfileSet.ContainsSubfile(subfileType))
            {
                if (SubfileSet[subfileType].ContainsElement(elementId))
                {
                    dateString = SubfileSet[subfileType].GetElement(elementId);
                    if (!DateTime.TryParseExact(dateString, "yyyyMMdd", null, DateTimeStyles.None, out backupDate))
                    {
                        if (!DateTime.TryParseExact(dateString, "MMddyyyy", null, DateTimeStyles.None, out backupDate))
                        {
                            if (!DateTime.TryParse(dateString, out backupDate))
                            {
                                return retVal;
                            }
                        }
                    }

                    retVal = backupDate;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same format order as GetSubfileDate, applied to the primary subfile.
        /// </summary>
        internal DateTime? GetDate(string elementId)
        {
            DateTime? retVal = null;
            DateTime backupDate;
            string dateString;

            if (PrimarySubfile.ContainsElement(elementId))
            {
                dateString = PrimarySubfile.GetElement(elementId);
                if (!DateTime.TryParseExact(dateString, "yyyyMMdd", null, DateTimeStyles.None, out backupDate))
                {
                    if (!DateTime.TryParseExact(dateString, "MMddyyyy", null, DateTimeStyles.None, out backupDate))
                    {
                        if (!DateTime.TryParse(dateString, out backupDate))
                        {
                            return retVal;
                        }
                    }
                }

                retVal = backupDate;
            }
            return retVal;
        }

        /// <summary>
        /// Counts an element as found even when its value is empty.
        /// </summary>
        internal bool ContainsAnyKey(params string[] ids)
        {
            return HasAnyElement(false, ids);
        }

        /// <summary>
        /// With checkForNoneOrEmpty true, an id counts only when it is present and has a non-empty
        /// value. The first match stops the search.
        /// </summary>
        internal bool HasAnyElement(bool checkForNoneOrEmpty, params string[] ids)
        {
            bool retVal = false;

            foreach (string id in ids)
            {
                if (PrimarySubfile.ContainsElement(id))
                {
                    if (!checkForNoneOrEmpty || !string.IsNullOrEmpty(PrimarySubfile.GetElement(id)))
                    {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

        private void Parse()
        {
            int subfileCount = 0;
            int endElement = 0;
            int entryCount;
            bool isKnownSubfile;

            // The array starts with one slot, so the first offset entry can be read before the
            // entry count is known.
            DriverLicense.JurisdictionVersion[] subfileOffsets = new DriverLicense.JurisdictionVersion[1];
            // The header's count of entries. Zero means the count must be derived from the first
            // entry's offset.
            entryCount = Header.RevisionNumber;
            Dictionary<string, Subfile> subfiles = new Dictionary<string, Subfile>();
            if (entryCount > 0)
            {
                Array.Resize(ref subfileOffsets, entryCount);
            }

            // Get the offsets for each subfile and resize the subfileOffsets array if necessary
            do
            {
                try
                {
                    // Get the offsets based on the issuer (Yukon uses 12 characters per entry)
                    switch (this.Issuer)
                    {
                        case Issuer.Alberta:
                            {
                                subfileOffsets[subfileCount] = new DriverLicense.JurisdictionVersion(RawData.Substring(Header.PayloadLength + 10 * subfileCount, 10), true);
                                break;
                            }
                        case Issuer.Yukon:
                            {
                                subfileOffsets[subfileCount] = new DriverLicense.JurisdictionVersion(RawData.Substring(Header.PayloadLength + 12 * subfileCount, 12).Replace(Convert.ToString(Header.FirstCode), string.Empty), false);
                                break;
                            }
                        default:
                            {
                                subfileOffsets[subfileCount] = new DriverLicense.JurisdictionVersion(RawData.Substring(Header.PayloadLength + 10 * subfileCount, 10), false);
                                break;
                            }
                    }
                }
                catch (FormatException ex)
                {
                    throw new ParseException("Unable to parse subfile offset data from '" + RawData.Substring(Header.PayloadLength + 10 * subfileCount, 10) + "': " + ex.Message, ex);
                }

                // If the header gives no entry count, derive it from the first subfile offset
                if (entryCount == 0)
                {
                    try
                    {
                        // The count is the gap between the end of the header and the first subfile
                        // divided by the entry width of 10, rounded down, except that a remainder
                        // of 9 rounds up. For example, with PayloadLength 21, an offset of 41
                        // gives 2, 45 gives 2, and 50 gives 3.
                        int subfileOffsetTemp = Convert.ToInt32(Math.Round(Math.Floor(Convert.ToDouble(subfileOffsets[subfileCount].NumericPartOne - Header.PayloadLength) / 10)));
                        int remainder = (subfileOffsets[subfileCount].NumericPartOne - Header.PayloadLength) % 10;

                        // Fudge factor
                        if (remainder != 0)
                        {
                            if (remainder == 9)
                            {
                                subfileOffsetTemp += 1;
                            }
                        }
                        // A negative result makes Convert.ToUInt16 throw, and that becomes the
                        // ParseException below.
                        entryCount = Convert.ToUInt16(subfileOffsetTemp);

                        // The array already holds one slot. If the count comes out as 0, the loop
                        // stops after this single entry.
                        if (entryCount > 1)
                        {
                            Array.Resize(ref subfileOffsets, entryCount);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ParseException("Unable to get length of the Compliance Data for the file header: " + ex.Message, ex);
                    }
                }

                // The do-while always reads at least one entry. The count is derived only on the
                // first pass, since it is no longer zero afterwards.
                subfileCount++;
            } while (subfileCount < entryCount);

            // Now parse through each set of offsets and parse the data
            for (int i = 0; i <= subfileCount - 1; i++)
            {
                // The entry is a reference type, since null can be assigned to it, so changes made
                // through it are seen next pass as previousSubfile.
                DriverLicense.JurisdictionVersion subfile = subfileOffsets[i];

                try
                {
                    if (i == 0)
                    {
                        // The first subfile is moved to start right after the offset table. For
                        // example, PayloadLength 21 with 2 entries of 10 gives 41; Yukon uses 12
                        // per entry.
                        int entryWidth = this.Issuer == Issuer.Yukon ? 12 : 10;
                        if (subfile.NumericPartOne != Header.PayloadLength + entryCount * entryWidth)
                        {
                            subfile.NumericPartOne = Convert.ToUInt16(Header.PayloadLength + entryCount * entryWidth);
                        }
                    }
                    else
                    {
                        DriverLicense.JurisdictionVersion previousSubfile = subfileOffsets[i - 1];
                        // After these two steps, the offset always equals the previous subfile's
                        // start plus its possibly adjusted length, so subfiles are laid end to
                        // end.
                        if (endElement != 0)
                        {
                            subfile.NumericPartOne = Convert.ToUInt16(subfile.NumericPartOne + endElement);
                        }
                        if (subfile.NumericPartOne != Convert.ToUInt16(previousSubfile.NumericPartOne + previousSubfile.NumericPartTwo))
                        {
                            subfile.NumericPartOne = Convert.ToUInt16(previousSubfile.NumericPartOne + previousSubfile.NumericPartTwo);
                        }
                    }

                    // Clips the length so the subfile never runs past the end of RawData.
                    if (subfile.NumericPartOne + subfile.NumericPartTwo > RawData.Length)
                    {
                        subfile.NumericPartTwo = Convert.ToUInt16(RawData.Length - subfile.NumericPartOne);
                    }
                    // A subfile is expected to end with the header's third marker character. The
                    // one accepted exception is a last character equal to the first marker,
                    // followed by a character equal to the hz(4512) string.
                    if (RawData[subfile.NumericPartOne + subfile.NumericPartTwo - 1] != Header.ThirdCode)
                    {
                        if (!(RawData[subfile.NumericPartOne + subfile.NumericPartTwo - 1] == Header.FirstCode && RawData.Length > Convert.ToUInt16(subfile.NumericPartOne + subfile.NumericPartTwo) && Convert.ToString(RawData[Convert.ToUInt16(subfile.NumericPartOne + subfile.NumericPartTwo)]) == EmbeddedResources.hz(4512)))
                        {
                            // Not a good way to tell how long, so we'll search for it
                            endElement = RawData.IndexOf(Header.ThirdCode, subfile.NumericPartOne + 1);
                            if (endElement > 0)
                            {
                                if (endElement < RawData.Length - 1)
                                {
                                    // This is a guess value
                                    endElement = endElement - (subfile.NumericPartOne + subfile.NumericPartTwo - 1);
                                    subfile.NumericPartTwo = Convert.ToUInt16(subfile.NumericPartTwo + endElement);
                                }
                                else if(i == subfileCount - 1)
                                {
                                    // When the marker found is the final character of RawData,
                                    // only the last subfile is stretched to include it. For
                                    // example, offset 41 with the marker at 199 gives length 159.
                                    // For any other subfile, endElement is reset to 0.
                                    subfile.NumericPartTwo = Convert.ToUInt16(endElement - subfile.NumericPartOne + 1);
                                }
                                else
                                {
                                    endElement = 0;
                                }
                            }
                        }
                    }

                    // Get any trailing Jurisdiction-Specific values
                    if (i == subfileCount - 1 && Convert.ToUInt16(subfile.NumericPartOne + subfile.NumericPartTwo) < RawData.Length - 1) // last subfile and not EOF
                    {
                        Remainder = RawData.Substring(Convert.ToUInt16(subfile.NumericPartOne + subfile.NumericPartTwo));
                    }
                }
                catch (Exception ex)
                {
                    // Index and overflow failures from the arithmetic above become a
                    // ParseException that carries the cause's message.
                    throw new ParseException("Unable to parse subfile: " + ex.Message);
                }
                try
                {
                    // A subfile is known if its designator is one of three fixed ids, or the
                    // hz(4512) string followed by the first letter of the issuer's enum name ('I'
                    // for Iowa).
                    isKnownSubfile = subfile.JurisdictionCode == EmbeddedResources.hz(4592) ||
                           subfile.JurisdictionCode == EmbeddedResources.hz(4338) ||
                           subfile.JurisdictionCode == EmbeddedResources.hz(4343) ||
                           subfile.JurisdictionCode == EmbeddedResources.hz(4512) + Convert.ToString(this.Issuer.ToString()[0]);
                    // Dictionary.Add throws on a repeated designator, and that also becomes a
                    // ParseException.
                    subfiles.Add(subfile.JurisdictionCode, new Subfile(RawData.Substring(subfile.NumericPartOne, subfile.NumericPartTwo), Header, subfile.JurisdictionCode, isKnownSubfile));
                }
                catch (Exception ex)
                {
                    throw new ParseException("Unable to store subfile: " + ex.Message);
                }

                subfile = null;
            }

            // After initial parsing, see if there is a dangling special subfile
            if (!string.IsNullOrEmpty(Remainder))
            {
                // A remainder that starts with the hz(4512) string is stored whole as one more
                // subfile, typed by its first two characters. It is known only when those
                // characters match the issuer-specific designator built above. Any failure leaves
                // Remainder as it was.
                if (Convert.ToString(Remainder[0]) == EmbeddedResources.hz(4512))
                {
                    try
                    {
                        Subfile subfile = new Subfile(Remainder, Header, Strings.Left(Remainder, 2), string.CompareOrdinal(Strings.Left(Remainder, 2), EmbeddedResources.hz(4512) + Convert.ToString(this.Issuer.ToString()[0])) == 0);
                        subfiles.Add(subfile.SubfileType, subfile);
                        Remainder = null;
                    }
                    catch (Exception ex)
                    {
                        
                    }
                }
            }

            // The primary subfile is chosen by priority: the hz(4592) designator, then hz(4338),
            // then hz(4343) for Ontario only. If none is present, parsing fails.
            if (subfiles.ContainsKey(EmbeddedResources.hz(4592)))
            {
                SubfileSet = new Subfiles(subfiles);
                PrimarySubfile = subfiles[EmbeddedResources.hz(4592)];
            }
            else if (subfiles.ContainsKey(EmbeddedResources.hz(4338)))
            {
                SubfileSet = new Subfiles(subfiles);
                PrimarySubfile = subfiles[EmbeddedResources.hz(4338)];
            }
            else if (this.Issuer == Issuer.Ontario && subfiles.ContainsKey(EmbeddedResources.hz(4343)))
            {
                SubfileSet = new Subfiles(subfiles);
                PrimarySubfile = subfiles[EmbeddedResources.hz(4343)];
            }
            else
            {
                throw new ParseException("Unable to locate 'DL' or 'Dl' subfile designator in parsed data.");
            }
        }

        /// <summary>
        /// Strings shorter than 33 characters, or not starting with the hz(2437) character, are
        /// rejected before any header parsing.
        /// </summary>
        internal static DLID_PDF CreateForVersion(string complianceData)
        {
            if (complianceData.Length < 33)
            {
                throw new InvalidFormatException(EmbeddedResources.hz(4699));
            }
            if (Convert.ToString(complianceData[0]) != EmbeddedResources.hz(2437))
            {
                throw new InvalidFormatException(EmbeddedResources.hz(4786));
            }

            DLID_PDF retElement;
            DriverLicenseHeader fileHeader = new DriverLicenseHeader(complianceData);
            // The header's version byte picks the subclass. Each subclass constructor runs Parse,
            // so parse errors from the chosen type surface here as ParseException.
            switch (fileHeader.AamvaVersion)
            {
                case 1:
                    {
                        retElement = new DLID_PDF1(fileHeader, complianceData);
                        break;
                    }
                case 2:
                    {
                        retElement = new DLID_PDF2(fileHeader, complianceData);
                        break;
                    }
                case 3:
                    {
                        retElement = new DLID_PDF3(fileHeader, complianceData);
                        break;
                    }
                case 4:
                    {
                        retElement = new DLID_PDF4(fileHeader, complianceData);
                        break;
                    }
                case 5:
                    {
                        retElement = new DLID_PDF5(fileHeader, complianceData);
                        break;
                    }
                case 6:
                    {
                        retElement = new DLID_PDF6(fileHeader, complianceData);
                        break;
                    }
                case 7:
                    {
                        retElement = new DLID_PDF7(fileHeader, complianceData);
                        break;
                    }
                case 8:
                    {
                        retElement = new DLID_PDF8(fileHeader, complianceData);
                        break;
                    }
                case 9:
                    {
                        retElement = new DLID_PDF9(fileHeader, complianceData);
                        break;
                    }
                // Any version outside 1 to 9 is rejected, with the version number added to the
                // message.
                default:
                    {
                        throw new InvalidFormatException(EmbeddedResources.hz(4853) + fileHeader.AamvaVersion.ToString());

                    }
            }
            return retElement;
        }

        public override string ToString()
        {
            // An absent issue date prints "N/A". Absent expiration and birth dates print as
            // DateTime.MinValue.
            string IssueDateString = this.IssueDate != null ? this.IssueDate.Value.ToShortDateString() : "N/A";

            // The format string uses LicensingModule.Culture, but the pre-formatted short dates
            // use the current culture. {3:d2} pads the version to two digits, so 5 prints as "05".
            return string.Format(LicensingModule.Culture, Versioned.TypeName(this) + "[{0}] from Issuer=[{1}]({2}) V{3:d2} issued {4} expires {5} Birthdate {6}",
                this.IdType.ToString(), this.Issuer, this.Issuer.ToString(), this.JurisdictionVersion, IssueDateString, this.ExpirationDate.ToShortDateString(), this.Birthdate.ToShortDateString());
        }
        #endregion
    }
}
