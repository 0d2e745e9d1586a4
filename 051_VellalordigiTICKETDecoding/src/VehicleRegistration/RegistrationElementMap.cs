using System;
using Vellalor.digiTICKET.Decoding.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
	/// <summary>
	/// A specific implementation of the <see cref="IElementMap"/> interface for use
	/// with <see cref="ParsingDecoder"/> and Registration values.
	/// </summary>
	internal class RegistrationElementMap : RegExElementMap
	{
		public RegistrationElementMap(string encodedName, RegistrationField registrationField)
			: this(encodedName, GetEncodedElementType(registrationField), registrationField)
		{ }

		public RegistrationElementMap(ElementType infoType, RegistrationField registrationField)
			: this(null, infoType, registrationField)
		{ }

		public RegistrationElementMap(string encodedName, ElementType elementType, RegistrationField registrationField)
			: base(encodedName, registrationField != RegistrationField.Ignore ? registrationField.ToString() : null, elementType)
		{ }

		private static ElementType GetEncodedElementType(RegistrationField registrationField)
		{
			switch (registrationField)
			{
				case RegistrationField.Ignore:
					return ElementType.Text;
				case RegistrationField.FirstRegDate:
					return ElementType.Date;
				case RegistrationField.FirstRegYear:
				case RegistrationField.FirstRegMonth:
				case RegistrationField.FirstRegDay:
					return ElementType.Text;
				case RegistrationField.RegState:
				case RegistrationField.RegType:
				case RegistrationField.RegDecal:
					return ElementType.Text;
				case RegistrationField.RegDate:
					return ElementType.Date;
				case RegistrationField.ExpDate:
					return ElementType.Date;
				case RegistrationField.RegYear:
				case RegistrationField.RegMonth:
				case RegistrationField.RegDay:
					return ElementType.Text;
				case RegistrationField.ExpYear:
				case RegistrationField.ExpMonth:
				case RegistrationField.ExpDay:
					return ElementType.Text;
				case RegistrationField.VIN:
				case RegistrationField.PlateNumber:
				case RegistrationField.UnitNumber:
				case RegistrationField.Make:
				case RegistrationField.Model:
				case RegistrationField.ModelYear:
				case RegistrationField.BodyStyle:
				case RegistrationField.Color:
				case RegistrationField.VehUse:
				case RegistrationField.FuelType:
				case RegistrationField.RecordNumber:
				case RegistrationField.Axles:
				case RegistrationField.Cylinders:
				case RegistrationField.GrossWeight:
					return ElementType.Text;
				case RegistrationField.NameFull:
					return ElementType.Text;
				case RegistrationField.FirstName:
				case RegistrationField.LastName:
				case RegistrationField.BusnessName:
					return ElementType.Text;
				case RegistrationField.Address:
					return ElementType.Address;
				case RegistrationField.AddressLine1:
				case RegistrationField.AddressLine2:
				case RegistrationField.AddressCity:
				case RegistrationField.AddressState:
				case RegistrationField.AddressZipCode:
				case RegistrationField.AddressCountry:
				case RegistrationField.AddressCounty:
					return ElementType.Text;
				default:
					throw new ArgumentOutOfRangeException("registrationField");
			}
		}
	}
}
