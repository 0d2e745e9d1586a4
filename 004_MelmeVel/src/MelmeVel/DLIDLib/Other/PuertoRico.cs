/*
 * Exposes the fields of a Puerto Rico driver's license through the IIdentification properties.
 * Values sit in private fields. The blocks list is a queue of text pieces that Block hands out one
 * at a time, removing each one. Several members return fixed values rather than stored ones:
 * IdType is DLID, Issuer is the default Issuer, Age is 0, HairColor is Unspecified and Address is
 * Empty. Residency is converted from the stored residential text on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App;
using MelmeVel.DLIDLib.UnitNormalization;

namespace MelmeVel.DLIDLib.Other
{
    /// <summary>
    ///     A class that parses the Identification Strings read from a Puerto Rico driver's
    ///     license.
    /// </summary>
    /// <remarks>
    /// <para>
    /// There is no AAMVA specification for the format of the Puerto Rico driver's license.
    /// </para>
    /// </remarks>
    public sealed class PuertoRico : IIdentification
    {
        /// <summary>
        /// Consumed by Block; each call shrinks the list by one.
        /// </summary>
        private List<String> blocks;
        private String ssidValue;
        private String idNumberValue;
        private DateTime birthdateValue;
        private DateTime expirationDateValue;
        private Name nameValue;
        private String residentialValue;
        private JurisdictionCodes jurisdictionRestrictionsValue;
        private JurisdictionCodes jurisdictionRestrictionEndorsementsValue;
        private Gender genderValue;
        private Height heightValue;
        private Weight weightValue;
        private EyeColor eyeColorValue;

        public IdType IdType
        {
            get
            {
                var result = MelmeVel.DLIDLib.IdType.DLID;
                return result;
            }
        }

        public Issuer Issuer
        {
            get
            {
                var result = default(Issuer);
                return result;
            }
        }

        public Name Name
        {
            get
            {
                var result = nameValue;
                return result;
            }
        }

        public Address Address
        {
            get
            {
                var result = Address.Empty;
                return result;
            }
        }

        public string IdNumber
        {
            get
            {
                string result = idNumberValue;
                return result;
            }
        }

        public DateTime ExpirationDate
        {
            get
            {
                DateTime result = expirationDateValue;
                return result;
            }
        }

        public DateTime Birthdate
        {
            get
            {
                DateTime result = birthdateValue;
                return result;
            }
        }

        public int Age
        {
            get
            {
                // Returns 0 whatever birthdateValue holds.
                int result = 0;
                return result;
            }
        }

        public Gender Gender
        {
            get
            {
                Gender result = genderValue;
                return result;
            }
        }

        public Height Height
        {
            get
            {
                Height result = heightValue;
                return result;
            }
        }

        public Weight Weight
        {
            get
            {
                Weight result = weightValue;
                return result;
            }
        }

        public HairColor HairColor
        {
            get
            {
                var result = HairColor.Unspecified;
                return result;
            }
        }

        public EyeColor EyeColor
        {
            get
            {
                EyeColor result = eyeColorValue;
                return result;
            }
        }

        public MelmeVel.DLIDLib.AAMVA.DLIDType DLIDType
        {
            get
            {
                var result = MelmeVel.DLIDLib.AAMVA.DLIDType.License;
                return result;
            }
        }

        public String SSID
        {
            get
            {
                string result = ssidValue;
                return result;
            }
        }

        public Residency Residency
        {
            get
            {
                // Converted through ValueConverter.StringToResidency on each read; nothing is
                // cached.
                var result = ValueConverter.StringToResidency(residentialValue);
                return result;
            }
        }

        public JurisdictionCodes JurisdictionEndorsements
        {
            get
            {
                var result = jurisdictionRestrictionEndorsementsValue;
                return result;
            }
        }

        public JurisdictionCodes JurisdictionRestrictions
        {
            get
            {
                var result = jurisdictionRestrictionsValue;
                return result;
            }
        }

        /// <summary>
        /// Removes and returns one block. Index 0 takes the first block and -1 the last. Removal
        /// shifts later blocks down, so repeated Block() calls walk the list in order. For example,
        /// ["A","B","C"] gives "A" and then "B", and Block(-1) on ["B","C"] gives "C". An empty
        /// list, or any other out-of-range index, throws ArgumentOutOfRangeException.
        /// </summary>
        private string Block(int index = 0)
        {
            if (index == -1)
                index = blocks.Count - 1;
            var result = blocks[index];
            blocks.RemoveAt(index);
            return result;
        }

        public override string ToString()
        {
            // Issuer appears twice: {1} is formatted by string.Format with SharedState.Culture and
            // {2} by its own ToString. The dates use ToShortDateString, which follows the current
            // culture rather than SharedState.Culture.
            object[] args = { IdType.ToString(), Issuer, Issuer.ToString(), ExpirationDate.ToShortDateString(), Birthdate.ToShortDateString() };
            // Versioned.TypeName supplies the class name, "PuertoRico", as the prefix.
            var result = string.Format(SharedState.Culture, Microsoft.VisualBasic.CompilerServices.Versioned.TypeName(this) + " IdType = {0} IssuerValue = {1} ({2}) " + " Expiration=\"{3}\" Birthdate=\"{4}\"", args);
            return result;
        }
    }
}
