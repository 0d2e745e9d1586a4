/*
 * Holds one vehicle's decoded fields as plain get/set pairs over private fields and exposes them
 * through IDecodedVehicle. Numbers are nullable, so missing values stay null rather than zero.
 * DecodedRegisteredVehicle derives from this class and feeds these fields through the long
 * constructor. No rules link the fields; each setter stores what it is given.
 */
#region USING_DIRECTIVES

using System;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Decoding.Vehicle;

#endregion

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects
{
    /// <summary>
    /// Defines a vehicle from NCIC.
    /// </summary>
    [Serializable]
    public class DecodedVehicle : IDecodedVehicle
    {
        #region Fields

        private DecodedVin vin;
        private string plateNumber;
        private string unitNumber;
        private string make;
        private string model;

        /// <summary>
        /// modelYear, axles, cylinders and grossWeight are int?, so an absent value is null and
        /// stays distinct from 0.
        /// </summary>
        private int? modelYear;
        private string bodyStyle;
        private string color;
        private string vehUse;
        private string fuelType;
        private int? axles;
        private int? cylinders;
        private int? grossWeight;

        #endregion

        #region Properties

        public DecodedVin VIN
        {
            get { return vin; }
            set { vin = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every field null, so the properties can be filled one at a time afterwards.
        /// </summary>
        public DecodedVehicle()
        {
        }

        /// <summary>
        /// Assigns each argument through its property; since the setters only store values, the
        /// order of these assignments has no effect.
        /// </summary>
        public DecodedVehicle(DecodedVin vin, string plateNumber, string unitNumber, string make, string model,
            int? modelYear, string bodyStyle, string color, string vehUse, string fuelType, int? axles,
            int? cylinders, int? grossWeight)
        {
            this.VIN = vin;
            this.PlateNumber = plateNumber;
            this.UnitNumber = unitNumber;
            this.Make = make;
            this.Model = model;
            this.ModelYear = modelYear;
            this.BodyStyle = bodyStyle;
            this.Color = color;
            this.VehUse = vehUse;
            this.FuelType = fuelType;
            this.Axles = axles;
            this.Cylinders = cylinders;
            this.GrossWeight = grossWeight;
        }

        #endregion

        #region IDecodedVehicle Members

        /// <summary>
        /// Explicit interface member: the interface sees VIN as a read-only IDecodedVin, while the
        /// public VIN above is the settable DecodedVin, and both return the same field.
        /// </summary>
        Vellalor.digiTICKET.Decoding.Vin.IDecodedVin IDecodedVehicle.VIN
        {
            get { return this.VIN; }
        }

        public string PlateNumber
        {
            get { return plateNumber; }
            set { plateNumber = value; }
        }

        public string UnitNumber
        {
            get { return unitNumber; }
            set { unitNumber = value; }
        }

        public string Make
        {
            get { return make; }
            set { make = value; }
        }

        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        public int? ModelYear
        {
            get { return modelYear; }
            set { modelYear = value; }
        }

        public string BodyStyle
        {
            get { return bodyStyle; }
            set { bodyStyle = value; }
        }

        public string Color
        {
            get { return color; }
            set { color = value; }
        }

        public string VehUse
        {
            get { return vehUse; }
            set { vehUse = value; }
        }

        public string FuelType
        {
            get { return fuelType; }
            set { fuelType = value; }
        }

        public int? Axles
        {
            get { return axles; }
            set { axles = value; }
        }

        public int? Cylinders
        {
            get { return cylinders; }
            set { cylinders = value; }
        }

        /// <summary>
        /// GrossWeight holds whole numbers only; DecodedRegisteredVehicle keeps a separate text
        /// GrossWgt alongside it.
        /// </summary>
        public int? GrossWeight
        {
            get { return grossWeight; }
            set { grossWeight = value; }
        }

        #endregion
    }
}
