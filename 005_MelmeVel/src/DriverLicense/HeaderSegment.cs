/*
 * Splits the header segment into state, city, name and street address by taking fields from
 * ParseData in a fixed order and width. The layout depends on the IssuerCode of an already parsed
 * IssuerSegment, so that segment must be built first. Any non-blank text left over is rejected
 * with ArgumentException.
 */
using System;

namespace DriverLicense
{
    internal sealed class HeaderSegment : DataElementSubfile
    {
        public const char Delimiter = '^';
        private string _state;
        private string _city;
        private string _name;
        private string _streetAddress;

        internal HeaderSegment(string data, IssuerSegment issuer) : base(1, data)
        {
            // An empty segment returns at once and leaves all four fields null.
            if (this.IsEmpty)
            {
                return;
            }

            // For issuer 636051, data that does not open with "%S" holds only a 35-wide name;
            // state, city and address become empty strings.
            bool isNdFor00605342 = (issuer.IssuerCode == 636051 && !this.ParseData.StartsWith("%S"));

            if (isNdFor00605342)
            {
                this._state = string.Empty;
                this._city = string.Empty;
                this._name = EatNextValue(35, String.Empty, FieldParser.TrimStyles.TrimBoth);
                this._streetAddress = string.Empty;
            }
            else
            {
                this._state = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);

                // A 14-wide city is used only for 636012 or 636023 when the first '^' left in
                // ParseData is at index 13; any other position or issuer reads 13 characters.
                if ((issuer.IssuerCode == 636012 | issuer.IssuerCode == 636023) && this.ParseData.IndexOf(Delimiter) == 13)
                {
                    this._city = this.EatNextValue(14, String.Empty, FieldParser.TrimStyles.TrimBoth);
                }
                else
                {
                    this._city = this.EatNextValue(13, String.Empty, FieldParser.TrimStyles.TrimBoth);
                }

                this._name = this.EatNextValue(35, String.Empty, FieldParser.TrimStyles.TrimBoth);

                // For 636012 a leading '^' is dropped before the address takes everything that
                // remains.
                if (issuer.IssuerCode == 636012 && this.ParseData[0] == Delimiter)
                {
                    this.ParseData = this.ParseData.Substring(1);
                }
                this._streetAddress = EatNextValue(this.ParseData.Length, String.Empty, FieldParser.TrimStyles.TrimBoth);
            }

            if (this.ParseData.TrimStart().Length > 0)
            {
                throw new ArgumentException("Unrecognized data found: " + this.ParseData.ToString());
            }
        }

        #region Properties

        public string State
        {
            get
            {
                return this._state;
            }
        }

        public string City
        {
            get
            {
                return this._city;
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
        }

        public string StreetAddress
        {
            get
            {
                return this._streetAddress;
            }
        }

        #endregion
    }
}
