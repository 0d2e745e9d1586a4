/*
 * Builds element maps for VehicleRegistrationField values. A RegExElementMap is built from an
 * encoded name, and a FixedLengthElementMap from a start index and a length. Both TryGetItem
 * overloads first check their own inputs and then ask TryGetElementType for the field's element
 * type. A map is created only when both checks pass. TryGetElementType decides each field's kind:
 * the three whole-date fields map to Date, Address maps to Address, and the other listed fields
 * map to Text.
 */
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
    /// <summary>
    /// <see cref="IAssociatedItemProvider{T,TResult}" /> implementation for <see cref="RegExElementMap" />.
    /// </summary>
    internal class VehicleRegistrationElementMapProvider : IAssociatedItemProvider<string, VehicleRegistrationField, RegExElementMap>, IAssociatedItemProvider<VehicleRegistrationField, int, int, FixedLengthElementMap>
    {
        /// <summary>
        /// Fails on a null or empty encoded name, or on a field that TryGetElementType does not
        /// list. The Ignore field passes the check but gets a null element name, so its map has an
        /// encoded name and no field name.
        /// </summary>
        public bool TryGetItem(string encodedName, VehicleRegistrationField vehicleRegistrationField,
            out RegExElementMap result)
        {
            var elementType = Decoders.ElementType.Text;
            result = !string.IsNullOrEmpty(encodedName) && TryGetElementType(vehicleRegistrationField, out elementType)
                ? new RegExElementMap(encodedName, vehicleRegistrationField != VehicleRegistrationField.Ignore  ? vehicleRegistrationField.ToString() : null,
                    elementType)
                : null;
            return result != null;
        }

        /// <summary>
        /// Needs startIndex &gt;= 0 and count &gt; 0. For example, (RegDate, 10, 8) succeeds with a
        /// Date map, while (RegDate, 10, 0) and (RegDate, -1, 8) return false. Unlike the regex
        /// overload, the name here is field.ToString() even for Ignore.
        /// </summary>
        public bool TryGetItem(VehicleRegistrationField field, int startIndex, int count,
            out FixedLengthElementMap result)
        {
            var elementType = Decoders.ElementType.Text;
            result = startIndex >= 0 && count > 0 && TryGetElementType(field, out elementType)
                ? new FixedLengthElementMap(field.ToString(), startIndex, count, elementType)
                : null;
            return result != null;
        }

        /// <summary>
        /// Returns false only for field values not listed in any case. Even then it sets result to
        /// Text, so the out value is always assigned.
        /// </summary>
        private static bool TryGetElementType(VehicleRegistrationField value, out Decoders.ElementType result)
        {
            var retVal = true;

            switch(value)
            {
                case VehicleRegistrationField.Ignore:
                    result = Decoders.ElementType.Text;
                    break;
                case VehicleRegistrationField.NameFull:
                case VehicleRegistrationField.FirstName:
                case VehicleRegistrationField.LastName:
                case VehicleRegistrationField.BusnessName:
                    result = Decoders.ElementType.Text;
                    break;
                // Only the combined Address field gets the Address element type; its split parts
                // below are plain Text.
                case VehicleRegistrationField.Address:
                    result = Decoders.ElementType.Address;
                    break;
                case VehicleRegistrationField.AddressLine1:
                case VehicleRegistrationField.AddressLine2:
                case VehicleRegistrationField.AddressCity:
                case VehicleRegistrationField.AddressState:
                case VehicleRegistrationField.AddressZipCode:
                case VehicleRegistrationField.AddressCountry:
                case VehicleRegistrationField.AddressCounty:
                case VehicleRegistrationField.RecordNumber:
                    result = Decoders.ElementType.Text;
                    break;
                // Only RegDate, ExpDate and FirstRegDate are typed as Date. Their year, month and
                // day component fields stay Text.
                case VehicleRegistrationField.RegDate:
                    result = Decoders.ElementType.Date;
                    break;
                case VehicleRegistrationField.RegYear:
                case VehicleRegistrationField.RegMonth:
                case VehicleRegistrationField.RegDay:
                    result = Decoders.ElementType.Text;
                    break;
                case VehicleRegistrationField.ExpDate:
                    result = Decoders.ElementType.Date;
                    break;
                case VehicleRegistrationField.ExpYear:
                case VehicleRegistrationField.ExpMonth:
                case VehicleRegistrationField.ExpDay:
                    result = Decoders.ElementType.Text;
                    break;
                case VehicleRegistrationField.FirstRegDate:
                    result = Decoders.ElementType.Date;
                    break;
                case VehicleRegistrationField.FirstRegYear:
                case VehicleRegistrationField.FirstRegMonth:
                case VehicleRegistrationField.FirstRegDay:
                case VehicleRegistrationField.RegType:
                case VehicleRegistrationField.RegState:
                case VehicleRegistrationField.RegDecal:
                case VehicleRegistrationField.VIN:
                case VehicleRegistrationField.PlateNumber:
                case VehicleRegistrationField.UnitNumber:
                case VehicleRegistrationField.Make:
                case VehicleRegistrationField.Model:
                case VehicleRegistrationField.ModelYear:
                case VehicleRegistrationField.BodyStyle:
                case VehicleRegistrationField.Color:
                case VehicleRegistrationField.VehUse:
                case VehicleRegistrationField.FuelType:
                case VehicleRegistrationField.Axles:
                case VehicleRegistrationField.Cylinders:
                case VehicleRegistrationField.GrossWeight:
                    result = Decoders.ElementType.Text;
                    break;
                // Any value not named above makes TryGetElementType return false, so both
                // TryGetItem overloads fail and give a null map.
                default:
                    result = Decoders.ElementType.Text;
                    retVal = false;
                    break;
            }

            return retVal;
        }
    }
}
