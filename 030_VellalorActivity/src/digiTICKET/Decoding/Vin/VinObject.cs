/*
 * Wraps one VIN string and exposes its parts by fixed character positions. Validity is computed
 * once in the constructor through VinDecoder.IsVinValid. Every decoded getter except the raw Vin
 * first calls EnsureIsValid, which throws InvalidOperationException for an invalid VIN. The
 * lookup-backed getters return null when their characters are not found in the lookup.
 */
using System;

namespace Vellalor.Activity.digiTICKET.Decoding.Vin
{
    internal class VinObject : IDecodedVin
    {
        private string _Vin;

        public VinObject(string vin)
        {
            _Vin = vin;
            // Computed once here; later getters use only this stored flag.
            IsValid = VinDecoder.IsVinValid(vin);
        }

        public string Country
        {
            get
            {
                EnsureIsValid();
                string result;
                if (!VinCountryLookup.TryGetValue(_Vin[0], out result)) { result = null; }
                return result;
            }
        }

        public bool IsValid { get; private set; }

        public string Manufacturer
        {
            get
            {
                EnsureIsValid();
                string result;
                // The first three characters, at indexes 0 to 2, form the manufacturer key.
                if (!VinManufacturerLookup.TryGetValue(_Vin.Substring(0, 3), out result)) { result = null; }
                return result;
            }
        }

        public string ManufacturingPlant
        {
            get
            {
                EnsureIsValid();
                string result;
                if (!VinManufacturingPlantLookup.TryGetValue(_Vin[10], out result)) { result = null; }
                return result;
            }
        }

        public string Model
        {
            get
            {
                EnsureIsValid();
                string result;
                // Substring(3, 5) takes the five characters at indexes 3 to 7.
                if (!VinPortraitLookup.TryGetValue(_Vin.Substring(3, 5), out result)) { result = null; }
                return result;
            }
        }

        public int? ModelYear
        {
            get
            {
                EnsureIsValid();
                int? result = null;

                int year;
                if (VinModelYearLookup.TryGetValue(_Vin[9], out year))
                {
                    result = year;
                }
                return result;
            }
        }

        public char SecurityCode
        {
            get
            {
                EnsureIsValid();
                return _Vin[8];
            }
        }

        public string SerialNumber
        {
            get
            {
                EnsureIsValid();
                // The getters read up to index 16: Substring(11, 6) takes indexes 11 to 16. A VIN
                // accepted as valid must therefore have at least 17 characters, or these calls
                // throw.
                return _Vin.Substring(11, 6);
            }
        }

        string IDecodedVin.Vin
        {
            // Returns the raw string without the validity check, so it works on invalid VINs too.
            get { return _Vin; }
        }

        private void EnsureIsValid()
        {
            if (!IsValid) { throw new InvalidOperationException("VIN is not valid"); }
        }
    }
}
