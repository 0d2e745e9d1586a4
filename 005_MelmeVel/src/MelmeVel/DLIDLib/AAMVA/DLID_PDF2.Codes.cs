/*
 * Overrides the address and the class, restriction and endorsement codes with the elements of the
 * later layout. Each get builds a new object from the first value of its element.
 */
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.AAMVA
{
    public partial class DLID_PDF2
    {
        /// <summary>
        /// AAMVA 2003 and later: street (DAG, DAH), city (DAI), state (DAJ), postal code (DAK) and
        /// country (DCG).
        /// </summary>
        public override Address Address
        {
            get
            {
                // Unlike the AAMVA 2000 layout, the sixth argument carries a country, taken from
                // DCG.
                return new Address(GetFirstElement("DAG"), GetFirstElement("DAH"), GetFirstElement("DAI"), GetFirstElement("DAJ"), GetFirstElement("DAK"), GetFirstElement("DCG"));
            }
        }

        public override JurisdictionCodes JurisdictionVehicleClass
        {
            // DCA, DCB and DCD take the place of the 2000 layout's DAR, DAS and DAT.
            get { return new JurisdictionCodes(GetFirstElement("DCA")); }
        }

        public override JurisdictionCodes JurisdictionRestrictions
        {
            get { return new JurisdictionCodes(GetFirstElement("DCB")); }
        }

        public override JurisdictionCodes JurisdictionEndorsements
        {
            get { return new JurisdictionCodes(GetFirstElement("DCD")); }
        }
    }
}
