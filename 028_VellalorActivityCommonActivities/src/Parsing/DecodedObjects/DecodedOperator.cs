/*
 * Holds a decoded operator record on top of the person fields of DecodedPerson: class, restriction
 * and endorsement code sets, CDL, ID number, type, status, issuer, expiration and five additional
 * info strings. The full constructor forwards the person fields to the base constructor and copies
 * the rest. The parameterless one leaves every operator field at its default and gets the empty
 * person parts from the base. Explicit IDecodedOperator properties expose the three code sets as
 * IJurisdictionCodes.
 */
using System;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.DriversLicense;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects
{
    [Serializable]
    public class DecodedOperator : DecodedPerson, IDecodedOperator
    {
        public DecodedJurisdictionCodes Class { get; set; }
        public DecodedJurisdictionCodes Restrictions { get; set; }
        public DecodedJurisdictionCodes Endorsements { get; set; }

        public string CDL { get; set; }

        public DecodedOperator()
        {
        }

        /// <summary>
        /// Operator fields come first and the DecodedPerson fields last; the latter pass unchanged
        /// to the base constructor, which runs before these assignments.
        /// </summary>
        public DecodedOperator(DecodedJurisdictionCodes @class, DecodedJurisdictionCodes restrictions, DecodedJurisdictionCodes endorsements, string cdl, DateTime? expirationDate, string idNumber, IdType? idType, string idStatus, State? issuer, byte? jurisdictionVersion, string additionalInfo1, string additionalInfo2, string additionalInfo3, string additionalInfo4, string AdditionalInfo5, DecodedName name, DecodedAddress address, DecodedHeight height, DecodedWeight weight, int? age, DateTime? birthdate, string ssn, EyeColor? eyeColor, Gender? gender, HairColor? hairColor, string race)
            : base(name, address, height, weight, age, birthdate, ssn, eyeColor, gender, hairColor, race)
        {
            Class = @class;
            Restrictions = restrictions;
            Endorsements = endorsements;

            CDL = cdl;
            ExpirationDate = expirationDate;
            IdNumber = idNumber;
            IdType = idType;
            IdStatus = idStatus;
            Issuer = issuer;
            JurisdictionVersion = jurisdictionVersion;
            AdditionalInfo1 = additionalInfo1;
            AdditionalInfo2 = additionalInfo2;
            AdditionalInfo3 = additionalInfo3;
            AdditionalInfo4 = additionalInfo4;
            // The this. prefix is needed because the parameter AdditionalInfo5 shares the
            // property's name, and without it the parameter would be assigned to itself.
            this.AdditionalInfo5 = AdditionalInfo5;
        }

        /// <summary>
        /// These setters are private, so only the full constructor can set these values, while the
        /// code sets and CDL stay publicly settable.
        /// </summary>
        public DateTime? ExpirationDate { get; private set; }
        public string IdNumber { get; private set; }
        public IdType? IdType { get; private set; }
        public string IdStatus { get; private set; }
        public State? Issuer { get; private set; }

        IJurisdictionCodes IDecodedOperator.Endorsements
        {
            // Returns the same object as the public Endorsements property, typed as the interface;
            // a null property gives null.
            get { return Endorsements; }
        }

        IJurisdictionCodes IDecodedOperator.Restrictions
        {
            get { return Restrictions; }
        }

        IJurisdictionCodes IDecodedOperator.Class
        {
            get { return Class; }
        }

        public byte? JurisdictionVersion { get; private set; }
        public string AdditionalInfo1 { get; private set; }
        public string AdditionalInfo2 { get; private set; }
        public string AdditionalInfo3 { get; private set; }
        public string AdditionalInfo4 { get; private set; }
        public string AdditionalInfo5 { get; private set; }
    }
}
