/*
 * Parses the segment holding the issuer number, license designator, expiration date and birth date
 * from ParseData. Where the issuer number comes from depends on the data's prefix. It is converted
 * to the integer IssuerCode, which then adjusts separators and field order here and is read by
 * HeaderSegment and PersonalSegment, so this segment must be parsed before them.
 */
using System;

namespace DriverLicense
{
    internal sealed class IssuerSegment : DataElementSubfile
    {
        public const char Separator2 = '=';
        private string _issuerNumber;
        private string _designator;
        private string _expirationYear;
        private string _expirationMonth;
        private string _birthYear;
        private string _birthMonth;
        private string _birthDay;
        private string _remainder;
        /// <summary>
        /// Integer form of the issuer number, filled by TryParseInt; the segment parsers compare it
        /// with literal codes.
        /// </summary>
        internal readonly int IssuerCode;

        internal IssuerSegment(string data) : base(2, data)
        {
            // Data opening with "DL" gets the fixed issuer number 636009, formatted with the
            // invariant culture, and the two letters are dropped.
            if (string.CompareOrdinal(Convert.ToString(this.ParseData[0]), "D") == 0 && string.CompareOrdinal(Convert.ToString(this.ParseData[1]), "L") == 0)
            {
                this._issuerNumber = 636009.ToString(LicensingModule.Culture);
                this.ParseData = this.ParseData.Substring(2);
            }
            else if (this.ParseData.StartsWith("DAQ"))
            {
                // The five characters taken here are prefixed with "D", so this issuer number does
                // not consist only of digits.
                this._issuerNumber = "D" + this.EatNextValue(5, FieldParser.TrimStyles.TrimBoth);
            }
            else if (this.ParseData.StartsWith("ID"))
            {
                // The first prefix character is discarded, so the six-character issuer number
                // starts with the second.
                EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                this._issuerNumber = this.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
            }
            else
            {
                // A leading '@' and a '=' after the six issuer characters are optional separators
                // and are skipped when present.
                if (this.ParseData.StartsWith("@"))
                {
                    this.ParseData = this.ParseData.Substring(1);
                }
                this._issuerNumber = this.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                if (ParseData[0] == Separator2)
                {
                    this.ParseData = this.ParseData.Substring(1);
                }
            }

            // Used as a whole number.
            DateParsing.TryParseInt(this._issuerNumber, ref this.IssuerCode);

            this._designator = EatNextValue(14, "L", FieldParser.TrimStyles.TrimBoth);

            if (this.IssuerCode == 636023 && this.ParseData.StartsWith("60 "))
            {
                this.ParseData = this.ParseData.Substring(3);
            }

            // Issuers 636044, 600646 and 636032 each place a '=' separator at a different point;
            // each check removes it only for its own issuer, so the fixed-width reads that follow
            // stay aligned.
            if (this.IssuerCode == 636044 && ParseData[0] == Separator2)
            {
                this.ParseData = this.ParseData.Substring(1);
            }

            // 636044 stores the birth date before the expiration date; every other issuer stores
            // expiration first. For example, the default order on "251219800131" gives expiration
            // 25/12 and birth 1980-01-31, because the expiration year is two characters wide and
            // the birth year four.
            if (this.IssuerCode == 636044)
            {
                _birthYear = this.EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                _birthMonth = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                _birthDay = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._expirationYear = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._expirationMonth = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
            }
            else
            {
                this._expirationYear = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._expirationMonth = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);

                if (this.IssuerCode == 600646 && ParseData[0] == Separator2)
                {
                    ParseData = ParseData.Substring(1);
                }

                _birthYear = EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                _birthMonth = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                _birthDay = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
            }

            if (this.IssuerCode == 636032 && ParseData[0] == Separator2)
            {
                this.ParseData = this.ParseData.Substring(1);
            }

            _remainder = EatNextValue(ParseData.Length, "L", FieldParser.TrimStyles.TrimBoth);

            // Only whitespace may remain after the remainder; otherwise the input is rejected and
            // the leftover text goes into the message.
            if (this.ParseData.TrimStart().Length > 0)
            {
                throw new ArgumentException("Unrecognized data found: " + this.ParseData.ToString());
            }
        }

        public string IssuerNumber
        {
            get
            {
                return _issuerNumber;
            }
        }

        public string Designator
        {
            get
            {
                return _designator;
            }
        }

        public string ExpirationYear
        {
            get
            {
                return _expirationYear;
            }
        }

        public string ExpirationMonth
        {
            get
            {
                return _expirationMonth;
            }
        }

        public string BirthYear
        {
            get
            {
                return _birthYear;
            }
        }

        public string BirthMonth
        {
            get
            {
                return _birthMonth;
            }
        }

        public string BirthDay
        {
            get
            {
                return _birthDay;
            }
        }

        public string Remainder
        {
            get
            {
                return _remainder;
            }
        }
    }
}
