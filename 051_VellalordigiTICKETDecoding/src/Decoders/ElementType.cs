/*
 * The element kinds a parser maps; RegExOrderedParser gives each one a default pattern.
 */
namespace Vellalor.digiTICKET.Decoding.Decoders
{
    public enum ElementType
    {
        Text,
        Integer,
        Decimal,
        Date,
        Address,
        Name,
        Required
    }
}
