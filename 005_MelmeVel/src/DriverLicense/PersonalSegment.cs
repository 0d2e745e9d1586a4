/*
 * Parses the personal segment: two leading symbol characters, then fixed-width postal code,
 * vehicle class, restrictions, endorsements, sex, height, weight, hair and eye codes, and trailing
 * jurisdiction, reserved, error-correction and security fields. The IssuerCode of an already
 * parsed IssuerSegment, plus the remaining length or a prefix for some issuers, chooses among
 * three layouts. Fields that a layout does not read stay null, and any non-blank text left over
 * raises ArgumentException.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace DriverLicense
{
    internal sealed class PersonalSegment : DataElementSubfile
    {
        public const char Delimiter = '^';
        private char _firstSymbol;
        private char _secondSymbol;
        private string _postalCode;
        private string _vehicleClass;
        private string _restrictions;
        private string _endorsements;
        private string _sexCode;
        private string _heightText;
        private string _weightText;
        private string _hairColorCode;
        private string _eyeColorCode;
        private string _jurisdictionID;
        private string _reserved;
        private string _errorCorrection;
        private string _security;
        private string _issueDateText;

        internal PersonalSegment(string data, IssuerSegment issuer) : base(3, data)
        {
            // An empty segment leaves every string field null and both symbols as '\0'.
            if (this.IsEmpty)
            {
                return;
            }

            // The two symbols are taken one character each before any fixed-width field, so the
            // postal code starts at the third character.
            this._firstSymbol = EatChar();
            this._secondSymbol = EatChar();
            this._postalCode = EatNextValue(5, FieldParser.TrimStyles.TrimBoth);

            // For 636026 the remaining length picks the layout: exactly 41 characters means a
            // 4-character postal extension and 9-wide restrictions, with no reserved,
            // error-correction, security or issue-date fields, which stay null.
            if (issuer.IssuerCode == 636026 && this.ParseData.Length == 41)
            {
                // Each piece is trimmed before the two are joined, e.g. "12345" and "6789" give
                // "123456789".
                this._postalCode += EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                this._vehicleClass = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._restrictions = EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                this._endorsements = EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                this._sexCode = EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                this._heightText = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._weightText = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._hairColorCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._eyeColorCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._jurisdictionID = EatNextValue(10, String.Empty, FieldParser.TrimStyles.TrimEnd);
            }
            else
            {
                // When these issuer, length and prefix tests match, two characters are skipped
                // instead of adding a postal extension, so the postal code keeps only its first
                // five characters; otherwise six more characters are appended.
                if (issuer.IssuerCode == 636010 && this.ParseData.Length == 68 && this.ParseData.StartsWith(EmbeddedResources.hz(3909)))
                {
                    EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                }
                else if (issuer.IssuerCode == 636023 && this.ParseData.Length == 72 && this.ParseData.StartsWith(EmbeddedResources.hz(3909)))
                {
                    EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                }
                else
                {
                    this._postalCode += EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                }

                this._vehicleClass = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._restrictions = EatNextValue(10, FieldParser.TrimStyles.TrimBoth);
                this._endorsements = EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                this._sexCode = EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                this._heightText = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);

                // 636012 has an eight-character issue date where other issuers have weight, hair
                // and eye codes, so those three and Security stay null for it; its jurisdiction
                // and reserved fields are 11 and 17 wide instead of 10 and 16.
                if (issuer.IssuerCode == 636012)
                {
                    this._issueDateText = EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
                    this._jurisdictionID = EatNextValue(11, FieldParser.TrimStyles.TrimEnd);
                    this._reserved = EatNextValue(17, EmbeddedResources.hz(2568), FieldParser.TrimStyles.TrimEnd);
                    this._errorCorrection = EatNextValue(6, FieldParser.TrimStyles.TrimEnd);
                }
                else
                {
                    // For 636023 the weight is two characters wide when only the first two of the
                    // next three characters form a number, e.g. "85B..." gives weight "85" and
                    // leaves "B" to start the hair code.
                    if (Conversions.ToDouble(issuer.IssuerNumber) == 636023d && !Versioned.IsNumeric(Strings.Left(this.ParseData, 3)) && Versioned.IsNumeric(Strings.Left(this.ParseData, 2)))
                    {
                        this._weightText = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                    }
                    else
                    {
                        this._weightText = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                    }

                    // For 636009, if the text three characters ahead already begins with the first
                    // three characters of the designator, the hair code is treated as absent: it
                    // is set to empty and nothing is consumed, so the next three characters go to
                    // the eye code.
                    if (issuer.IssuerCode == 636009 && this.ParseData.Substring(3).StartsWith(Strings.Left(issuer.Designator, 3)))
                    {
                        this._hairColorCode = "";
                    }
                    else
                    {
                        this._hairColorCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                    }

                    this._eyeColorCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                    this._jurisdictionID = EatNextValue(10, String.Empty, FieldParser.TrimStyles.TrimEnd);
                    this._reserved = EatNextValue(16, String.Empty, FieldParser.TrimStyles.TrimEnd);
                    this._errorCorrection = EatNextValue(6, FieldParser.TrimStyles.TrimEnd);
                    this._security = EatNextValue(5, FieldParser.TrimStyles.TrimEnd);
                }
            }

            // Only whitespace may be left; the exception message is a stored resource string
            // followed by the leftover text.
            if (this.ParseData.TrimStart().Length > 0)
            {
                throw new ArgumentException(EmbeddedResources.hz(3914) + this.ParseData.ToString());
            }
        }

        #region Properties

        public char FirstSymbol
        {
            get
            {
                return this._firstSymbol;
            }
        }

        public char SecondSymbol
        {
            get
            {
                return this._secondSymbol;
            }
        }

        public string PostalCode
        {
            get
            {
                return this._postalCode;
            }
        }

        public string VehicleClass
        {
            get
            {
                return this._vehicleClass;
            }
        }

        public string Restrictions
        {
            get
            {
                return this._restrictions;
            }
        }

        public string Endorsements
        {
            get
            {
                return this._endorsements;
            }
        }

        public string SexCode
        {
            get
            {
                return this._sexCode;
            }
        }

        public string HeightText
        {
            get
            {
                return this._heightText;
            }
        }

        public string WeightText
        {
            get
            {
                return this._weightText;
            }
        }

        public string HairColorCode
        {
            get
            {
                return this._hairColorCode;
            }
        }

        public string EyeColorCode
        {
            get
            {
                return this._eyeColorCode;
            }
        }

        public string JurisdictionID
        {
            get
            {
                return this._jurisdictionID;
            }
        }

        public string Reserved
        {
            get
            {
                return this._reserved;
            }
        }

        public string ErrorCorrection
        {
            get
            {
                return this._errorCorrection;
            }
        }

        public string Security
        {
            get
            {
                return this._security;
            }
        }

        public string IssueDateText
        {
            get
            {
                return this._issueDateText;
            }
        }

        #endregion
    }
}
