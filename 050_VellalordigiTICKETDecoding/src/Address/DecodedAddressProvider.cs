/*
 * Builds an address object from twelve separately supplied parts. TryGetItem wraps them in a
 * private DecodedAddress and returns true whenever construction succeeds. That means it returns
 * true even when every part is null or empty. Each part is stored as given through read-only
 * properties. Line1 is produced on every read by AddressDecoder.FormatLine1. ToString joins the
 * parts that have text with single spaces.
 */
using System.Linq;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Decoding.Address {
    public class DecodedAddressProvider : IAssociatedItemProvider<string, string, string, string, string, string, string, string, State?, string, string, string, IDecodedAddress> {
        /// <summary>
        /// No part is checked, trimmed or normalised here, so missing parts reach the address as
        /// null or empty strings.
        /// </summary>
        public bool TryGetItem(string streetNumber, string direction, string streetName, string suffix, string postDirection, string secondaryUnit, string secondaryNumber, string city, State? state, string zipCode, string county, string country, out IDecodedAddress result) {
            result = new DecodedAddress(streetNumber, direction, streetName, suffix, postDirection, secondaryUnit, secondaryNumber, city, state, zipCode, county, country);
            return result != default(IDecodedAddress);
        }

        private class DecodedAddress : IDecodedAddress {
            public DecodedAddress(string streetNumber, string direction, string streetName, string suffix, string postDirection, string secondaryUnit, string secondaryNumber, string city, State? state, string zipCode, string county, string country) {
                this.StreetNumber = streetNumber;
                this.Direction = direction;
                this.StreetName = streetName;
                this.Suffix = suffix;
                this.PostDirection = postDirection;
                this.SecondaryUnit = secondaryUnit;
                this.SecondaryNumber = secondaryNumber;
                this.City = city;
                this.State = state;
                this.ZipCode = zipCode;
                this.County = county;
                this.Country = country;
            }

            public string City { get; private set; }

            public string Country { get; private set; }

            public string County { get; private set; }

            public string Direction { get; private set; }

            /// <summary>
            /// Not cached: each read calls AddressDecoder.FormatLine1 with this instance, so the
            /// result always matches the current property values.
            /// </summary>
            public string Line1 { 
                get { return AddressDecoder.FormatLine1(this); } 
            }

            public string PostDirection { get; private set; }

            public string SecondaryNumber { get; private set; }

            public string SecondaryUnit { get; private set; }

            /// <summary>
            /// Nullable so that an address without a state can be held; ToString uses
            /// State.Value.ToString() when a value is present and an empty string otherwise.
            /// </summary>
            public State? State { get; private set; }

            public string StreetName { get; private set; }

            public string StreetNumber { get; private set; }

            public string Suffix { get; private set; }

            public string ZipCode { get; private set; }

            /// <summary>
            /// County and Country are left out of this text. Null and empty parts are removed
            /// before joining, so gaps never produce doubled spaces. For example, number "12",
            /// street "Main", suffix "St", city "Springfield", no state and zip "" give "12 Main St
            /// Springfield".
            /// </summary>
            public override string ToString() {
                string[] parts = new[] { this.StreetNumber, this.Direction, this.StreetName, this.Suffix, this.PostDirection, this.SecondaryUnit, this.SecondaryNumber, this.City, this.State.HasValue? this.State.Value.ToString() : string.Empty, this.ZipCode }
                .Where(x => !string.IsNullOrEmpty(x))
                .ToArray();
                return string.Join(" ", parts);
            }
        }
    }
}
