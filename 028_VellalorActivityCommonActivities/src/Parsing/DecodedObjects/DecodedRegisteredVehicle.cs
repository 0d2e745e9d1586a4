/*
 * Holds one registered vehicle: owner, weights, record number, decal, dates, type, state and five
 * free-text fields, layered over the vehicle fields inherited from DecodedVehicle. The long
 * constructor passes the vehicle fields to the base constructor, which runs first, and then
 * assigns the registration fields through their properties. The parameterless constructor leaves
 * every field null. Through IDecodedVehicleRegistration, callers get the owner as an
 * IDecodedPerson, while users of the class get the settable DecodedPerson.
 */
#region USING_DIRECTIVES

using System;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;

#endregion // using

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects
{
    /// <summary>
    /// Object stored in repository representing a registered vehicle.
    /// </summary>
    [Serializable]
    public class DecodedRegisteredVehicle : DecodedVehicle, IDecodedVehicleRegistration
    {
        #region Fields

        private DecodedPerson owner;
        private string emptyWgt;
        /// <summary>
        /// grossWgt is text and is separate from the base class's int? GrossWeight; the constructor
        /// fills them from different arguments, so the two can disagree.
        /// </summary>
        private string grossWgt;
        private string recordNumber;
        private string decal;
        /// <summary>
        /// The three dates are nullable, so they stay null unless set instead of holding a default
        /// DateTime.
        /// </summary>
        private DateTime? regDate;
        private DateTime? expDate;
        private DateTime? firstRegDate;
        private string regType;
        /// <summary>
        /// Nullable, so an unset registration state reads as null rather than as some State value.
        /// </summary>
        private State? regState;
        private string additionalInfo1;
        private string additionalInfo2;
        private string additionalInfo3;
        private string additionalInfo4;
        private string additionalInfo5;

        #endregion

        #region Properties

        public DecodedPerson Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        public string EmptyWgt
        {
            get { return emptyWgt; }
            set { emptyWgt = value; }
        }

        public string GrossWgt
        {
            get { return grossWgt; }
            set { grossWgt = value; }
        }

        #endregion

        #region Constructors

        public DecodedRegisteredVehicle()
        {
        }

        /// <summary>
        /// Callers must keep this order: the registration fields come first, then the thirteen
        /// vehicle fields in the order the base constructor takes them.
        /// </summary>
        public DecodedRegisteredVehicle(DecodedPerson owner, string emptyWgt, string grossWgt,
            string recordNumber, string decal, DateTime? regDate, DateTime? expDate, DateTime? firstRegDate, string regType,
            State? regState, string additionalInfo1, string additionalInfo2, string additionalInfo3,
            string additionalInfo4, string AdditionalInfo5, DecodedVin vin, string plateNumber,
            string unitNumber, string make, string model, int? modelYear, string bodyStyle, string color,
            string vehUse, string fuelType, int? axles, int? cylinders, int? grossWeight) :
                base(vin, plateNumber, unitNumber, make, model, modelYear, bodyStyle, color, vehUse,
                fuelType, axles, cylinders, grossWeight)
        {
            Owner = owner;
            EmptyWgt = emptyWgt;
            GrossWgt = grossWgt;
            RecordNumber = recordNumber;
            Decal = decal;
            this.RegDate = regDate;
            ExpDate = expDate;
            FirstRegDate = firstRegDate;
            RegType = regType;
            RegState = regState;
            this.AdditionalInfo1 = additionalInfo1;
            this.AdditionalInfo2 = additionalInfo2;
            this.AdditionalInfo3 = additionalInfo3;
            this.AdditionalInfo4 = additionalInfo4;
            // The parameter is named AdditionalInfo5, the same as the property, so the this.
            // prefix is what makes the left side the property; without it the line would assign
            // the parameter to itself and leave the field null.
            this.AdditionalInfo5 = AdditionalInfo5;
        }

        #endregion

        #region IDecodedVehicleRegistration Members

        public string RecordNumber
        {
            get { return recordNumber; }
            set { recordNumber = value; }
        }

        public string Decal
        {
            get { return decal; }
            set { decal = value; }
        }

        public DateTime? RegDate
        {
            get { return regDate; }
            set { regDate = value; }
        }

        public DateTime? ExpDate
        {
            get { return expDate; }
            set { expDate = value; }
        }

        public DateTime? FirstRegDate
        {
            get { return firstRegDate; }
            set { firstRegDate = value; }
        }

        public string RegType
        {
            get { return regType; }
            set { regType = value; }
        }

        public State? RegState
        {
            get { return regState; }
            set { regState = value; }
        }

        /// <summary>
        /// Explicit implementation, visible only through the interface and read-only; it returns
        /// the same object as the public Owner.
        /// </summary>
        Vellalor.digiTICKET.Decoding.Person.IDecodedPerson IDecodedVehicleRegistration.Owner
        {
            get { return this.Owner; }
        }

        public string AdditionalInfo1
        {
            get { return additionalInfo1; }
            // The five AdditionalInfo setters are private, so outside this class these values can
            // only be given through the long constructor.
            private set { additionalInfo1 = value; }
        }

        public string AdditionalInfo2
        {
            get { return additionalInfo2; }
            private set { additionalInfo2 = value; }
        }

        public string AdditionalInfo3
        {
            get { return additionalInfo3; }
            private set { additionalInfo3 = value; }
        }

        public string AdditionalInfo4
        {
            get { return additionalInfo4; }
            private set { additionalInfo4 = value; }
        }

        public string AdditionalInfo5
        {
            get { return additionalInfo5; }
            private set { additionalInfo5 = value; }
        }

        #endregion
    }
}
