using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.AAMVA
{
    public abstract partial class DLID_PDF
    {
        /// <summary>
        /// The full name element (DAA) when present, else the separate family (DCS), given
        /// (DCT/DAC) and middle (DAD) elements. Read once and cached.
        /// </summary>
        public override Name Name
        {
            get
            {
                if (__mName == Name.Empty)
                {
                    string fullName = GetFirstElement("DAA");
                    __mName = string.IsNullOrEmpty(fullName)
                        ? new Name(GetFirstElement("DCT", "DAC"), GetFirstElement("DAD"), GetFirstElement("DCS", "DAB"))
                        : Name.FromSource(fullName, Issuer, SourceFormat.PDF417, AAMVAVersion, JurisdictionVersion);
                }
                return __mName;
            }
        }

        /// <summary>
        /// Height element DAU (inches, "cm" or "in" suffix), else DAV in centimetres.
        /// </summary>
        public override Height Height
        {
            get
            {
                if (__mHeight == Height.Empty)
                {
                    string value = GetFirstElement("DAU");
                    if (!string.IsNullOrEmpty(value))
                        __mHeight = new Height(value);
                    else if (!string.IsNullOrEmpty(value = GetFirstElement("DAV")))
                        __mHeight = new Height(value, HeightUnit.Centimeters);
                }
                return __mHeight;
            }
        }

        /// <summary>
        /// Weight in pounds (DAW), kilograms (DAX) or as an AAMVA range 0 to 9 (DCE).
        /// </summary>
        public override Weight Weight
        {
            get
            {
                if (__mWeight == Weight.Empty)
                {
                    string value = GetFirstElement("DAW");
                    int range;
                    if (!string.IsNullOrEmpty(value))
                        __mWeight = new Weight(value, HeightUnit.Version2003GeneralSpecificationSection10);
                    else if (!string.IsNullOrEmpty(value = GetFirstElement("DAX")))
                        __mWeight = new Weight(value, HeightUnit.Version2009);
                    else if (int.TryParse(GetFirstElement("DCE"), out range))
                        __mWeight = new Weight((WeightRange)range);
                }
                return __mWeight;
            }
        }
    }
}
