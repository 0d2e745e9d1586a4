/*
 * Holds the decoded data of a licence or ID holder, adding document fields to those inherited from
 * DecodedPerson.
 */
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using System;

namespace Vellalor.digiTICKET.Decoding.DriversLicense
{
    internal class DecodedOperator : DecodedPerson, IDecodedOperator
    {
        #region Properties (9)

        public IJurisdictionCodes Class { get; set; }

        public IJurisdictionCodes Endorsements { get; set; }

        /// <summary>
        /// The nullable value types let a field that was not decoded stay null instead of taking a
        /// default such as DateTime.MinValue.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        public string IdNumber { get; set; }

        public string IdStatus { get; set; }

        public IdType? IdType { get; set; }

        public State? Issuer { get; set; }

        public byte? JurisdictionVersion { get; set; }

        public IJurisdictionCodes Restrictions { get; set; }

        #endregion Properties
    }
}
