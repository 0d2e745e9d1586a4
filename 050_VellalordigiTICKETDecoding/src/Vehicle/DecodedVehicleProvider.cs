/*
 * Turns a parsed vehicle-registration record into an IDecodedVehicle. The two explicit interface
 * methods cast their object argument to the record dictionary type and forward to the public
 * TryGetItem, which builds a DecodedVehicle for any non-null record. The DecodedVehicle
 * constructor copies each field it can read through the typed TryGetParsedValue extensions and
 * leaves the rest unset.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.VehicleRegistration;
using Vellalor.digiTICKET.Decoding.Vin;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Vehicle
{
	public class DecodedVehicleProvider : IAssociatedItemProvider<IReadOnlyDictionary<VehicleRegistrationField, IParsedValue>, IDecodedVehicle>, IAssociatedItemProvider<IDecodedVehicle>, IAssociatedItemProvider
	{
		bool IAssociatedItemProvider.TryGetItem(object value, out object result)
		{
			IDecodedVehicle item;
			// An argument of any other type makes this cast throw InvalidCastException, while a
			// null argument casts fine and yields false.
			result = (TryGetItem((IReadOnlyDictionary<VehicleRegistrationField, IParsedValue>)value, out item)) ? item : null;
			return null != result;
		}

		bool IAssociatedItemProvider<IDecodedVehicle>.TryGetItem(object value, out IDecodedVehicle result)
		{
			return TryGetItem((IReadOnlyDictionary<VehicleRegistrationField, IParsedValue>)value, out result);
		}

		public bool TryGetItem(IReadOnlyDictionary<VehicleRegistrationField, IParsedValue> value, out IDecodedVehicle result)
		{
			// Success depends only on the record being non-null, so an empty record still yields a
			// vehicle whose properties are all null.
			result = value != null ? new DecodedVehicle(value) : null;
			return null != result;
		}

		internal class DecodedVehicle : IDecodedVehicle
		{
			/// <summary>
			/// A null record would make the first TryGetParsedValue call throw
			/// ArgumentNullException, which is why TryGetItem filters null before constructing.
			/// </summary>
			public DecodedVehicle(IReadOnlyDictionary<VehicleRegistrationField, IParsedValue> parsedRecord)
			{
				// A field whose key is missing or fails to convert keeps its default null, so one
				// bad field never stops the others from being read.
				string tempString;
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.PlateNumber, out tempString))
				{
					PlateNumber = tempString;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.UnitNumber, out tempString))
				{
					UnitNumber = tempString;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.Make, out tempString))
				{
					Make = tempString;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.Model, out tempString))
				{
					Model = tempString;
				}
				// ModelYear, Axles, Cylinders and GrossWeight use the int overload, so text that
				// doesn't convert to int leaves that property null instead of failing the record.
				int tempInt;
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.ModelYear, out tempInt))
				{
					ModelYear = tempInt;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.BodyStyle, out tempString))
				{
					BodyStyle = tempString;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.Color, out tempString))
				{
					Color = tempString;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.VehUse, out tempString))
				{
					VehUse = tempString;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.FuelType, out tempString))
				{
					FuelType = tempString;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.Axles, out tempInt))
				{
					Axles = tempInt;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.Cylinders, out tempInt))
				{
					Cylinders = tempInt;
				}
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.GrossWeight, out tempInt))
				{
					GrossWeight = tempInt;
				}
				// VIN is set only when its text is present and DecodedVin.TryParse accepts it.
				if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.VIN, out tempString) && DecodedVin.TryParse(tempString, out IDecodedVin vin))
				{
					VIN = vin;
				}
			}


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
		}
	}
}
