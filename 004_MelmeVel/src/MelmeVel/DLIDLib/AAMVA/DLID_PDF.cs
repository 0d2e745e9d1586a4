/*
 * Parses an AAMVA PDF417 driver licence or ID card string into subfiles and exposes its fields as
 * typed properties. Create checks the length and first character, builds a DlidHeader and picks a
 * version-specific subclass by the header's JurisdictionVersion. The constructor then runs
 * Initial, which reads the subfile designators after the header, corrects their offsets and
 * lengths against the raw text, and fills SubfileCollection and PrimarySubfile. Property getters
 * read elements through FindElementValue, FindElementDate and FindSubfileElement. Several getters
 * fall back to issuer-specific subfile elements when the standard element gives no usable value.
 */
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Globalization;
using App;
using MelmeVel.DLIDLib.MediaFormats.PDF417;
using MelmeVel.DLIDLib.UnitNormalization;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
// ReSharper disable LocalizableElement

namespace MelmeVel.DLIDLib.AAMVA
{
    public abstract class DLID_PDF : DLID
    {
        /// <summary>
        /// Text after the end of the last subfile. Initial sets it only when more than one
        /// character follows that subfile, and clears it again when the text loads as an extra
        /// carriage-return subfile.
        /// </summary>
        internal string RemainingData;
        /// <summary>
        /// Parsed header that supplies the issuer, the versions, the designator count and position,
        /// and the separator and prefix characters Initial uses to locate subfiles.
        /// </summary>
        internal readonly DlidHeader Header;

        /// <summary>
        /// All subfiles keyed by their two-character prefix. Initial fails on a repeated prefix
        /// because the dictionary Add throws.
        /// </summary>
        internal Subfiles SubfileCollection;

        /// <summary>
        /// Subfile that the element lookups read: DL if present, else ID, else ZC for Connecticut.
        /// Initial throws when none exists, so it is set once construction succeeds.
        /// </summary>
        internal Subfile PrimarySubfile;

        internal readonly string RawData;

        /// <summary>
        /// Cached photo. It stays null for issuers without an embedded image, or when loading threw
        /// ArgumentNullException.
        /// </summary>
        private UnitNormalization.Photo _photo;

        /// <summary>
        /// Set after the first Photo read, so the lookup runs at most once even when it produced no
        /// photo.
        /// </summary>
        private bool _photoLoaded;

        public override Issuer Issuer => this.Header.IssuerId;

        /// <summary>
        /// Reports the header's JurisdictionVersion byte, the same value Create switches on to
        /// choose the subclass.
        /// </summary>
        public override byte AAMVAVersion => this.Header.JurisdictionVersion;

        /// <summary>
        /// Reports the header's SubVersion byte.
        /// </summary>
        public override byte JurisdictionVersion => this.Header.SubVersion;

        public Subfiles Subfiles => this.SubfileCollection;

        public override string IdNumber
        {
            get
            {
                var id = this.FindElementValue("DAQ");
                // Other issuers get the DAQ value unchanged, including null.
                if (this.Issuer != Issuer.Iowa) return id;
                // Iowa numbers of 11 characters whose fourth and fifth characters are not numeric
                // are cut to the first 9. For example, 123AB456789 becomes 123AB4567. Any other
                // Iowa value passes through.
                if (string.IsNullOrEmpty(id) || id.Length != 11 ||
                    Versioned.IsNumeric(id.Substring(3, 2))) return id;
                return Strings.Left(id, 9);
            }
        }

