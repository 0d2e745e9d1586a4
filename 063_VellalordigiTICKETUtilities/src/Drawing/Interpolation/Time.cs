/*
 * Declares an empty internal static class with no members.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing.Interpolation
{
    internal static class Time
    {
    }
}
