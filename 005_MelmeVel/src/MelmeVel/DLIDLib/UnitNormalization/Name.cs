/*
 * Holds a person's name split into title, first, middle, last and suffix, plus the raw text it
 * came from. Every constructor stores the parts and calls NormalizeParts, which moves a trailing
 * suffix or title word out of the other parts and splits extra words off the first name. Only then
 * does it call UpdateValidity, so validity reflects the normalized parts. FromSource routes raw
 * text through ParsedName.Split by source format. Equality and hashing use the five parts only,
 * and ToString falls back to the raw text when the name is not valid.
 */
namespace MelmeVel.DLIDLib.UnitNormalization
{
    using MelmeVel.DLIDLib.IdentificationTypes;
    using DriverLicense;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Text;

    public struct Name : IEquatable<Name>
    {
        private string title;
        private string firstName;
        private string middleNames;
        private string lastName;
        private string suffix;
        private bool isValid;
        private string rawName;
        public static readonly Name Empty;
        public Name(string Title, string FirstName, string MiddleName, string LastName, string Suffix)
        {
            this = new Name();
            this.title = Title;
            this.firstName = FirstName;
            // SanitizeOptional is applied only to middle names and suffix; title, first and last
            // names are stored as given.
            this.middleNames = LicensingModule.SanitizeOptional(MiddleName);
            this.lastName = LastName;
            this.suffix = LicensingModule.SanitizeOptional(Suffix);
            this.NormalizeParts();
            this.UpdateValidity();
        }

        public Name(string FirstName, string MiddleName, string LastName)
        {
            this = new Name();
            this.firstName = FirstName;
            this.middleNames = LicensingModule.SanitizeOptional(MiddleName);
            this.lastName = LastName;
            this.NormalizeParts();
            this.UpdateValidity();
        }

        public Name(string FirstName, string LastName)
        {
            this = new Name();
            this.firstName = FirstName;
            this.lastName = LastName;
            this.NormalizeParts();
            this.UpdateValidity();
        }

        /// <summary>
        /// The parser's LastName goes to firstName and its FirstName goes to lastName; keep this
        /// swap in step with what ParsedName.Split returns.
        /// </summary>
        internal Name(ParsedName parseResults, string RawName = null)
        {
            this = new Name();
            this.title = parseResults.Prefix;
            this.firstName = parseResults.LastName;
            this.middleNames = parseResults.MiddleNames;
            this.lastName = parseResults.FirstName;
            this.suffix = parseResults.Suffix;
            // The parser's source text is the default raw name, and a non-empty RawName argument
            // replaces it.
            this.rawName = parseResults.Source;
            if (!string.IsNullOrEmpty(RawName))
            {
                this.rawName = RawName;
            }
            this.NormalizeParts();
            this.UpdateValidity();
        }

