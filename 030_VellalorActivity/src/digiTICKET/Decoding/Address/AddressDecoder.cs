using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Globalization;
using Vellalor.digiTICKET.Decoding.Address.Components;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Decoding.Address
{
    [IsValid(false)]
    public class AddressDecoder : IDecoder
    {
        #region IDecoder Properties

        public bool IsInitialized { get; private set; }

        public DecoderPriorities Priority
        {
            get { return DecoderPriorities.LastResort; }
        }

        #endregion

        #region IDecoder Methods

        /// <summary>
        /// Only sets the instance flag, and a repeated call does nothing. This flag is separate
        /// from the static Initialized property.
        /// </summary>
        public void Initialize()
        {
            if (IsInitialized)
                return;

            IsInitialized = true;
        }

        public bool TryDecode(byte[] value, Encoding encoding, out IEnumerable<IDecodedObject> result)
        {
            result = null;
            // Null or empty bytes, or a null encoding, return false with a null result before any
            // decoding happens.
            return value != null && value.Length > 0 && encoding != null && TryDecode(encoding.GetString(value, 0, value.Length), out result);
        }

        public bool TryDecode(byte[] value, Encoding encoding, out IDecodedAddress result)
        {
            result = null;
            return value != null && value.Length > 0 && encoding != null && TryDecode(encoding.GetString(value, 0, value.Length), out result);
        }

        /// <summary>
        /// Wraps a successful single decode in a one-element array. On failure the result stays
        /// null and the method returns false.
        /// </summary>
        private bool TryDecode(string value, out IEnumerable<IDecodedObject> decodedObjects)
        {
            decodedObjects = null;
            IDecodedAddress result;
            if (TryDecode(value, out result))
                decodedObjects = new[] { result };
            return decodedObjects != null && decodedObjects.Any();
        }

        #endregion

        public static bool Initialized
        {
            get { return CityStateZipLookup.IsInitialized; }
        }

        private static void CopyCityStateZip(IDecodedAddress source, DecodedAddress target)
        {
            target.City = source.City;
            target.State = source.State;
            target.ZipCode = source.ZipCode;
        }

        private static void CopyLine1Info(IDecodedAddress source, DecodedAddress target)
        {
            target.StreetNumber = source.StreetNumber;
            target.Direction = source.Direction;
            target.StreetName = source.StreetName;
            target.Suffix = source.Suffix;
            target.PostDirection = source.PostDirection;
            target.SecondaryUnit = source.SecondaryUnit;
            target.SecondaryNumber = source.SecondaryNumber;
        }

        /// <summary>
        /// Uses ForceDecode, unlike the TryDecode methods, which report failure instead.
        /// </summary>
        public static IDecodedAddress Decode(string value)
        {
            Debug.WriteLine("{0}.Decode('{1}')", typeof(AddressDecoder).Name, value);

            var decoder = new AddressContextDecoder();
            var context = new AddressContext(value);
            return decoder.ForceDecode(context);
        }

        public static IDecodedAddress Decode(string line1, string line2, string city, State? state, string zipCode, string county, string country)
        {
            return DecodeAddress(line1, line2, city, state, zipCode, county, country);
        }

        public static IDecodedAddress Decode(string line1, string line2, string city, string state, string zipCode, string county, string country)
        {
            return DecodeAddress(line1, line2, city, state, zipCode, county, country);
        }

        internal static IDecodedAddress DecodeAddress(string line1, string line2, string city, string state, string zipCode, string county, string country)
        {
            return DecodeAddress(line1, line2, city, StateConverter.ConvertOrNull(state), zipCode, county, country);
        }

        internal static IDecodedAddress DecodeAddress(string line1, string line2, string city, State? state, string zipCode, string county, string country)
        {
            var decoded = new DecodedAddress
                              {
                                  City = city,
                                  State = state,
                                  ZipCode = zipCode,
                                  County = county,
                                  Country = country
                              };
            IDecodedAddress street;
            if ((new AddressContextDecoder()).TryDecodeStreet(new AddressContext(string.Format(CultureInfo.InvariantCulture, "{0} {1}", line1, line2)), out street))
                CopyLine1Info(street, decoded);
            return decoded;
        }

        /// <summary>
        /// Empty parts are skipped, so StreetNumber "12", a null Direction, StreetName "MAIN" and
        /// Suffix "ST" give "12 MAIN ST" with single spaces.
        /// </summary>
        public static string FormatLine1(IDecodedAddress address)
        {
            var values = new[]
                             {
                                 address.StreetNumber,
                                 address.Direction,
                                 address.StreetName,
                                 address.Suffix,
                                 address.PostDirection,
                                 address.SecondaryUnit,
                                 address.SecondaryNumber
                             };

            return string.Join(" ", values.Where(x => !string.IsNullOrEmpty(x)).ToArray());
        }

        /// <summary>
        /// Returns false with a null result when the context decoder cannot decode the text.
        /// </summary>
        public static bool TryDecode(string value, out IDecodedAddress result)
        {
            result = null;

            IDecodedAddress decoded;
            var decoder = new AddressContextDecoder();
            var context = new AddressContext(value);
            if (decoder.TryDecode(context, out decoded))
                result = decoded;
            return result != null;
        }

        public static bool TryDecode(string full, string line1, string line2, string city, string state, string zipCode, string county, string country, out IDecodedAddress result)
        {
            var containsValues = false;
            result = null;

            IDecodedAddress decodedFull;
            if (!string.IsNullOrEmpty(full) && TryDecode(full, out decodedFull))
            {
                containsValues = true;
            }
            else
            {
                decodedFull = null;
            }

            IDecodedAddress decodedStreet;
            // The joined lines are trimmed, so one empty line leaves no stray space. When both
            // lines are empty, the street decode is skipped.
            if ((!string.IsNullOrEmpty(line1) || !string.IsNullOrEmpty(line2)) && new AddressContextDecoder().TryDecodeStreet(new AddressContext(string.Format(CultureInfo.InvariantCulture, "{0} {1}", line1, line2).Trim()), out decodedStreet))
            {
                containsValues = true;
            }
            else
            {
                decodedStreet = null;
            }

            IDecodedAddress decodedCityStateZip;
            if (!string.IsNullOrEmpty(city) || !string.IsNullOrEmpty(state) || !string.IsNullOrEmpty(zipCode))
            {
                // A state string that cannot be converted becomes null, as in DecodeAddress.
                var stateEnum = string.IsNullOrEmpty(state) ? (State?)null : StateConverter.ConvertOrNull(state);
                decodedCityStateZip = new DecodedAddress
                                          {
                                              City = city,
                                              State = stateEnum,
                                              ZipCode = zipCode
                                          };
                containsValues = true;
            }
            else
            {
                decodedCityStateZip = null;
            }

            // County or country alone is enough for a result, and that result has only those
            // fields set.
            if (!string.IsNullOrEmpty(county) || !string.IsNullOrEmpty(country))
                containsValues = true;

            if (containsValues)
            {
                var decodedAddress = new DecodedAddress();
                // Copies street parts from the lines first and falls back to the full text. City,
                // state and zip are chosen the same way below.
                if (decodedStreet != null)
                    CopyLine1Info(decodedStreet, decodedAddress);
                else if (decodedFull != null)
                    CopyLine1Info(decodedFull, decodedAddress);
                if (decodedCityStateZip != null)
                    CopyCityStateZip(decodedCityStateZip, decodedAddress);
                else if (decodedFull != null)
                    CopyCityStateZip(decodedFull, decodedAddress);
                decodedAddress.County = county;
                decodedAddress.Country = country;
                result = decodedAddress;
            }
            return containsValues;
        }

        public static bool TryDecodeCityStateZip(string value, out IDecodedAddress result)
        {
            result = null;

            IDecodedAddress decoded;
            var decoder = new AddressContextDecoder();
            var context = new AddressContext(value);
            if (decoder.TryDecodeCityStateZip(context, out decoded))
                result = decoded;
            return result != null;
        }

        public static bool TryDecodeStreet(string value, out IDecodedAddress result)
        {
            result = null;

            IDecodedAddress decoded;
            var decoder = new AddressContextDecoder();
            var context = new AddressContext(value);
            if (decoder.TryDecodeStreet(context, out decoded))
                result = decoded;
            return result != null;
        }
    }
}