        internal DLID_PDF(DlidHeader header, string raw)
        {
            // Header and RawData must be assigned before Initial runs, because Initial reads both.
            Header = header;
            RawData = raw;
            this.Initial();
        }
        public virtual DateTime? IssueDate => this.FindElementDate("DBD");
        public override DateTime ExpirationDate => this.FindElementDate("DBA") ?? DateTime.MinValue;
        public override DateTime Birthdate => this.FindElementDate("DBB") ?? DateTime.MinValue;
        public override UnitNormalization.Gender Gender
        {
            get
            {
                // The DBC element passes through SharedState.gq and ValueConverter.gk. Only an
                // Unspecified result moves on to the issuer fallback.
                var value = ValueConverter.gk(SharedState.gq(this.FindElementValue("DBC")));
                if (value != UnitNormalization.Gender.Unspecified) return value;
                switch (this.Issuer)
                {
                    case Issuer.Connecticut:
                    {
                        try
                        {
                            // Connecticut fallback: strip dots from the ID number and read the two
                            // characters at index 11. A number above 50 means Female, otherwise
                            // Male; for example, 51 gives Female. A short or null ID number
                            // throws, and the catch swallows it, so the result stays Unspecified.
                            if (byte.TryParse(this.IdNumber.Replace(".", "").Substring(11, 2), out var val))
                            {
                                if (val > 50) value = UnitNormalization.Gender.Female;
                                else value = UnitNormalization.Gender.Male;
                            }
                        }
                        catch (Exception)
                        {
                            //do nothing
                        }

                        break;
                    }
                }

                return value;
            }
        }

        public override UnitNormalization.EyeColor EyeColor
        {
            get
            {
                var value = ValueConverter.yg(SharedState.gq(this.FindElementValue("DAY")));
                // Both the default enum value and Unknown count as missing, so either one moves on
                // to the issuer fallback.
                if (value != default(UnitNormalization.EyeColor) && value != UnitNormalization.EyeColor.Unknown)
                {
                    return value;
                }

                switch (this.Issuer)
                {
                    case Issuer.Georgia:
                        // Georgia reads element ZDA of the DAY subfile, which may hold several
                        // slash-separated values. The first part that converts to something other
                        // than Unknown wins; if none does, the conversion of the last part is
                        // returned.
                        var raw1 = SharedState.gq(this.FindSubfileElement("DAY", "ZDA"));

                        if (!string.IsNullOrEmpty(raw1))
                        {
                            var eyes = raw1.Split('/');

                            foreach (var t in eyes)
                            {
                                value = ValueConverter.yg(t);
                                if (value != UnitNormalization.EyeColor.Unknown) break;
                            }
                        }

                        break;
                    case Issuer.NewMexico:
                        // New Mexico reads element ZLZ of the DAZ subfile, with the same slash
                        // splitting and first-match rule.
                        var raw2 = SharedState.gq(this.FindSubfileElement("DAZ", "ZLZ"));

                        if (!string.IsNullOrEmpty(raw2))
                        {
                            var eyes = raw2.Split('/');

                            foreach (var t in eyes)
                            {
                                value = ValueConverter.yg(t);
                                if (value != UnitNormalization.EyeColor.Unknown) break;
                            }
                        }

                        break;
                }

                return value;
            }
        }

        public override UnitNormalization.HairColor HairColor
        {
            get
            {
                var value = ValueConverter.yh(SharedState.gq(this.FindElementValue("DAZ")));
                // Unlike EyeColor, only the default enum value counts as missing here.
                if (value != default(UnitNormalization.HairColor)) return value;
                switch (this.Issuer)
                {
                    case Issuer.Indiana:
                        // Indiana keeps hair colour in element ZDB of the DAZ subfile.
                        value = ValueConverter.yh(SharedState.gq(this.FindSubfileElement("DAZ", "ZDB")));
                        break;
                }

                return value;
            }
        }

        public virtual string SSN
        {
            get
            {
                var result = this.FindElementValue("DAJ");

                // Only Maine values of at least 9 characters go through FieldProtector.kf. Every
                // other issuer, and shorter or empty Maine values, are returned as read.
                if (this.Header.IssuerId != Issuer.Maine) return result;
                if (string.IsNullOrEmpty(result)) return result;
                if (result.Length < 9) return result;
                return FieldProtector.kf("DAJ", result, this);
            }
        }
        public virtual OptionalYesNo OrganDonor
        {
            get
            {
                // DDK is converted by ValueConverter.gk with a list of accepted values. Any result
                // other than Unspecified is returned directly.
                var result = ValueConverter.gk(this.FindElementValue("DDK"), new[] { "1", StringTable.iv(4235) });
                switch (result)
                {
                    case OptionalYesNo.Unspecified:
                        string value = null;
                        // With no usable DDK, the value comes from an issuer-specific subfile
                        // element. Issuers not listed leave value null.
                        switch (this.Issuer)
                        {
                            case Issuer.Indiana:
                                value = this.FindSubfileElement("DAZ", "DDU");
                                break;
                            case Issuer.NewYork:
                            case Issuer.Idaho:
                                value = this.FindSubfileElement("DAZ", "DDL");
                                break;
                            case Issuer.NewMexico:
                                value = this.FindSubfileElement("DAB", "PAA");
                                break;
                        }

                        // Only the exact, case-sensitive value 1 yields Yes. Any other fallback
                        // value, or none, returns Unspecified rather than No.
                        if (!string.IsNullOrEmpty(value) &&
                            Operators.CompareString(value, "1", false) == 0)
                            return OptionalYesNo.Yes;
                        break;
                    default:
                        return result;
                }

                return OptionalYesNo.Unspecified;
            }
        }

