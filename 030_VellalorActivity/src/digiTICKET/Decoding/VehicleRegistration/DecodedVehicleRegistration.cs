/*
 * Builds a vehicle registration from a parsed record in three steps: vehicle fields first through
 * the base class, then an owner assembled from name and address fields, then registration dates,
 * type, state and decal. The owner is created only when a name or an address could be decoded. The
 * registration state goes through StateConverter, so Canadian, US, US territory and Mexican codes
 * or names are accepted. A null record produces null rather than an exception.
 */
using System;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
    internal class DecodedVehicleRegistration : Vehicle.DecodedVehicle, IDecodedVehicleRegistration
    {
        public string Decal { get; set; }
        public DateTime? ExpDate { get; set; }
        public DateTime? FirstRegDate { get; set; }
        public IDecodedPerson Owner { get; set; }
        public string RecordNumber { get; set; }
        public DateTime? RegDate { get; set; }
        public State? RegState { get; set; }
        public string RegType { get; set; }

        /// <summary>
        /// Returns null for a null record, so a caller that wraps the result, as the AAMVA decoders
        /// do, can receive a null element.
        /// </summary>
        public static IDecodedVehicleRegistration Create(ParsedRecord parsedRecord)
        {
            DecodedVehicleRegistration decodedVehicleRegistration = null;

            if (parsedRecord != null)
            {
                decodedVehicleRegistration = new DecodedVehicleRegistration();

                Vehicle.DecodedVehicle.Create(decodedVehicleRegistration, parsedRecord);

                //Owner
                IDecodedName decodedName;
                // The single full-name field is preferred; only when it does not parse are the
                // separate first and last name fields consulted.
                if (DecodedName.TryParse(parsedRecord[RegistrationField.NameFull].ValueAsString(), out decodedName))
                {
                }
                else
                {
                    string firstName = parsedRecord[RegistrationField.FirstName].ValueAsString();
                    string lastName = parsedRecord[RegistrationField.LastName].ValueAsString();

                    // A name is built when either part is non-empty, e.g. a record with only a
                    // last name still yields a Name whose first name is whatever ValueAsString
                    // returned.
                    if (!String.IsNullOrEmpty(firstName) || !String.IsNullOrEmpty(lastName))
                    {
                        decodedName = new Name.Name { FirstName = firstName, LastName = lastName };
                    }
                }
                
                string address = parsedRecord[RegistrationField.Address].ValueAsString();
                string addressLine1 = parsedRecord[RegistrationField.AddressLine1].ValueAsString();
                string addressLine2 = parsedRecord[RegistrationField.AddressLine2].ValueAsString();
                string addressCity = parsedRecord[RegistrationField.AddressCity].ValueAsString();
                string addressState = parsedRecord[RegistrationField.AddressState].ValueAsString();
                string addressZipCode = parsedRecord[RegistrationField.AddressZipCode].ValueAsString();
                string addressCounty = parsedRecord[RegistrationField.AddressCounty].ValueAsString();
                string addressCountry = parsedRecord[RegistrationField.AddressCountry].ValueAsString();
                IDecodedAddress decodedAddress;
                // All address parts, the single-field address included, go to AddressDecoder
                // together. On failure the address is set to null, so the owner check below treats
                // it as absent.
                if (!AddressDecoder.TryDecode(address, addressLine1, addressLine2, addressCity, addressState, addressZipCode, addressCounty, addressCountry, out decodedAddress))
                {
                    decodedAddress = null;
                }

                // No owner object is created when both name and address are missing.
                if (decodedName != null || decodedAddress != null)
                {
                    decodedVehicleRegistration.Owner = new DecodedPerson { Name = decodedName, Address = decodedAddress };
                }

                decodedVehicleRegistration.RecordNumber = parsedRecord[RegistrationField.RecordNumber].ValueAsString();
                decodedVehicleRegistration.RegDate = parsedRecord[RegistrationField.RegDate].ValueAsDate();
                decodedVehicleRegistration.ExpDate = parsedRecord[RegistrationField.ExpDate].ValueAsDate();
                decodedVehicleRegistration.FirstRegDate = parsedRecord[RegistrationField.FirstRegDate].ValueAsDate();
                decodedVehicleRegistration.RegType = parsedRecord[RegistrationField.RegType].ValueAsString();
                // State text that is unrecognized or empty becomes null instead of the State.AK
                // fallback.
                decodedVehicleRegistration.RegState = StateConverter.ConvertOrNull(parsedRecord[RegistrationField.RegState].ValueAsString());
                decodedVehicleRegistration.Decal = parsedRecord[RegistrationField.RegDecal].ValueAsString();

            }

            return decodedVehicleRegistration;
        }
    }
}
