/*
 * Lists the item kinds of an at-or-near entry, numbered from zero in declaration order, so
 * inserting or reordering members shifts any stored numeric values.
 */
namespace Vellalor.digiTICKET.Modules.Ticket.Utils.Evaluations.AtOrNear {
    public enum AtOrNearItemType {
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
