/*
 * Declares the normalized view that every decoded license or ID exposes: abstract read-only
 * properties for the AAMVA and jurisdiction versions, the jurisdiction's class, restriction and
 * endorsement codes, the document type, the address and the physical description, which each
 * concrete subclass must supply. The IIdentification members are implemented here: IdType is
 * fixed, and Age is worked out from Birthdate each time it is read.
 */
using System;

namespace MelmeVel.DLIDLib.AAMVA
{
    public abstract partial class DLID : MelmeVel.DLIDLib.IIdentification
    {
        #region DL-ID Global Properties

            // General

            public abstract byte AAMVAVersion
            {
                get;
            }

            /// <summary>
            /// Version numbers are bytes, so each is limited to the range 0 to 255.
            /// </summary>
            public abstract byte JurisdictionVersion
            {
                get;
            }

            // String-aligned attributes

            public abstract MelmeVel.DLIDLib.UnitNormalization.JurisdictionCodes JurisdictionVehicleClass
            {
                get;
            }

            public abstract MelmeVel.DLIDLib.UnitNormalization.JurisdictionCodes JurisdictionRestrictions
            {
                get;
            }

            public abstract MelmeVel.DLIDLib.UnitNormalization.JurisdictionCodes JurisdictionEndorsements
            {
                get;
            }

            public abstract DLIDType DLIDType
            {
                get;
            }

            // Registrands

            public abstract MelmeVel.DLIDLib.UnitNormalization.Address Address
            {
                get;
            }

            public abstract MelmeVel.DLIDLib.UnitNormalization.Gender Gender
            {
                get;
            }

            public abstract MelmeVel.DLIDLib.UnitNormalization.Height Height
            {
                get;
            }

            public abstract MelmeVel.DLIDLib.UnitNormalization.Weight Weight
            {
                get;
            }

            public abstract MelmeVel.DLIDLib.UnitNormalization.HairColor HairColor
            {
                get;
            }

            public abstract MelmeVel.DLIDLib.UnitNormalization.EyeColor EyeColor
            {
                get;
            }

            #region IIdentification

            /// <summary>
            /// This is not virtual, so every subclass reports DLID.
            /// </summary>
            public IdType IdType
            {
                get
                {
                    return IdType.DLID;
                }
                
            }

            /// <summary>
            /// Not cached: each read calls AgeCalculator.Calculate with Birthdate, so Birthdate
            /// must be available before Age is read.
            /// </summary>
            public int Age
            {
                get
                {
                    return global::DriverLicense.AgeCalculator.Calculate(Birthdate);
                }
            }

            #endregion

        #endregion
    }
}