        /// <summary>
        /// Converted with an empty accepted-value list, unlike OrganDonor.
        /// </summary>
        public virtual OptionalYesNo NonResident => ValueConverter.gk(this.FindElementValue("PAA"), new string[0]);

        public virtual int? DuplicateCount
        {
            get
            {
                int? result = null;
                // Returns null when DDC is absent or not an integer, so callers can tell a missing
                // count from zero.
                if (!this.PrimarySubfile.ContainsElement("DDC")) return result;
                var tmpint = this.PrimarySubfile.GetElement("DDC");
                if (int.TryParse(tmpint, out var tmp))
                {
                    result = tmp;
                }

                return result;
            }

        }
        public virtual string UniqueCustomerID => this.FindElementValue("PAB");
        public virtual string IssueTimestamp => this.FindElementValue("PAK");

        public UnitNormalization.Photo Photo
        {
            get
            {
                if (this._photoLoaded) return this._photo;
                try
                {
                    // Only Rhode Island cards are searched for an image. It comes from a subfile
                    // and element named by StringTable entries and is treated as JPEG 2000.
                    if (this.Issuer == Issuer.RhodeIsland)
                        this._photo = new UnitNormalization.Photo(
                            this.FindSubfileElement(StringTable.iv(4307), StringTable.iv(4312)),
                            EmbeddedImageFormat.JPEG2000, this);
                }
                catch (ArgumentNullException)
                {
                    //do nothing
                }

                // The flag is set even when no photo was built, so later reads return the cached
                // null without retrying.
                this._photoLoaded = true;
                return this._photo;
            }
        }

        public override DLIDType DLIDType
        {
            get
            {
                // Issuer-specific rules run first. A case that does not return falls through to
                // the general rules below.
                switch (this.Header.IssuerId)
                {
                    case Issuer.Alaska:
                        if (Operators.CompareString(this.JurisdictionVehicleClass.Codes, "ID", false) == 0)
                            return DLIDType.StateID;
                        break;
                    case Issuer.Illinois:
                        // The ID number's first and last characters decide: letter then digit
                        // gives License, digit then letter gives StateID. Any other mix goes on to
                        // the general rules.
                        var id = this.IdNumber;
                        if (char.IsLetter(id[0]) && char.IsNumber(id[id.Length - 1]))
                            return DLIDType.License;
                        if (char.IsNumber(id[0]) && char.IsLetter(id[id.Length - 1]))
                            return DLIDType.StateID;
                        break;
                    case Issuer.Minnesota:
                        // Minnesota cards with an empty vehicle class return Undetermined instead
                        // of reaching the StateID default.
                        if (this.JurisdictionVehicleClass == JurisdictionCodes.Empty)
                            return DLIDType.Undetermined;
                        break;
                    case Issuer.Alabama:
                        if (this.IdNumber.StartsWith(StringTable.iv(2543)))
                            return DLIDType.StateID;
                        break;
                }

                // General rules in order: subfile type ID gives StateID, and so does ZC for
                // Connecticut.
                if (Operators.CompareString(this.PrimarySubfile.SubfileType, "ID", false) == 0)
                    return DLIDType.StateID;
                if (this.Issuer == Issuer.Connecticut &&
                    Operators.CompareString(this.PrimarySubfile.SubfileType, "ZC", false) == 0)
                    return DLIDType.StateID;
                // A non-empty vehicle class gives License. With no class, endorsements or
                // restrictions alone give Permit, and nothing at all gives StateID.
                if (!string.IsNullOrEmpty(this.JurisdictionVehicleClass.Codes))
                    return DLIDType.License;
                if (!string.IsNullOrEmpty(this.JurisdictionEndorsements.Codes) ||
                    !string.IsNullOrEmpty(this.JurisdictionRestrictions.Codes))
                    return DLIDType.Permit;
                return DLIDType.StateID;
            }
        }

