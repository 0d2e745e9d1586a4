/*
 * A plain holder of settable location values with no logic of its own: street name, number ranges,
 * pre and post directions and suffix, city, state, zip code, occupancy, area, other text, five
 * category parameters and a set of X-prefixed name, direction and suffix values.
 */
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomDataTypes;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear
{
    /// <summary>
    /// One location of the at-or-near custom lookups (address, intersection, ramp); the parser
    /// maps each AtOrNearItemType to one of these properties.
    /// </summary>
    public class AtOrNearItem
    {
        public string Area { get; set; }
        /// <summary>
        /// The five categories are parameters, unlike the plain text fields.
        /// </summary>
        public IParameter Category1 { get; set; }
        public IParameter Category2 { get; set; }
        public IParameter Category3 { get; set; }
        public IParameter Category4 { get; set; }
        public IParameter Category5 { get; set; }
        public string City { get; set; }
        public string Name { get; set; }
        public NumberRangeCollection NumberRanges { get; set; }
        public string OccupancyCode { get; set; }
        public string OccupancyNumber { get; set; }
        public string Other { get; set; }
        public string PostDirection { get; set; }
        public string PreDirection { get; set; }
        /// <summary>
        /// State is a parameter, while City and ZipCode are free strings.
        /// </summary>
        public IParameter State { get; set; }
        public string Suffix { get; set; }
        public string XName { get; set; }
        public string XPostDirection { get; set; }
        public string XPreDirection { get; set; }
        public string XSuffix { get; set; }
        public string ZipCode { get; set; }
    }
}
