/*
 * Reads the fields of a version 01 PDF-417 driver license or ID record by looking up element codes
 * through the base DLID_PDF helpers FindElementValue and FindElementDate. License and permit
 * values each have their own property. The base-class overrides (IdNumber, IssueDate,
 * ExpirationDate and the three jurisdiction codes) return the license value and fall back to the
 * permit value when the license one is missing. Address merges the mailing and residence addresses
 * with the two private helpers when their filled fields do not overlap, and otherwise picks one of
 * them. Nothing is cached, so every getter reads the elements again on each call.
 */
using System;

using App;

using MelmeVel.DLIDLib.UnitNormalization;

using Microsoft.VisualBasic;

namespace MelmeVel.DLIDLib.AAMVA
{

    /// <summary>
    /// A PDF-417 DLID version 01.
    /// </summary>

    public sealed class DLID_PDF1 : DLID_PDF
    {

        #region Constructors

        /// <summary>
        /// Passes the raw data to the base with the version fixed at 1.
        /// </summary>
        internal DLID_PDF1(string data) : base(data, 1)
        {
        }



        /// <summary>
        /// Takes an already parsed header in place of a fixed version number.
        /// </summary>
        internal DLID_PDF1(DlidHeader header, string data) : base(header, data)
        {
        }

        #endregion

        #region Public Fields



        public string MedicalCodes
        {
            get
            {
                var retVal = FindElementValue(new[] { DLID_Constants.DAQ, "" });
                return retVal;
            }
        }



        public string LicenseIdNumber
        {
            get
            {
                var retVal = FindElementValue(new[] { DLID_Constants.DAQ });
                return retVal;
            }
        }



        public DateTime? LicenseIssueDate
        {
            get
            {
                // Returns FindElementDate's nullable result unchanged, so a missing issue date
                // stays null and IssueDate can detect it.
                var retVal = FindElementDate(DLID_Constants.DBD);
                return retVal;
            }
        }



        public DateTime LicenseExpirationDate
        {
            get
            {
                DateTime? retVal = FindElementDate(DLID_Constants.DBA);
                // The property is non-nullable, so a missing date becomes DateTime.MinValue;
                // ExpirationDate treats that value as "no license date".
                return retVal.HasValue ? retVal.Value : DateTime.MinValue;
            }
        }



        public string PermitIdNumber
        {
            get
            {
                var retVal = FindElementValue(new[] { DLID_Constants.DDC });
                return retVal;
            }
        }



        public DateTime? PermitIssueDate
        {
            get
            {
                DateTime? retVal = FindElementDate(DLID_Constants.DDD);
                return retVal;
            }
        }



        public DateTime? PermitExpirationDate
        {
            get
            {
                DateTime? retVal = FindElementDate(DLID_Constants.DDE);
                return retVal;
            }
        }



        public override string IdNumber
        {
            get
            {
                // A null or empty license number falls through to the permit number, which may
                // itself be null or empty.
                string retVal = LicenseIdNumber;

                if (string.IsNullOrEmpty(retVal) == true)
                {
                    retVal = PermitIdNumber;
                }

                return retVal;
            }
        }



        public override DateTime? IssueDate
        {
            get
            {
                DateTime? retVal = LicenseIssueDate;

                // Falls back only when the license date is null; a present license date always
                // wins, even if a permit date exists too.
                if (retVal.HasValue == false)
                {
                    retVal = PermitIssueDate;
                }

                return retVal;
            }
        }



        public override DateTime ExpirationDate
        {
            get
            {
                DateTime retVal = LicenseExpirationDate;

                // DateTime.MinValue is the absence sentinel. If DBA is missing and DDE holds a
                // date, the permit date is returned; if both are missing, DateTime.MinValue is
                // returned.
                if (retVal == DateTime.MinValue)
                {
                    DateTime? dt = PermitExpirationDate;
                    retVal = dt.HasValue ? PermitExpirationDate.Value : DateTime.MinValue;
                }

                return retVal;
            }
        }



        public override JurisdictionCodes JurisdictionVehicleClass
        {
            get
            {
                JurisdictionCodes retVal;
                // JurisdictionCodes.Empty marks "not present". Any other license value is used
                // even when a permit value also exists.
                if (LicenseJurisdictionVehicleClass != JurisdictionCodes.Empty)
                {
                    retVal = LicenseJurisdictionVehicleClass;
                }
                else
                {
                    retVal = PermitJurisdictionVehicleClass;
                }

                return retVal;
            }
        }