        internal string Remainder => this.RemainingData;

        public string GetElement(string ElementId)
        {
            // Reads only the primary subfile; elements in other subfiles need FindSubfileElement.
            var result = this.PrimarySubfile.GetElement(ElementId);
            return result;
        }

        #region Internals

        /// <summary>
        /// Returns the value of the first key, in argument order, that exists in the primary
        /// subfile. When none exists, an empty-string key among the arguments makes the result
        /// empty instead of null. For example, FindElementValue("DAQ", "") returns empty when DAQ
        /// is absent.
        /// </summary>
        internal string FindElementValue(params string[] keys)
        {
            foreach (var key in keys)
            {
                if (this.PrimarySubfile.ContainsElement(key))
                    return this.PrimarySubfile.GetElement(key);
            }

            if (Array.IndexOf(keys, string.Empty) > -1)
                return string.Empty;
            return null;
        }

        /// <summary>
        /// Same first-key-wins lookup as FindElementValue, but within the named subfile. A missing
        /// subfile takes the same empty-or-null fallback as missing keys.
        /// </summary>
        internal string FindSubfileElement(string subfile, params string[] keys)
        {
            string result;

            if (this.SubfileCollection.ContainsSubfile(subfile))
            {
                var sub = this.SubfileCollection[subfile];

                foreach (var key in keys)
                {
                    if (sub.ContainsElement(key))
                        result = sub[key];
                    else
                        continue;
                    return result;
                }
            }

            if (Array.IndexOf(keys, string.Empty) > -1)
                result = string.Empty;
            else
                result = null;
            return result;
        }

        /// <summary>
        /// Returns null when the subfile or element is absent or the text matches no format.
        /// Formats are tried as yyyyMMdd, then MMddyyyy, then a general parse under the current
        /// culture. 19850312 matches the first; 03121985 fails it (month 19) and is read as 12
        /// March 1985 by the second.
        /// </summary>
        internal DateTime? FindSubfileDate(string subfile, string dateKey)
        {
            DateTime? result = null;
            if (!this.SubfileCollection.ContainsSubfile(subfile)) return result;
            var sub = this.SubfileCollection[subfile];
            if (!sub.ContainsElement(dateKey)) return result;

            var raw = this.SubfileCollection[subfile].GetElement(dateKey);
            if (!DateTime.TryParseExact(raw, "yyyyMMdd", null, DateTimeStyles.None, out var date))
            {
                if (!DateTime.TryParseExact(raw, "MMddyyyy", null, DateTimeStyles.None, out date))
                {
                    if (!DateTime.TryParse(raw, out date)) return result;
                }
            }

            result = date;
            return result;
        }

        /// <summary>
        /// Same three-format parse as FindSubfileDate, applied to the primary subfile. It returns
        /// null when the element is absent or unparseable.
        /// </summary>
        internal DateTime? FindElementDate(string dateKey)
        {
            DateTime? result = null;
            if (!this.PrimarySubfile.ContainsElement(dateKey)) return result;
            var raw = this.PrimarySubfile.GetElement(dateKey);
            if (!DateTime.TryParseExact(raw, "yyyyMMdd", null, DateTimeStyles.None, out var date))
            {
                if (!DateTime.TryParseExact(raw, "MMddyyyy", null, DateTimeStyles.None, out date))
                {
                    if (!DateTime.TryParse(raw, out date)) return result;
                }
            }

            result = date;
            return result;
        }

