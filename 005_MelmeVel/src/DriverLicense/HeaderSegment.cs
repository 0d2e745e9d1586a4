using System;

namespace DriverLicense
{
    internal sealed class HeaderSegment : DataElementSubfile
    {
        public const char Delimiter = '^';
        private string _leadingValue;
        private string _secondaryValue;
        private string _tertiaryValue;
        private string _trailingValue;

        internal HeaderSegment(string data, IssuerSegment issuer) : base(1, data)
        {
            if (this.IsEmpty)
            {
                return;
            }

            bool isNdFor00605342 = (issuer.IssuerCode == 636051 && !this.ParseData.StartsWith("%S"));

            if (isNdFor00605342)
            {
                this._leadingValue = string.Empty;
                this._secondaryValue = string.Empty;
                this._tertiaryValue = EatNextValue(35, String.Empty, FieldParser.TrimStyles.TrimBoth);
                this._trailingValue = string.Empty;
            }
            else
            {
                this._leadingValue = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);

                if ((issuer.IssuerCode == 636012 | issuer.IssuerCode == 636023) && this.ParseData.IndexOf(Delimiter) == 13)
                {
                    this._secondaryValue = this.EatNextValue(14, String.Empty, FieldParser.TrimStyles.TrimBoth);
                }
                else
                {
                    this._secondaryValue = this.EatNextValue(13, String.Empty, FieldParser.TrimStyles.TrimBoth);
                }

                this._tertiaryValue = this.EatNextValue(35, String.Empty, FieldParser.TrimStyles.TrimBoth);

                if (issuer.IssuerCode == 636012 && this.ParseData[0] == Delimiter)
                {
                    this.ParseData = this.ParseData.Substring(1);
                }
                this._trailingValue = EatNextValue(this.ParseData.Length, String.Empty, FieldParser.TrimStyles.TrimBoth);
            }

            if (this.ParseData.TrimStart().Length > 0)
            {
                throw new ArgumentException("Unrecognized data found: " + this.ParseData.ToString());
            }
        }

        #region Properties

        public string LeadingValue
        {
            get
            {
                return this._leadingValue;
            }
        }

        public string SecondaryValue
        {
            get
            {
                return this._secondaryValue;
            }
        }

        public string TertiaryValue
        {
            get
            {
                return this._tertiaryValue;
            }
        }

        public string TrailingValue
        {
            get
            {
                return this._trailingValue;
            }
        }

        #endregion
    }
}
