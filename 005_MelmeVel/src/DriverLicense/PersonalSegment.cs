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
        private string _surname;
        private string _nameSuffix;
        private string _firstName;
        private string _middleName;
        private string _generationCode;
        private string _prefix;
        private string _birthDayCode;
        private string _birthYearCode;
        private string _sex;
        private string _streetAddress;
        private string _city;
        private string _postalCode;
        private string _countryCode;
        private string _restrictionCode;

        internal PersonalSegment(string data, IssuerSegment issuer) : base(3, data)
        {
            if (this.IsEmpty)
            {
                return;
            }

            this._firstSymbol = EatChar();
            this._secondSymbol = EatChar();
            this._surname = EatNextValue(5, FieldParser.TrimStyles.TrimBoth);

            if (issuer.IssuerCode == 636026 && this.ParseData.Length == 41)
            {
                this._surname += EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                this._nameSuffix = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._firstName = EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                this._middleName = EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                this._generationCode = EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                this._prefix = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._birthDayCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._birthYearCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._sex = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                this._streetAddress = EatNextValue(10, String.Empty, FieldParser.TrimStyles.TrimEnd);
            }
            else
            {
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
                    this._surname += EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                }

                this._nameSuffix = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._firstName = EatNextValue(10, FieldParser.TrimStyles.TrimBoth);
                this._middleName = EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                this._generationCode = EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                this._prefix = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);

                if (issuer.IssuerCode == 636012)
                {
                    this._restrictionCode = EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
                    this._streetAddress = EatNextValue(11, FieldParser.TrimStyles.TrimEnd);
                    this._city = EatNextValue(17, EmbeddedResources.hz(2568), FieldParser.TrimStyles.TrimEnd);
                    this._postalCode = EatNextValue(6, FieldParser.TrimStyles.TrimEnd);
                }
                else
                {
                    if (Conversions.ToDouble(issuer.IssuerNumber) == 636023d && !Versioned.IsNumeric(Strings.Left(this.ParseData, 3)) && Versioned.IsNumeric(Strings.Left(this.ParseData, 2)))
                    {
                        this._birthDayCode = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                    }
                    else
                    {
                        this._birthDayCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                    }

                    if (issuer.IssuerCode == 636009 && this.ParseData.Substring(3).StartsWith(Strings.Left(issuer.Designator, 3)))
                    {
                        this._birthYearCode = "";
                    }
                    else
                    {
                        this._birthYearCode = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                    }

                    this._sex = EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                    this._streetAddress = EatNextValue(10, String.Empty, FieldParser.TrimStyles.TrimEnd);
                    this._city = EatNextValue(16, String.Empty, FieldParser.TrimStyles.TrimEnd);
                    this._postalCode = EatNextValue(6, FieldParser.TrimStyles.TrimEnd);
                    this._countryCode = EatNextValue(5, FieldParser.TrimStyles.TrimEnd);
                }
            }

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

        public string Surname
        {
            get
            {
                return this._surname;
            }
        }

        public string NameSuffix
        {
            get
            {
                return this._nameSuffix;
            }
        }

        public string FirstName
        {
            get
            {
                return this._firstName;
            }
        }

        public string MiddleName
        {
            get
            {
                return this._middleName;
            }
        }

        public string GenerationCode
        {
            get
            {
                return this._generationCode;
            }
        }

        public string Prefix
        {
            get
            {
                return this._prefix;
            }
        }

        public string BirthDayCode
        {
            get
            {
                return this._birthDayCode;
            }
        }

        public string BirthYearCode
        {
            get
            {
                return this._birthYearCode;
            }
        }

        public string Sex
        {
            get
            {
                return this._sex;
            }
        }

        public string StreetAddress
        {
            get
            {
                return this._streetAddress;
            }
        }

        public string City
        {
            get
            {
                return this._city;
            }
        }

        public string PostalCode
        {
            get
            {
                return this._postalCode;
            }
        }

        public string CountryCode
        {
            get
            {
                return this._countryCode;
            }
        }

        public string RestrictionCode
        {
            get
            {
                return this._restrictionCode;
            }
        }

        #endregion
    }
}
