/*
 * Lists the parts an at-or-near location entry can be split into, from categories and street
 * address fields through city, state and zip code.
 */
namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Evaluations.AtOrNear
{
    public enum AtOrNearItemType
    {
        Category1,
        Category2,
        Category3,
        Category4,
        Category5,
        NumberRange,
        PreDirection,
        Name,
        Suffix,
        PostDirection,
        OccupancyCode,
        OccupancyNumber,
        /// <summary>
        /// The X-prefixed members repeat PreDirection through PostDirection for a second street
        /// name.
        /// </summary>
        XPreDirection,
        XName,
        XSuffix,
        XPostDirection,
        Area,
        Other,
        City,
        State,
        ZipCode
    }
}
