/*
 * Exposes the AAMVA 2000 mailing and residence addresses and the licence and permit code lists.
 * Each is built anew from the first value of its element on every read, with nothing cached.
 */
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.AAMVA
{
    public sealed partial class DLID_PDF1
    {
        // AAMVA 2000 elements: mailing address DAG-DAK, residence address DAL-DAP, licence class,
        // restrictions and endorsements DAR-DAT, permit class, restrictions and endorsements
        // PAA, PAE and PAF.

        public Address MailingAddress
        {
            // No country element is read in this layout, so the country argument is null.
            get { return new Address(GetFirstElement("DAG"), GetFirstElement("DAH"), GetFirstElement("DAI"), GetFirstElement("DAJ"), GetFirstElement("DAK"), null); }
        }

        public Address ResidenceAddress
        {
            get { return new Address(GetFirstElement("DAL"), GetFirstElement("DAM"), GetFirstElement("DAN"), GetFirstElement("DAO"), GetFirstElement("DAP"), null); }
        }

        /// <summary>
        /// Each get builds a new JurisdictionCodes, so two reads give separate objects with the
        /// same content.
        /// </summary>
        public JurisdictionCodes LicenseJurisdictionVehicleClass => new JurisdictionCodes(GetFirstElement("DAR"));
        public JurisdictionCodes LicenseJurisdictionRestrictions => new JurisdictionCodes(GetFirstElement("DAS"));
        public JurisdictionCodes LicenseJurisdictionEndorsements => new JurisdictionCodes(GetFirstElement("DAT"));
        /// <summary>
        /// Permit codes come from their own elements and are kept apart from the licence codes
        /// above.
        /// </summary>
        public JurisdictionCodes PermitJurisdictionVehicleClass => new JurisdictionCodes(GetFirstElement("PAA"));
        public JurisdictionCodes PermitJurisdictionRestrictions => new JurisdictionCodes(GetFirstElement("PAE"));
        public JurisdictionCodes PermitJurisdictionEndorsements => new JurisdictionCodes(GetFirstElement("PAF"));
    }
}