        public string Title
        {
            get
            {
                return this.title;
            }
        }
        public string FirstName
        {
            get
            {
                return this.firstName;
            }
        }
        public string MiddleNames
        {
            get
            {
                return this.middleNames;
            }
        }
        public string LastName
        {
            get
            {
                return this.lastName;
            }
        }
        public string Suffix
        {
            get
            {
                return this.suffix;
            }
        }
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }
        }
        public string RawName
        {
            get
            {
                return this.rawName;
            }
        }
        internal static Name FromSource(string RawName, Issuer RawFormat, SourceFormat ConvertFormat, byte ElementLength = 0, byte SubfileLength = 0)
        {
            // MagStripe passes only the element length to the parser, while PDF417 also passes the
            // subfile length; any other format throws ArgumentException.
            switch (ConvertFormat)
            {
                case SourceFormat.MagStripe:
                    return new Name(ParsedName.Split(RawName, RawFormat, ElementLength), RawName);

                case SourceFormat.PDF417:
                    return new Name(ParsedName.Split(RawName, RawFormat, ElementLength, SubfileLength), RawName);
            }
            throw new ArgumentException(EmbeddedResources.hz(0x37d7) + ConvertFormat.ToString(), EmbeddedResources.hz(0x3818));
        }

        public override int GetHashCode()
        {
            int hash = 0;
            if (this.title != null)
            {
                hash ^= this.title.GetHashCode();
            }
            if (this.firstName != null)
            {
                hash ^= this.firstName.GetHashCode();
            }
            if (this.middleNames != null)
            {
                hash ^= this.middleNames.GetHashCode();
            }
            if (this.lastName != null)
            {
                hash ^= this.lastName.GetHashCode();
            }
            if (this.suffix != null)
            {
                hash ^= this.suffix.GetHashCode();
            }
            return hash;
        }

        public override bool Equals(object obj)
        {
            int equal;
            if ((obj is Name) && this.Equals((Name) obj))
            {
                equal = 1;
            }
            else
            {
                equal = 0;
            }
            return (equal != 0);
        }

        public bool Equals(Name other)
        {
            int equal;
            // rawName and isValid are left out, so names parsed from different raw text but with
            // equal parts compare equal.
            if (!(!object.Equals(this.title, other.title) || (!object.Equals(this.firstName, other.firstName) || !object.Equals(this.middleNames, other.middleNames))) && (object.Equals(this.lastName, other.lastName) && object.Equals(this.suffix, other.suffix)))
            {
                equal = 1;
            }
            else
            {
                equal = 0;
            }
            return (equal != 0);
        }

        public static bool operator ==(Name x, Name y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(Name x, Name y)
        {
            return !x.Equals(y);
        }

        public override string ToString()
        {
            // An invalid name returns its raw text, which is null when a public constructor built
            // the name.
            if (this.isValid)
            {
                StringBuilder builder = new StringBuilder();
                // Operators.CompareString treats null as an empty string, so a result above 0
                // means the part is non-empty.
                if (Operators.CompareString(this.title, "", false) > 0)
                {
                    // Validity requires a first name, so a valid name always writes one, and the
                    // parts join with single separators even when title, middle names or suffix
                    // are missing.
                    builder.Append(this.title + EmbeddedResources.hz(0xa08));
                }
                if (Operators.CompareString(this.firstName, "", false) > 0)
                {
                    builder.Append(this.firstName);
                }
                if (Operators.CompareString(this.middleNames, "", false) > 0)
                {
                    builder.Append(EmbeddedResources.hz(0xa08) + this.middleNames);
                }
                if (Operators.CompareString(this.lastName, "", false) > 0)
                {
                    builder.Append(EmbeddedResources.hz(0xa08) + this.lastName);
                }
                if (Operators.CompareString(this.suffix, "", false) > 0)
                {
                    builder.Append(EmbeddedResources.hz(0xa08) + this.suffix);
                }
                return builder.ToString();
            }
            return this.rawName;
        }

        private void NormalizeParts()
        {
            int index;
            // Suffix extraction runs only when no suffix was given, and it stops at the first part
            // that yields one: first name, then last name, then middle names.
            if (string.IsNullOrEmpty(this.suffix))
            {
                // The candidate is the text after the last separator, so a first name ending in a
                // word that SuffixRules accepts loses that word and the separator before it.
                index = string.IsNullOrEmpty(this.firstName) ? -1 : this.firstName.LastIndexOf(EmbeddedResources.hz(0xa08));
                if ((index > -1) && SuffixRules.IsSuffixOrTitle(this.firstName.Substring(index + 1), false))
                {
                    this.suffix = this.firstName.Substring(index + 1);
                    this.firstName = this.firstName.Remove(index, this.firstName.Length - index);
                }
                if (string.IsNullOrEmpty(this.suffix) && (!string.IsNullOrEmpty(this.lastName) && ((index = this.lastName.LastIndexOf(EmbeddedResources.hz(0xa08))) > -1) && SuffixRules.IsSuffixOrTitle(this.lastName.Substring(index + 1), false)))
                {
                    this.suffix = this.lastName.Substring(index + 1);
                    this.lastName = this.lastName.Remove(index, this.lastName.Length - index);
                }
                if (!(!string.IsNullOrEmpty(this.suffix) || string.IsNullOrEmpty(this.middleNames)))
                {
                    index = this.middleNames.LastIndexOf(EmbeddedResources.hz(0xa08));
                    if (index > -1)
                    {
                        // Multi-word middle names test their last word with the second argument
                        // true. A single-word middle name is tested with false and, if accepted,
                        // moves whole into suffix, leaving middleNames empty.
                        if (SuffixRules.IsSuffixOrTitle(this.middleNames.Substring(index + 1), true))
                        {
                            this.suffix = this.middleNames.Substring(index + 1);
                            this.middleNames = this.middleNames.Remove(index, this.middleNames.Length - index);
                        }
                    }
                    else if (SuffixRules.IsSuffixOrTitle(this.middleNames, false))
                    {
                        this.suffix = this.middleNames;
                        this.middleNames = string.Empty;
                    }
                }
            }
            // Only when no middle names remain is a multi-word first name split at its first
            // separator: the first word stays and the rest becomes middleNames. This runs after
            // suffix extraction, so a suffix already moved off the first name takes no part in the
            // split, and a separator at index 0 causes no split.
            if (string.IsNullOrEmpty(this.middleNames) && !string.IsNullOrEmpty(this.firstName))
            {
                index = this.FirstName.IndexOf(EmbeddedResources.hz(0xa08));
                if (index > 0)
                {
                    this.middleNames = this.FirstName.Substring(index + 1);
                    this.firstName = this.firstName.Substring(0, index);
                }
            }
        }

        private void UpdateValidity()
        {
            // Both first and last names must be non-empty; title, middle names and suffix do not
            // count.
            this.isValid = !string.IsNullOrEmpty(this.FirstName) & !string.IsNullOrEmpty(this.LastName);
        }
    }
}
