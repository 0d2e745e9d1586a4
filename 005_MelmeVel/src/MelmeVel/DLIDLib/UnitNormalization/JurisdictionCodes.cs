/*
 * Wraps a code string, with an optional description, after stripping fixed strings from it and
 * unwrapping delimited forms. The constructor removes two fixed strings and trims the result. When
 * the text then starts with an opening delimiter and ends with either of two closing forms, only
 * the leading delimited part is kept. Both fields are read-only and compared with ordinal string
 * equality, and Empty has both null.
 */
namespace MelmeVel.DLIDLib.UnitNormalization
{
    using DriverLicense;
    using System;

    public struct JurisdictionCodes : IEquatable<JurisdictionCodes>
    {
        private string codes;
        private string description;
        public static readonly JurisdictionCodes Empty;
        internal JurisdictionCodes(string Codes) : this(Codes, string.Empty)
        {
        }

        internal JurisdictionCodes(string Codes, string Description)
        {
            this = new JurisdictionCodes();
            // Null codes leave the codes field null, but the description is still stored.
            if (Codes != null)
            {
                // Each Replace removes every occurrence of its string, not only those at the ends,
                // and Trim then clears surrounding whitespace.
                this.codes = Codes.Replace(EmbeddedResources.hz(0x15dd), "").Trim();
                this.codes = this.codes.Replace(EmbeddedResources.hz(0x2818), "").Trim();
                // When the codes are wrapped in the matching delimiters, only the text up to the
                // next opening delimiter after position 1 is kept. Without a second opening
                // delimiter the text up to the closing delimiter is kept.
                if (this.codes.StartsWith(EmbeddedResources.hz(0x37b4)) && this.codes.EndsWith(EmbeddedResources.hz(0x37b7)))
                {
                    // The search starts at index 1 so that the opening delimiter at index 0 is
                    // skipped.
                    int end = this.codes.IndexOf(EmbeddedResources.hz(0x37b4), 1);
                    if (end < 0)
                    {
                        // Without a second opener, end points at the start of the closing
                        // delimiter. Math.Max keeps end at least 1 so the Substring length is
                        // never negative; text made only of the two delimiters yields an empty
                        // string.
                        end = Math.Max(this.codes.Length - EmbeddedResources.hz(0x37b7).Length, 1);
                    }
                    this.codes = this.codes.Substring(1, end - 1);
                }
                else if (this.codes.StartsWith(EmbeddedResources.hz(0x37b4)) && this.codes.EndsWith(EmbeddedResources.hz(0x37ce)))
                {
                    int end = this.codes.IndexOf(EmbeddedResources.hz(0x37b4), 1);
                    if (end < 0)
                    {
                        end = Math.Max(this.codes.Length - EmbeddedResources.hz(0x37ce).Length, 1);
                    }
                    this.codes = this.codes.Substring(1, end - 1);
                }
            }
            this.description = Description;
        }

        public string Codes
        {
            get
            {
                return this.codes;
            }
        }
        public string Description
        {
            get
            {
                return this.description;
            }
        }
        public override int GetHashCode()
        {
            int hash = 0;
            if (this.codes != null)
            {
                hash ^= this.codes.GetHashCode();
            }
            if (this.description != null)
            {
                hash ^= this.description.GetHashCode();
            }
            return hash;
        }

        public override bool Equals(object obj)
        {
            int equal;
            if ((obj is JurisdictionCodes) && this.Equals((JurisdictionCodes) obj))
            {
                equal = 1;
            }
            else
            {
                equal = 0;
            }
            return (equal != 0);
        }

        public bool Equals(JurisdictionCodes other)
        {
            int equal;
            if (object.Equals(this.codes, other.codes))
            {
                equal = object.Equals(this.description, other.description) ? 1 : 0;
            }
            else
            {
                equal = 0;
            }
            return (equal != 0);
        }

        public static bool operator ==(JurisdictionCodes x, JurisdictionCodes y)
        {
            return x.Equals(y);
        }

        public static bool operator !=(JurisdictionCodes x, JurisdictionCodes y)
        {
            return !x.Equals(y);
        }

        public override string ToString()
        {
            // Empty or null codes print a fixed text even when a description exists. The
            // description is shown only together with codes, followed by the codes wrapped in
            // fixed strings.
            if (string.IsNullOrEmpty(this.codes))
            {
                return EmbeddedResources.hz(0x37a3);
            }
            if (string.IsNullOrEmpty(this.description))
            {
                return this.codes;
            }
            return (this.description + EmbeddedResources.hz(0x37ac) + this.codes + EmbeddedResources.hz(0x37b1));
        }
    }
}
