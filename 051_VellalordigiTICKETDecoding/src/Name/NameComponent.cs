/*
 * The name parts, in the order NameContext registers their decoders.
 */
namespace Vellalor.digiTICKET.Decoding.Name
{
    enum NameComponent
    {
        Title,
        First,
        Middle,
        Last,
        Suffix
    }
}
