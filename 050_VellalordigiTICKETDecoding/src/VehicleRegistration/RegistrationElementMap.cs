/*
 * Builds a RegExElementMap that ties one encoded registration element to a decoded field name and
 * an ElementType. The two shorter constructors both forward to the three-argument one. The
 * two-argument form with an encoded name derives the type from the field through
 * GetEncodedElementType. RegistrationField.Ignore passes a null decoded name to the base, while
 * every other field passes its enum name as a string.
 */
using System;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
	using Decoders;

	/// <summary>
	/// Contains information about how to decode Vehcile Registration data.
	/// </summary>
	internal class RegistrationElementMap : RegExElementMap
	{
		/// <summary>
		/// Constructor with the <seealso cref="ElementType"/> derived from the registration field.
		/// </summary>
		public RegistrationElementMap(string encodedName, RegistrationField registrationField) : 
			this(encodedName, GetEncodedElementType(registrationField), registrationField)
		{
		}

		/// <summary>
		/// Constructor with no encoded name and with/without a decodedFieldName for setting Enabled Field.
		/// </summary>
		public RegistrationElementMap(ElementType infoType, RegistrationField registrationField) : 
			this((string)null, infoType, registrationField)
		{
		}

		/// <summary>
		/// Constructor with/without encoded name, an <seealso cref="ElementType"/>, and with/without a decodedFieldName for setting Enabled Field.
		/// </summary>
		public RegistrationElementMap(string encodedName, ElementType elementType, RegistrationField registrationField) :
			base(encodedName, (registrationField == RegistrationField.Ignore) ? null : registrationField.ToString(), elementType)
		{
		}

		/// <summary>
		/// Gets the element encoded type.
		/// </summary>
		private static ElementType GetEncodedElementType(RegistrationField registrationField)
		{
			// The type is chosen only from the field. The whole-date fields RegDate, ExpDate and
			// FirstRegDate map to Date, and the combined Address field maps to Address. Every
			// other listed field maps to Text, including the separate year, month and day parts.
			// For example, ExpDate gives Date but ExpMonth gives Text.
			switch(registrationField)
			{
				// Ignore still gets a type because the constructor chain always passes one to the
				// base, even though its decoded name becomes null.
				case RegistrationField.Ignore:
					return ElementType.Text;
				case RegistrationField.NameFull:
					return ElementType.Text;
				case RegistrationField.FirstName:
				case RegistrationField.LastName:
				case RegistrationField.BusnessName:
					return ElementType.Text;
				// Only the combined Address field gets the Address type. Its individual lines,
				// city, state, zip, country and county map to Text below.
				case RegistrationField.Address:
					return ElementType.Address;
				case RegistrationField.AddressLine1:
				case RegistrationField.AddressLine2:
				case RegistrationField.AddressCity:
				case RegistrationField.AddressState:
				case RegistrationField.AddressZipCode:
				case RegistrationField.AddressCountry:
				case RegistrationField.AddressCounty:
				case RegistrationField.RecordNumber:
					return ElementType.Text;
				case RegistrationField.RegDate:
					return ElementType.Date;
				case RegistrationField.RegYear:
				case RegistrationField.RegMonth:
				case RegistrationField.RegDay:
					return ElementType.Text;
				case RegistrationField.ExpDate:
					return ElementType.Date;
				case RegistrationField.ExpYear:
				case RegistrationField.ExpMonth:
				case RegistrationField.ExpDay:
					return ElementType.Text;
				case RegistrationField.FirstRegDate:
					return ElementType.Date;
				case RegistrationField.FirstRegYear:
				case RegistrationField.FirstRegMonth:
				case RegistrationField.FirstRegDay:
				case RegistrationField.RegType:
				case RegistrationField.RegState:
				case RegistrationField.RegDecal:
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
				case RegistrationField.Axles:
				case RegistrationField.Cylinders:
				case RegistrationField.GrossWeight:
					return ElementType.Text;
				// Any RegistrationField value not listed above throws here. Because the
				// constructor calls this before the base constructor runs, the throw makes
				// construction fail.
				default:
					throw new ArgumentOutOfRangeException("registrationField");
			}
		}
	}
}
