/*
 * Reads a version 02 record, adding country, document discriminator, commercial vehicle codes,
 * place of birth, audit info, inventory control number and the standard vehicle class, endorsement
 * and restriction codes. Most getters read their element on every call. The three standard-code
 * properties convert once per instance and cache the result under a lock, guarded by a
 * StaticLocalInitFlag state. DLID_PDF3 and later versions derive from this class and pass their
 * own version number through the (data, version) constructor.
 */
using System;

using App;

using MelmeVel.DLIDLib.UnitNormalization;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace MelmeVel.DLIDLib.AAMVA
{

    /// <summary>
    /// A PDF-417 DLID version 02.
    /// </summary>

    public class DLID_PDF2 : DLID_PDF
    {

        #region Cached Values

        /// <summary>
        /// Each flag pairs with the field after it: State 0 means not yet computed, 2 means
        /// computing, 1 means done. The flag also serves as the lock object for its property.
        /// </summary>
        private readonly StaticLocalInitFlag m_StandardRestrictionsInit = new StaticLocalInitFlag();
        private Restrictions m_StandardRestrictions;
        private readonly StaticLocalInitFlag m_StandardVehicleClassInit = new StaticLocalInitFlag();
        private VehicleClasses m_StandardVehicleClass;
        private readonly StaticLocalInitFlag m_StandardEndorsementsInit = new StaticLocalInitFlag();
        private Endorsements m_StandardEndorsements;

        #endregion

        #region Constructors

        /// <summary>
        /// Fixes the version at 2 for a plain version 02 record.
        /// </summary>
        internal DLID_PDF2(string data) : base(data, 2)
        {
        }



        /// <summary>
        /// Lets derived versions pass their own version number to DLID_PDF.
        /// </summary>
        internal DLID_PDF2(string data, byte version) : base(data, version)
        {
        }



        internal DLID_PDF2(DlidHeader header, string data) : base(header, data)
        {
        }

        #endregion

        #region Public Fields



        public Country Country
        {
            get
            {
                Country retVal;
                // If the DAG element is present its text decides the country; if it is absent, the
                // country is derived from Issuer.
                if (PrimarySubfile.ContainsElement(DLID_Constants.DAG))
                {
                    // The comparison is against the upper-cased result, so the case labels need
                    // only upper-case forms. An empty value falls back to Issuer just as a missing
                    // element does, and any other text gives Country.Invalid.
                    switch (SharedState.gq(PrimarySubfile.GetElement(DLID_Constants.DAG)).ToUpper(SharedState.Culture))
                    {
                        case "":
                            {
                                retVal = ValueConverter.gk(Issuer);
                                break;
                            }
                        case "USA":
                            {
                                retVal = Country.USA;
                                break;
                            }
                        case "CAN":
                            {
                                retVal = Country.Canada;
                                break;
                            }
                        case "MEX":
                            {
                                retVal = Country.Mexico;
                                break;
                            }

                        default:
                            {
                                retVal = Country.Invalid;
                                break;
                            }
                    }
                }

                else
                {
                    retVal = ValueConverter.gk(Issuer);
                }

                return retVal;
            }
        }



        public string DocumentDiscriminator
        {
            get
            {
                var retVal = FindElementValue(new[] { DLID_Constants.DCF });
                return retVal;
            }
        }



        public CommercialVehicleCodes CommercialVehicleCodes
        {
            get
            {
                CommercialVehicleCodes retVal = ValueConverter.yn(SharedState.gq(FindElementValue(new[] { DLID_Constants.DCG })));
                return retVal;
            }
        }



        public string PlaceOfBirth
        {
            get
            {
                var retVal = FindElementValue(new[] { DLID_Constants.DDH });
                return retVal;
            }
        }



        public string AuditInfo
        {
            get
            {
                var retVal = FindElementValue(new[] { DLID_Constants.DCJ });
                return retVal;
            }
        }



        public string InventoryControlNumber
        {
            get
            {
                var retVal = FindElementValue(new[] { DLID_Constants.DCI });
                return retVal;
            }
        }



        public VehicleClasses StandardVehicleClass
        {
            get
            {
                // Each property locks its own flag, so the three cached properties do not block
                // one another. Because lock is re-entrant, a same-thread re-entry during the
                // conversion sees State 2 and throws IncompleteInitialization instead of
                // recursing.
                lock (m_StandardVehicleClassInit)
                {
                    try
                    {
                        if (m_StandardVehicleClassInit.State == 0)
                        {
                            // State is set to 2 before the conversion runs so that re-entry can be
                            // detected.
                            m_StandardVehicleClassInit.State = 2;
                            m_StandardVehicleClass = ValueConverter.yk(FindElementValue(new[] { DLID_Constants.DCR }));
                        }
                        else if (m_StandardVehicleClassInit.State == 2)
                        {
                            throw new IncompleteInitialization();
                        }
                    }
                    finally
                    {
                        // The finally block runs on every path, so the flag ends at 1 even if the
                        // conversion throws. Later calls then return the field as it stands
                        // without retrying.
                        m_StandardVehicleClassInit.State = 1;
                    }
                }
                // Read outside the lock; once State is 1 the field is never written again.
                return m_StandardVehicleClass;
            }
        }



        public Endorsements StandardEndorsements
        {
            get
            {
                // Same once-only pattern as StandardVehicleClass, keyed on element DCT.
                lock (m_StandardEndorsementsInit)
                {
                    try
                    {
                        if (m_StandardEndorsementsInit.State == 0)
                        {
                            m_StandardEndorsementsInit.State = 2;
                            m_StandardEndorsements = ValueConverter.yl(FindElementValue(new[] { DLID_Constants.DCT }));
                        }
                        else if (m_StandardEndorsementsInit.State == 2)
                        {
                            throw new IncompleteInitialization();
                        }
                    }
                    finally
                    {
                        m_StandardEndorsementsInit.State = 1;
                    }
                }
                return m_StandardEndorsements;
            }
        }



        public Restrictions StandardRestrictions
        {
            get
            {
                // Same once-only pattern, keyed on element DCU.
                lock (m_StandardRestrictionsInit)
                {
                    try
                    {
                        if (m_StandardRestrictionsInit.State == 0)
                        {
                            m_StandardRestrictionsInit.State = 2;
                            m_StandardRestrictions = ValueConverter.ym(FindElementValue(new[] { DLID_Constants.DCU }));
                        }
                        else if (m_StandardRestrictionsInit.State == 2)
                        {
                            throw new IncompleteInitialization();
                        }
                    }
                    finally
                    {
                        m_StandardRestrictionsInit.State = 1;
                    }
                }
                return m_StandardRestrictions;
            }
        }



        #endregion

    }

}
