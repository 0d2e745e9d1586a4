/*
 * Turns a dictionary of parsed vehicle registration fields into an IDecodedVehicleRegistration
 * built on the vehicle type. As in the sibling providers, both explicit interface overloads cast
 * and forward to the public TryGetItem, which builds the nested DecodedVehicleRegistration for any
 * non-null dictionary. That type extends DecodedVehicleProvider.DecodedVehicle and hands the same
 * dictionary to the base constructor before reading registration fields. Its constructor builds an
 * owner from either a full name or separate first and last names, plus an address decoded from
 * eight address fields. It then copies the record number, the dates, the type, the state and the
 * decal.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Decoding.Vehicle;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.VehicleRegistration
{
    /// <summary>
    /// <see cref="IAssociatedItemProvider{T,TResult}" /> implementation for <see cref="IDecodedVehicleRegistration" />.
    /// </summary>
    public class DecodedVehicleRegistrationProvider : IAssociatedItemProvider<IReadOnlyDictionary<VehicleRegistrationField, IParsedValue>, IDecodedVehicleRegistration>, IAssociatedItemProvider<IDecodedVehicleRegistration>
    {
        #region Fields

        #endregion

        #region Methods

        #region IAssociatedItemProvider

        /// <summary>
        /// A value of another type makes the cast throw InvalidCastException. A null value returns
        /// false with a null result.
        /// </summary>
        bool IAssociatedItemProvider.TryGetItem(object value, out object result)
        {
            IDecodedVehicleRegistration decodedObject;
            result = TryGetItem((IReadOnlyDictionary<VehicleRegistrationField, IParsedValue>)value, out decodedObject) ? decodedObject : null;
            return result != null;
        }

        /// <summary>
        /// Typed overload: it casts the same way and passes the result through unchanged.
        /// </summary>
        bool IAssociatedItemProvider<IDecodedVehicleRegistration>.TryGetItem(object value, out IDecodedVehicleRegistration result)
        {
            return TryGetItem((IReadOnlyDictionary<VehicleRegistrationField, IParsedValue>)value, out result);
        }

        /// <summary>
        /// Attempts to convert <paramref name="value" />, possibly an <see cref="IReadOnlyDictionary{T,TResult}" />
        /// of <see cref="VehicleRegistrationField" /> where <see cref="VehicleRegistrationField.NameFull" />,
        /// <see cref="VehicleRegistrationField.FirstName" /> and <see cref="VehicleRegistrationField.LastName" />
        /// are optional, to <see cref="IDecodedVehicleRegistration" />.
        /// </summary>
        /// <param name="value"><see cref="IReadOnlyDictionary{T,TResult}" /> of <see cref="VehicleRegistrationField" />
        /// where <see cref="VehicleRegistrationField.NameFull" /> and <see cref="VehicleRegistrationField.FirstName" />
        /// or <see cref="VehicleRegistrationField.LastName" />.
        /// </param>
        /// <param name="result"><see cref="IDecodedVehicleRegistration" />, could be a <see cref="DecodedVehicleRegistration" />.</param>
        /// <returns><see langword="true" /> if <paramref name="value" /> was able to be converted to <paramref name="result" />,
        /// otherwise <see langword="false" />.
        /// </returns>
        public bool TryGetItem(IReadOnlyDictionary<VehicleRegistrationField, IParsedValue> value, out IDecodedVehicleRegistration result)
        {
            // Only null fails. An empty dictionary still gives a registration, and the base
            // constructor receives the same empty record.
            var decodedVehicleRegistration = value != null ? new DecodedVehicleRegistration(value) : null;
            result = decodedVehicleRegistration;
            return result != null;
        }

        #endregion
        #endregion

        #region Nested Types
        /// <summary>
        /// Derives from the vehicle type, so a registration carries whatever the base type holds
        /// alongside the registration fields below.
        /// </summary>
        internal class DecodedVehicleRegistration : DecodedVehicleProvider.DecodedVehicle, IDecodedVehicleRegistration
        {

            #region Fields

            private string _decal;
            private DateTime? _expDate;
            private DateTime? _firstRegDate;
            private IDecodedPerson _owner;
            private string _recordNumber;
            private DateTime? _regDate;
            private State? _regState;
            private string _regType;
            #endregion

            /// <summary>
            /// The base(parsedRecord) call runs first, so base-class state is set before any
            /// registration field is read. There is no null check here; TryGetItem keeps null away.
            /// </summary>
            public DecodedVehicleRegistration(IReadOnlyDictionary<VehicleRegistrationField, IParsedValue> parsedRecord)
                : base(parsedRecord)
            {
                #region Parsing IDecodedName

                string nameFull;
                IDecodedName owner = null;

                // The full-name path wins. When NameFull is present and DecodedName.TryParse
                // accepts it, the empty block keeps that parsed name and the separate name fields
                // are never read. Otherwise the else branch builds the name from FirstName and
                // LastName.
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.NameFull, out nameFull) &&
                    DecodedName.TryParse(nameFull, out owner)) { }
                else
                {
                    string firstName, lastName;

                    if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.FirstName, out firstName))
                        // ReSharper disable once RedundantAssignment
                        firstName = null;

                    if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.LastName, out lastName))
                        // ReSharper disable once RedundantAssignment
                        lastName = null;

                    // A name is built when at least one part is non-empty. For example, a null
                    // firstName with lastName "X" still produces a name. Two null or empty parts
                    // leave owner as it was. The three trailing arguments are passed as null.
                    if (!string.IsNullOrEmpty(firstName) || !string.IsNullOrEmpty(lastName))
                        owner = new DecodedNameProvider().GetItem(firstName, lastName, null, null, null);
                }

                #endregion
                #region Parsing Address
                // Each address part defaults to null when its field is missing.
                // AddressDecoder.TryDecode therefore always receives all eight values, with null
                // standing for each absent field.
                IDecodedAddress address;

                string vehicleRegistrationAddress;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.Address, out vehicleRegistrationAddress))
                    // ReSharper disable once RedundantAssignment
                    vehicleRegistrationAddress = null;

                string addressLine1;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.AddressLine1, out addressLine1))
                    // ReSharper disable once RedundantAssignment
                    addressLine1 = null;

                string addressLine2;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.AddressLine2, out addressLine2))
                    // ReSharper disable once RedundantAssignment
                    addressLine2 = null;

                string addressCity;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.AddressCity, out addressCity))
                    // ReSharper disable once RedundantAssignment
                    addressCity = null;

                string addressState;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.AddressState, out addressState))
                    // ReSharper disable once RedundantAssignment
                    addressState = null;

                string addressZipCode;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.AddressZipCode, out addressZipCode))
                    // ReSharper disable once RedundantAssignment
                    addressZipCode = null;

                string addressCounty;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.AddressCounty, out addressCounty))
                    // ReSharper disable once RedundantAssignment
                    addressCounty = null;

                string addressCountry;
                if (!parsedRecord.TryGetParsedValue(VehicleRegistrationField.AddressCountry, out addressCountry))
                    // ReSharper disable once RedundantAssignment
                    addressCountry = null;

                // A failed decode sets address to null, whatever the out parameter held.
                if (!AddressDecoder.TryDecode(vehicleRegistrationAddress,
                                              addressLine1, addressLine2, addressCity,
                                              addressState, addressZipCode,
                                              addressCounty, addressCountry, out address))
                    // ReSharper disable once RedundantAssignment
                    address = null;
                #endregion

                // An owner is created when either a name or an address was found. Owner can
                // therefore have a null Name (address only) or a null Address (name only). With
                // neither, Owner stays null.
                if (owner != null || address != null)
                    Owner = new DecodedPerson { Name = owner, Address = address };

                string recordNumber;
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.RecordNumber, out recordNumber))
                    RecordNumber = recordNumber;

                DateTime regDate;
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.RegDate, out regDate))
                    RegDate = regDate;

                // Read with the overload that takes no pattern, unlike the state decal expiry,
                // which passes "yyyyMM".
                DateTime regExp;
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.ExpDate, out regExp))
                    ExpDate = regExp;

                DateTime firstRegDate;
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.FirstRegDate, out firstRegDate))
                    FirstRegDate = firstRegDate;

                string regType;
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.RegType, out regType))
                    RegType = regType;

                string regState;
                // The raw state text goes through StateConverter.ConvertOrNull, and its result is
                // stored as is in the nullable RegState.
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.RegState, out regState))
                    RegState = StateConverter.ConvertOrNull(regState);

                string decal;
                if (parsedRecord.TryGetParsedValue(VehicleRegistrationField.RegDecal, out decal))
                    Decal = decal;
            }

            public string Decal
            {
                get { return _decal; }
                set { _decal = value; }
            }
            public DateTime? ExpDate
            {
                get { return _expDate; }
                set { _expDate = value; }
            }
            public DateTime? FirstRegDate
            {
                get { return _firstRegDate; }
                set { _firstRegDate = value; }
            }
            /// <summary>
            /// The constructor assigns this only in the name and address step above, and only when
            /// one of the two was found.
            /// </summary>
            public IDecodedPerson Owner
            {
                get { return _owner; }
                set { _owner = value; }
            }
            public string RecordNumber
            {
                get { return _recordNumber; }
                set { _recordNumber = value; }
            }
            public DateTime? RegDate
            {
                get { return _regDate; }
                set { _regDate = value; }
            }
            public State? RegState
            {
                get { return _regState; }
                set { _regState = value; }
            }
            public string RegType
            {
                get { return _regType; }
                set { _regType = value; }
            }
        }
        #endregion
    }
}
