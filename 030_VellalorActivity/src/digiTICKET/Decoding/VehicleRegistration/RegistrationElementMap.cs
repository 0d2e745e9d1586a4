/*
 * Describes one element of an encoded registration record: its encoded element name, the
 * RegistrationField it fills, and the kind of element to read. The three constructors chain into
 * the last one. The name-and-field form derives the element type from the field, and the
 * type-and-field form leaves the encoded name null. The base RegExElementMap receives the field's
 * enum name, or null for RegistrationField.Ignore.
 */
using System;
using Vellalor.Activity.digiTICKET.Decoding.Decoders;
using Vellalor.Activity.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.Activity.digiTICKET.Decoding.VehicleRegistration
{
    internal class RegistrationElementMap : RegExElementMap
    {
        /// <summary>
        /// The element type comes from GetEncodedElementType, so this form throws
        /// ArgumentOutOfRangeException for a field that has no case there.
        /// </summary>
        public RegistrationElementMap(string encodedName, RegistrationField registrationField) : this(encodedName, GetEncodedElementType(registrationField), registrationField)
        {
        }

        public RegistrationElementMap(ElementType infoType, RegistrationField registrationField) : this(null, infoType, registrationField)
        {

        }

        /// <summary>
        /// Ignore turns into a null second argument, e.g. the AAMVA decoders' RAL and RAE entries
        /// pass null here while VAD passes "VIN".
        /// </summary>
        public RegistrationElementMap(string encodedName, ElementType elementType, RegistrationField registrationField) : base(encodedName, registrationField != RegistrationField.Ignore ? registrationField.ToString() : null, elementType)
        {
        }

        /// <summary>
        /// Only Address yields ElementType.Address, and only RegDate, ExpDate and FirstRegDate
        /// yield ElementType.Date; every other listed field is Text. The separate year, month and
        /// day fields are Text, while their combined date counterparts are Date.
        /// </summary>
        private static ElementType GetEncodedElementType(RegistrationField registrationField)
        {
            switch (registrationField)
            {
                case RegistrationField.Ignore:
                    return ElementType.Text;
                // NameFull is read as a text element, like the other name fields.
                case RegistrationField.NameFull:
                    return ElementType.Text;
                case RegistrationField.LastName:
                case RegistrationField.FirstName:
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
                // A RegistrationField value added without a case here makes the name-and-field
                // constructor throw, so each new field needs an entry.
                default:
                    throw new ArgumentOutOfRangeException(nameof(registrationField));
            }
        }
    }
}
