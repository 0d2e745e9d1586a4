using System;

namespace DriverLicense
{
    internal sealed class IssuerSegment : DataElementSubfile
    {
        public const char Separator2 = '=';
        private string _issuerNumber;
        private string _designator;
        private string _aamvaVersion;
        private string _jurisdictionVersion;
        private string _vehicleClass;
        private string _restrictions;
        private string _endorsements;
        private string _remainder;
        internal readonly int IssuerCode;

        internal IssuerSegment(string data) : base(2, data)
        {
            if (string.CompareOrdinal(Convert.ToString(this.ParseData[0]), "D") == 0 && string.CompareOrdinal(Convert.ToString(this.ParseData[1]), "L") == 0)
            {
                this._issuerNumber = 636009.ToString(LicensingModule.Culture);
                this.ParseData = this.ParseData.Substring(2);
            }
            else if (this.ParseData.StartsWith("DAQ"))
            {
                this._issuerNumber = "D" + this.EatNextValue(5, FieldParser.TrimStyles.TrimBoth);
            }
            else if (this.ParseData.StartsWith("ID"))
            {
                EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                this._issuerNumber = this.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
            }
            else
            {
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

            if (this.IssuerCode == 636044 && ParseData[0] == Separator2)
            {
                this.ParseData = this.ParseData.Substring(1);
            }

            if (this.IssuerCode == 636044)
            {
                _vehicleClass = this.EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                _restrictions = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                _endorsements = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._aamvaVersion = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._jurisdictionVersion = this.EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
            }
            else
            {
                this._aamvaVersion = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                this._jurisdictionVersion = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);

                if (this.IssuerCode == 600646 && ParseData[0] == Separator2)
                {
                    ParseData = ParseData.Substring(1);
                }

                _vehicleClass = EatNextValue(4, FieldParser.TrimStyles.TrimBoth);
                _restrictions = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
                _endorsements = EatNextValue(2, FieldParser.TrimStyles.TrimBoth);
            }

            if (this.IssuerCode == 636032 && ParseData[0] == Separator2)
            {
                this.ParseData = this.ParseData.Substring(1);
            }

            _remainder = EatNextValue(ParseData.Length, "L", FieldParser.TrimStyles.TrimBoth);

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

        public string AamvaVersion
        {
            get
            {
                return _aamvaVersion;
            }
        }

        public string JurisdictionVersion
        {
            get
            {
                return _jurisdictionVersion;
            }
        }

        public string VehicleClass
        {
            get
            {
                return _vehicleClass;
            }
        }

        public string Restrictions
        {
            get
            {
                return _restrictions;
            }
        }

        public string Endorsements
        {
            get
            {
                return _endorsements;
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