        public override JurisdictionCodes JurisdictionRestrictions
        {
            get
            {
                JurisdictionCodes retVal;
                // Same license-first rule as JurisdictionVehicleClass, applied to restrictions.
                if (LicenseJurisdictionRestrictions != JurisdictionCodes.Empty)
                {
                    retVal = LicenseJurisdictionRestrictions;
                }
                else
                {
                    retVal = PermitJurisdictionRestrictions;
                }

                return retVal;
            }
        }



        public override JurisdictionCodes JurisdictionEndorsements
        {
            get
            {
                JurisdictionCodes retVal;
                // Same license-first rule, applied to endorsements.
                if (LicenseJurisdictionEndorsements != JurisdictionCodes.Empty)
                {
                    retVal = LicenseJurisdictionEndorsements;
                }
                else
                {
                    retVal = PermitJurisdictionEndorsements;
                }

                return retVal;
            }
        }



        public override Address Address
        {
            get
            {
                Address retVal;
                // When mailing and residence fill complementary fields, they are merged into one
                // address; otherwise the mailing address is preferred.
                if (AddressesNotAmbiguous(MailingAddress, ResidenceAddress))
                {
                    retVal = CombineAddresses(MailingAddress, ResidenceAddress);
                }
                else
                {
                    retVal = MailingAddress;
                    // The non-short-circuit | and & evaluate both sides. Residence replaces
                    // mailing when mailing equals Address.Empty, or when mailing has no Address1
                    // but residence does.
                    if (retVal == Address.Empty | (string.IsNullOrEmpty(retVal.Address1) & !string.IsNullOrEmpty(ResidenceAddress.Address1)))
                    {
                        retVal = ResidenceAddress;
                    }
                }
                return retVal;
            }
        }



        #region Private Support Functions

        /// <summary>
        /// Determines if two addresses are unambiguous - they can't both have different
        /// values for a field and not be empty.
        /// </summary>

        private bool AddressesNotAmbiguous(Address addr1, Address addr2)
        {

            // XOR is true only when exactly one side is empty, so the pair is rejected when both
            // have an Address1 or both lack one. City, State and ZipCode follow the same rule, and
            // Country is not checked.
            if (!(string.IsNullOrEmpty(addr1.Address1) ^ string.IsNullOrEmpty(addr2.Address1)))
            {
                return false;
            }
            // Address2 is looser: it rejects only when both are filled, so both empty is allowed.
            if (!string.IsNullOrEmpty(addr1.Address2) & !string.IsNullOrEmpty(addr2.Address2))
            {
                return false;
            }
            if (!(string.IsNullOrEmpty(addr1.City) ^ string.IsNullOrEmpty(addr2.City)))
            {
                return false;
            }
            if (!(string.IsNullOrEmpty(addr1.State) ^ string.IsNullOrEmpty(addr2.State)))
            {
                return false;
            }
            if (!(string.IsNullOrEmpty(addr1.ZipCode) ^ string.IsNullOrEmpty(addr2.ZipCode)))
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// Each field takes addr2's value when it is non-empty, else addr1's. With the (Mailing,
        /// Residence) call order, residence wins any field both fill; after AddressesNotAmbiguous
        /// passes, only Country can be filled in both.
        /// </summary>
        private Address CombineAddresses(Address addr1, Address addr2)
        {

            return new Address
            {
                Address1 = string.IsNullOrEmpty(addr2.Address1) ? addr1.Address1 : addr2.Address1,
                Address2 = string.IsNullOrEmpty(addr2.Address2) ? addr1.Address2 : addr2.Address2,
                City = string.IsNullOrEmpty(addr2.City) ? addr1.City : addr2.City,
                State = string.IsNullOrEmpty(addr2.State) ? addr1.State : addr2.State,
                ZipCode = string.IsNullOrEmpty(addr2.ZipCode) ? addr1.ZipCode : addr2.ZipCode,
                Country = string.IsNullOrEmpty(addr2.Country) ? addr1.Country : addr2.Country
            };

        }

        #endregion

        #endregion

    }

}
