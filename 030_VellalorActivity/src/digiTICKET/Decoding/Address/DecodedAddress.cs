/*
 * Mutable address result with plain settable fields and per-component warnings that
 * AddressContextDecoder fills. Line1 is recomputed through AddressDecoder.FormatLine1 on each
 * read. ToString joins the street parts, city, state name and zip, leaving out county and country.
 */
using System.Collections.Generic;
using System.Linq;
using Vellalor.digiTICKET.Decoding.States;

namespace Vellalor.digiTICKET.Decoding.Address
{
    public partial class DecodedAddress : IDecodedAddress
    {
        /// <summary>
        /// Created in the constructor, so it is never null. Only components that have warnings are
        /// added as keys.
        /// </summary>
        internal Dictionary<AddressComponent, IEnumerable<string>> ComponentWarnings { get; private set; }

        public DecodedAddress()
        {
            ComponentWarnings = new Dictionary<AddressComponent, IEnumerable<string>>();
        }

        #region IDecodedAddress Properties

        public string City { get; set; }

        public string Country { get; set; }

        public string County { get; set; }

        public string Direction { get; set; }

        public string Line1
        {
            get { return AddressDecoder.FormatLine1(this); }
        }

        public string PostDirection { get; set; }

        public string SecondaryNumber { get; set; }

        public string SecondaryUnit { get; set; }

        public State? State { get; set; }

        public string StreetName { get; set; }

        public string StreetNumber { get; set; }

        public string Suffix { get; set; }

        public string ZipCode { get; set; }

        #endregion

        public override string ToString()
        {
            // State prints as its enum name, and empty parts are dropped, so a missing street
            // number leaves no double space.
            var values = new[]
                             {
                                 StreetNumber,
                                 Direction,
                                 StreetName,
                                 Suffix,
                                 PostDirection,
                                 SecondaryUnit,
                                 SecondaryNumber,
                                 City,
                                 State.HasValue ? State.Value.ToString() : string.Empty,
                                 ZipCode
                             };

            return string.Join(" ", values.Where(x => !string.IsNullOrEmpty(x)).ToArray());
        }
    }
}
