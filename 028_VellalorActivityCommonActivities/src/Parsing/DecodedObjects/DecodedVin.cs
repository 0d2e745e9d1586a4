/*
 * Serializable holder of a decoded vehicle identification number whose copy constructor takes
 * values from another IDecodedVin implementation into private-setter properties. Code outside the
 * class can therefore read the copy but not change it.
 */
using System;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Decoding.Vin;

namespace Vellalor.Activity.Common.Activities.Parsing.DecodedObjects
{
    [Serializable]
    public class DecodedVin : IDecodedVin, IDecodedObject
    {
        public bool IsValid { get; private set; }
        public string Vin { get; private set; }
        public string Country { get; private set; }
        public string Manufacturer { get; private set; }
        public string Model { get; private set; }
        public char SecurityCode { get; private set; }
        public int? ModelYear { get; private set; }
        public string ManufacturingPlant { get; private set; }
        public string SerialNumber { get; private set; }

        /// <summary>
        /// Leaves every property at its default: IsValid false, the strings and ModelYear null, and
        /// SecurityCode '\0'.
        /// </summary>
        public DecodedVin() { }

        /// <summary>
        /// A null decodedVin throws NullReferenceException at the first property read.
        /// </summary>
        public DecodedVin(IDecodedVin decodedVin)
        {
            IsValid = decodedVin.IsValid;
            Vin = decodedVin.Vin;
            Country = decodedVin.Country;
            Manufacturer = decodedVin.Manufacturer;
            Model = decodedVin.Model;
            ModelYear = decodedVin.ModelYear;
            ManufacturingPlant = decodedVin.ManufacturingPlant;
            SerialNumber = decodedVin.SerialNumber;
        }
    }
}
