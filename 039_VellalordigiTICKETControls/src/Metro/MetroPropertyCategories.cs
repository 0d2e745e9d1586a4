/*
 * Shared category names that group Metro appearance and behaviour properties.
 */
namespace Vellalor.digiTICKET.Controls.Metro
{
    internal static class MetroPropertyCategories
    {
        public const string APPEARANCE = "Metro Appearance";
        public const string BEHAVIOUR = "Metro Behaviour";
    }
}