        /// <summary>
        /// True when any key exists in the primary subfile, even with an empty value.
        /// </summary>
        internal bool HasAnyElement(params string[] keys)
        {
            var result = this.HasNonEmptyElement(false, keys);
            return result;
        }

        /// <summary>
        /// With demandValue set, a key present with a null or empty value is skipped. The first
        /// acceptable key returns true.
        /// </summary>
        internal bool HasNonEmptyElement(bool demandValue, params string[] keys)
        {
            foreach (var key in keys)
            {
                if (!this.PrimarySubfile.ContainsElement(key)) continue;
                if (demandValue)
                {
                    if (string.IsNullOrEmpty(this.PrimarySubfile.GetElement(key))) continue;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the designator table, derives each subfile's start (MajorVersion) and length
        /// (MinorVersion) from the raw text, and builds the subfile dictionary. Any failure in
        /// these steps is rethrown as ParseException.
        /// </summary>
        private void Initial()
        {
            var i = 0;
            var adjustment = 0;
            var subfileDefinitions = new VersionSubfile[1];
            // TrailerValue gives the number of designators. When it is zero, the count is derived
            // from the first designator inside the loop.
            int count = this.Header.TrailerValue;
            var dict = new Dictionary<string, Subfile>();
            if (count > 0)
                Array.Resize(ref subfileDefinitions, count);

            do
            {
                try
                {
                    // Each designator is a 10-character slice starting at DataEnd. Yukon uses
                    // 12-character slices with the IdPrefix character removed, and West Virginia
                    // passes true to VersionSubfile.
                    switch (this.Header.IssuerId)
                    {
                        case Issuer.WestVirginia:
                            subfileDefinitions[i] = new VersionSubfile(
                                this.RawData.Substring(this.Header.DataEnd + 10 * i, 10), true);
                            break;
                        case Issuer.Yukon:
                            subfileDefinitions[i] = new VersionSubfile(
                                this.RawData.Substring(this.Header.DataEnd + 12 * i, 12)
                                    .Replace(
                                        Conversions.ToString(this.Header.IdPrefix), string.Empty), false);
                            break;
                        default:
                            subfileDefinitions[i] = new VersionSubfile(
                                this.RawData.Substring(this.Header.DataEnd + 10 * i, 10), false);
                            break;
                    }
                }
                catch (FormatException ex)
                {
                    throw new ParseException(
                        "An invalid subfile designator exists at the substring (offset: 10 * i): \"" +
                        this.RawData.Substring(this.Header.DataEnd + 10 * i, 10) + "\"  Exception message: " +
                        ex.Message, ex);
                }

                if (count == 0)
                {
                    try
                    {
                        // With no count in the header, the designators are taken to fill the gap
                        // between DataEnd and the first subfile's start, 10 characters each, and a
                        // remainder of 9 rounds up. For example, DataEnd 21 with start 41 gives 2;
                        // start 40 gives 1 remainder 9, so also 2. A start before DataEnd makes
                        // the checked cast throw.
                        var quotient = Math.DivRem(subfileDefinitions[i].MajorVersion - this.Header.DataEnd, 10, out var remainder);
                        if (remainder == 9) quotient += 1;
                        count = checked((ushort)quotient);
                        if (count > 1) Array.Resize(ref subfileDefinitions, count);
                    }
                    catch (Exception ex)
                    {
                        throw new ParseException("Error calculating the new Subfile Designators length: " + ex.Message, ex);
                    }
                }

                i++;
            } while (i < count);

            // Index of the last designator read, used below to recognise the final subfile.
            var num2 = i - 1;
            for (var j = 0; j <= num2; j++)
            {
                var subfileDefinition = subfileDefinitions[j];
                try
                {
                    // The first subfile is forced to start right after the designator block. For
                    // example, DataEnd 21 with 2 designators of width 10 gives 41.
                    if (j == 0)
                    {
                        var width = this.Header.IssuerId == Issuer.Yukon ? 12 : 10;
                        if (subfileDefinition.MajorVersion != this.Header.DataEnd + count * width)
                        {
                            subfileDefinition.MajorVersion =
                                checked((ushort)(this.Header.DataEnd + count * width));
                        }
                    }
                    else
                    {
                        // Later subfiles are forced to start where the previous one ends, so
                        // subfiles are contiguous whatever offset their designator gave.
                        var subfileDefinition2 = subfileDefinitions[j - 1];
                        if (adjustment != 0)
                            subfileDefinition.MajorVersion = checked((ushort)(subfileDefinition.MajorVersion + adjustment));
                        if (subfileDefinition.MajorVersion !=
                            checked((ushort)(subfileDefinition2.MajorVersion + subfileDefinition2.MinorVersion)))
                            subfileDefinition.MajorVersion = checked((ushort)(
                                subfileDefinition2.MajorVersion + subfileDefinition2.MinorVersion));
                    }

                    // A length running past the raw text is clipped so the subfile ends on the
                    // last character.
                    if (checked((ushort)(subfileDefinition.MajorVersion + subfileDefinition.MinorVersion)) > this.RawData.Length)
                        subfileDefinition.MinorVersion = checked((ushort)(this.RawData.Length - subfileDefinition.MajorVersion));

                    var end = checked((ushort)(subfileDefinition.MajorVersion + subfileDefinition.MinorVersion));
                    // A subfile counts as terminated when its last character is the header
                    // Separator, or is IdPrefix followed by a carriage return.
                    var terminated = this.RawData[end - 1] == this.Header.Separator ||
                                     (this.RawData[end - 1] == this.Header.IdPrefix &&
                                      this.RawData.Length > end &&
                                      Operators.CompareString(Conversions.ToString(this.RawData[end]), Constants.vbCr, false) == 0);
                    if (!terminated)
                    {
                        // Otherwise the length is stretched to the next Separator after the start.
                        // With start 41, length 100 and a separator at 145, end is 141, adjustment
                        // becomes 145 − 140 = 5 and the length becomes 105, so the subfile ends on
                        // the separator.
                        adjustment = this.RawData.IndexOf(this.Header.Separator, subfileDefinition.MajorVersion + 1);
                        if (adjustment > 0)
                        {
                            if (adjustment < this.RawData.Length - 1)
                            {
                                adjustment -= end - 1;
                                subfileDefinition.MinorVersion = checked((ushort)(subfileDefinition.MinorVersion + adjustment));
                            }
                            else if (j == num2)
                            {
                                subfileDefinition.MinorVersion = checked((ushort)(adjustment - subfileDefinition.MajorVersion + 1));
                            }
                            else
                            {
                                adjustment = 0;
                            }
                        }
                    }

                    // After the last subfile, any remaining text of two or more characters is kept
                    // in RemainingData.
                    if (j == num2 &&
                        checked((ushort)(subfileDefinition.MajorVersion + subfileDefinition.MinorVersion)) < this.RawData.Length - 1)
                        this.RemainingData = this.RawData.Substring(
                            subfileDefinition.MajorVersion + subfileDefinition.MinorVersion);
                }
                catch (Exception ex)
                {
                    throw new ParseException("Error calculating Subfile Adjusted Offset and Length. Exception message: " + ex.Message);
                }

                try
                {
                    // The Subfile flag is true for prefixes DL, ID or ZC, or a carriage return
                    // followed by the first letter of the issuer's enum name.
                    var isSubfileDefine =
                        Operators.CompareString(subfileDefinition.Prefix, "DL", false) == 0 ||
                        Operators.CompareString(subfileDefinition.Prefix, "ID", false) == 0 ||
                        Operators.CompareString(subfileDefinition.Prefix, "ZC", false) == 0 ||
                        Operators.CompareString(subfileDefinition.Prefix,
                            Constants.vbCr + Conversions.ToString(this.Header.IssuerId.ToString()[0]), false) == 0;
                    // Add throws on a repeated prefix, which surfaces as ParseException.
                    dict.Add(subfileDefinition.Prefix,
                        new Subfile(this.RawData.Substring(subfileDefinition.MajorVersion, subfileDefinition.MinorVersion), this.Header,
                            subfileDefinition.Prefix, isSubfileDefine));
                }
                catch (Exception ex)
                {
                    throw new ParseException("Error loading Subfile. Exception: " + ex.Message);
                }
                subfileDefinition = null;
            }

            // Leftover text that starts with a carriage return is loaded as one more subfile keyed
            // by its first two characters. If that fails, RemainingData is kept unchanged.
            if (!string.IsNullOrEmpty(this.RemainingData) &&
                Operators.CompareString(Conversions.ToString(this.RemainingData[0]), Constants.vbCr, false) == 0)
            {
                try
                {
                    var value2 = new Subfile(this.RemainingData, this.Header,
                        Strings.Left(this.RemainingData, 2),
                        Operators.CompareString(
                            Strings.Left(this.RemainingData, 2),
                            Constants.vbCr + Conversions.ToString(this.Header.IssuerId.ToString()[0]), false) ==
                        0);
                    dict.Add(value2.SubfileType, value2);
                    // Cleared so that Remainder reports only text not consumed by a subfile.
                    this.RemainingData = null;
                }
                catch (Exception)
                {
                    //do nothing
                }
            }

            // The primary subfile is chosen in the order DL, then ID, then ZC for Connecticut
            // only. With none of them the card is rejected.
            if (dict.ContainsKey("DL"))
            {
                this.SubfileCollection = new Subfiles(dict);
                this.PrimarySubfile = dict["DL"];
                return;
            }

            if (dict.ContainsKey("ID"))
            {
                this.SubfileCollection = new Subfiles(dict);
                this.PrimarySubfile = dict["ID"];
                return;
            }

            if (this.Header.IssuerId == Issuer.Connecticut && dict.ContainsKey("ZC"))
            {
                this.SubfileCollection = new Subfiles(dict);
                this.PrimarySubfile = dict["ZC"];
                return;
            }

            throw new ParseException("No valid subfile found.");
        }

        /// <summary>
        /// Rejects strings shorter than 33 characters or whose first character differs from
        /// StringTable entry 2418. It then parses the header and constructs the subclass matching
        /// JurisdictionVersion 1 to 9; any other version throws InvalidFormatException. The
        /// subclass constructor runs Initial, so its parse errors also surface from this call.
        /// </summary>
        internal static DLID_PDF Create(string raw)
        {
            if (raw.Length < 33)
                throw new InvalidFormatException("Invalid AAMVA DLID: PDF417 string is too short");
            if (Operators.CompareString(Conversions.ToString(raw[0]), StringTable.iv(2418), false) != 0)
                throw new InvalidFormatException(StringTable.iv(4767));
            DLID_PDF result;
            var header = new DlidHeader(raw);
            switch (header.JurisdictionVersion)
            {
                case 1:
                    result = new DLID_PDF1(header, raw);
                    break;
                case 2:
                    result = new DLID_PDF2(header, raw);
                    break;
                case 3:
                    result = new DLID_PDF3(header, raw);
                    break;
                case 4:
                    result = new DLID_PDF4(header, raw);
                    break;
                case 5:
                    result = new DLID_PDF5(header, raw);
                    break;
                case 6:
                    result = new DLID_PDF6(header, raw);
                    break;
                case 7:
                    result = new DLID_PDF7(header, raw);
                    break;
                case 8:
                    result = new DLID_PDF8(header, raw);
                    break;
                case 9:
                    result = new DLID_PDF9(header, raw);
                    break;
                default:
                    throw new InvalidFormatException("Invalid AAMVA DLID: Illegal AAMVA Version number " +
                                                     header.JurisdictionVersion.ToString());
            }

            return result;
        }

        public override string ToString()
        {
            // A missing issue date prints as NULL. Expiration and birth dates print
            // DateTime.MinValue when absent, because their properties substitute it.
            var IssueDateText = this.IssueDate == null ? "NULL" : this.IssueDate.Value.ToShortDateString();
            var result = string.Format(SharedState.Culture, string.Concat(Versioned.TypeName(this), " {0}; {1} - {2} (Version: {3}); IssueDate: {4} ExpirationDate: {5} Birthdate: {6}"), this.IdType.ToString(), this.Issuer, Issuer.ToString(), JurisdictionVersion, IssueDateText, ExpirationDate.ToShortDateString(), this.Birthdate.ToShortDateString());
            return result;
        }

        #endregion
    }
}
