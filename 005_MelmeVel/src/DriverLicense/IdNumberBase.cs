/*
 * Defines the shared shape of issuer-specific ID-number calculators. Each subclass builds the
 * expected number into _Calc from DLID data and implements IsConsistentWith to test a supplied
 * number against it. The static FromDLID picks the subclass from the DLID's issuer, so callers
 * work with the base type and must handle a null result.
 */
using System.Linq;
using MelmeVel.DLIDLib;

namespace DriverLicense
{
    /// <summary>
    /// Extensions of this class compute IdNumber fields from AAMVA-2003 barcodes.
    /// </summary>
    internal abstract class IdNumberBase
    {
        // The AAMVA ID number, formatted howsoever it is on the barcode.
        protected string _Calc;

        /// <summary>
        /// Subclasses decide how strict the check is; the Quebec and Washington versions throw on
        /// null or empty input and return false for numbers that are too short.
        /// </summary>
        public abstract bool IsConsistentWith(string IdNumber);

        /// <summary>
        /// Returns the same text as ToString; it stays null until a subclass constructor assigns
        /// _Calc.
        /// </summary>
        public string Number
        {
            get
            {
                return _Calc;
            }
        }

        /// <summary>
        /// Attempts to compute an ID number to match a DLID.
        /// </summary>
        /// <returns>An object that can generate the original IdNumber, may return null if the DLID cannot be decoded.</returns>
        public static IdNumberBase FromDLID(MelmeVel.DLIDLib.AAMVA.DLID DLID)
        {
            IdNumberBase Returned;

            // Issuers grouped in one case share one calculator. Each subclass FromDLID is only
            // reached for its own issuer, so the issuer check in the Washington constructor never
            // throws on this path.
            switch (DLID.Issuer)
            {
                case Issuer.Ontario:
                    Returned = OntarioIdNumber.FromDLID(DLID);
                    break;
                case Issuer.Florida:
                case Issuer.Wisconsin:
                case Issuer.Illinois:
                    Returned = StateFormatIdNumber.FromDLID(DLID);
                    break;
                case Issuer.Maryland:
                case Issuer.Michigan:
                case Issuer.Minnesota:
                    Returned = DateCodedIdNumber.FromDLID(DLID);
                    break;
                case Issuer.NewHampshire:
                    Returned = NewHampshireIdNumber.FromDLID(DLID);
                    break;
                case Issuer.NewJersey:
                    Returned = NewJerseyIdNumber.FromDLID(DLID);
                    break;
                case Issuer.Washington:
                    Returned = WashingtonLicenseNumber.FromDLID(DLID);
                    break;
                // These issuers share the default branch and, like any issuer not named in the
                // switch, get null.
                case Issuer.NorthCarolina:
                case Issuer.Connecticut:
                case Issuer.Louisiana:
                case Issuer.Montana:
                case Issuer.NewMexico:
                case Issuer.Delaware:
                case Issuer.NovaScotia:
                case Issuer.Texas:
                case Issuer.Newfoundland:
                case Issuer.NewBrunswick:
                case Issuer.Iowa:
                case Issuer.Guam:
                case Issuer.Colorado:
                case Issuer.Arkansas:
                case Issuer.Kansas:
                case Issuer.Ohio:
                case Issuer.Vermont:
                case Issuer.Pennsylvania:
                case Issuer.Arizona:
                case Issuer.USStateDepartment:
                case Issuer.BritishColumbia:
                case Issuer.Oregon:
                case Issuer.Missouri:
                case Issuer.Alabama:
                case Issuer.NorthDakota:
                case Issuer.Indiana:
                case Issuer.Utah:
                case Issuer.SouthDakota:
                case Issuer.DistrictOfColumbia:
                case Issuer.Saskatchewan:
                default:
                    Returned = null;
                    break;
            }

            return Returned;
        }

        // For debugging
        public override string ToString()
        {
            return _Calc;
        }
    }
}
