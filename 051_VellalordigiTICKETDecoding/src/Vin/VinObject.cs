/*
 * Wraps a VIN string, checks it once in the constructor with VinDecoder.IsVinValid, and reads
 * fields by position. Country comes from index 0, manufacturer from the first three characters and
 * model from the five starting at index 3. Security code is at index 8, model year at 9, plant at
 * 10, and serial number is the six characters starting at 11. Every field getter except the
 * explicit Vin property throws InvalidOperationException when IsValid is false; lookup-based
 * fields return null when nothing matches.
 */
namespace Vellalor.digiTICKET.Decoding.Vin
{
	internal class VinObject : IDecodedVin
	{
		public VinObject(string vin)
		{
			_Vin = vin;
			IsValid = VinDecoder.IsVinValid(vin);
		}

		private string _Vin;

		public string Country
		{
			get
			{
				EnsureIsValid();

				string value;
				// Only the first character is passed, so this uses the single-character overload
				// and yields its region-level names, such as "North America".
				if (!VinCountryLookup.TryGetValue(_Vin[0], out value))
				{
					value = null;
				}

				return value;
			}
		}

		public bool IsValid { get; private set; }

		public string Manufacturer
		{
			get
			{
				EnsureIsValid();

				string value;
				if (!VinManufacturerLookup.TryGetValue(_Vin.Substring(0, 3), out value))
				{
					value = null;
				}

				return value;
			}
		}

		public string ManufacturingPlant
		{
			get
			{
				EnsureIsValid();

				string value;
				if (!VinManufacturingPlantLookup.TryGetValue(_Vin[10], out value))
				{
					value = null;
				}

				return value;
			}
		}

		public string Model
		{
			get
			{
				EnsureIsValid();

				string value;
				if (!VinPortraitLookup.TryGetValue(_Vin.Substring(3, 5), out value))
				{
					value = null;
				}

				return value;
			}
		}

		public int? ModelYear
		{
			get
			{
				EnsureIsValid();

				int? result = null;
				int value;
				if (VinModelYearLookup.TryGetValue(_Vin[9], out value))
				{
					result = value;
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

				return _Vin.Substring(11, 6);
			}
		}

		string IDecodedVin.Vin
		{
			get { return _Vin; }
		}

		private void EnsureIsValid()
		{
			if (!IsValid)
			{
				throw new System.InvalidOperationException("VIN is not valid");
			}
		}
	}
}
