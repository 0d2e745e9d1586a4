/*
 * Builds a vehicle object from a parsed record by reading each registration field as text, a
 * number or a decoded VIN. The public Create allocates the object and hands it to the protected
 * overload, which does the filling, so a subclass can fill its own instance with the same vehicle
 * fields and then add its own.
 */
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;

namespace Vellalor.digiTICKET.Decoding.Vehicle
{
    internal class DecodedVehicle : IDecodedVehicle
    {
        #region Properties

        public int? Axles { get; set; }
        public string BodyStyle { get; set; }
        public string Color { get; set; }
        public int? Cylinders { get; set; }
        public string FuelType { get; set; }
        public int? GrossWeight { get; set; }
        public string Make { get; set; }
        public string Model { get; set; }
        public int? ModelYear { get; set; }
        public string PlateNumber { get; set; }
        public string UnitNumber { get; set; }
        public string VehUse { get; set; }
        public IDecodedVin VIN { get; set; }

        #endregion

        #region Methods

        public static IDecodedVehicle Create(ParsedRecord parsedRecord)
        {
            var decodedVehicle = new DecodedVehicle();

            Create(decodedVehicle, parsedRecord);

            return decodedVehicle;
        }

        /// <summary>
        /// Overwrites every vehicle property except VIN on the given instance;
        /// DecodedVehicleRegistration calls it before it sets its registration fields.
        /// </summary>
        protected static void Create(DecodedVehicle vehicle, ParsedRecord parsedRecord)
        {
            vehicle.PlateNumber = parsedRecord[RegistrationField.PlateNumber].ValueAsString();
            vehicle.UnitNumber = parsedRecord[RegistrationField.UnitNumber].ValueAsString();
            vehicle.Make = parsedRecord[RegistrationField.Make].ValueAsString();
            vehicle.Model = parsedRecord[RegistrationField.Model].ValueAsString();
            // ModelYear, Axles, Cylinders and GrossWeight go through ValueAsInt into nullable
            // ints; the other fields are kept as text.
            vehicle.ModelYear = parsedRecord[RegistrationField.ModelYear].ValueAsInt();
            vehicle.BodyStyle = parsedRecord[RegistrationField.BodyStyle].ValueAsString();
            vehicle.Color = parsedRecord[RegistrationField.Color].ValueAsString();
            vehicle.VehUse = parsedRecord[RegistrationField.VehUse].ValueAsString();
            vehicle.FuelType = parsedRecord[RegistrationField.FuelType].ValueAsString();
            vehicle.Axles = parsedRecord[RegistrationField.Axles].ValueAsInt();
            vehicle.Cylinders = parsedRecord[RegistrationField.Cylinders].ValueAsInt();
            vehicle.GrossWeight = parsedRecord[RegistrationField.GrossWeight].ValueAsInt();

            // VIN is set only when the raw text parses as a VIN; otherwise the property keeps its
            // earlier value, which is null for a new object.
            if (DecodedVin.TryParse(parsedRecord[RegistrationField.VIN].ValueAsString(), out var decodedVin))
            {
                vehicle.VIN = decodedVin;
            }
        }

        #endregion

    }
}
