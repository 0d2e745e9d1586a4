/*
 * Exposes the formatter that the non-generic BinaryTypeFormatter's provider picks for T, as a
 * generic shortcut.
 */
namespace Vellalor.digiTICKET.Utilities.Converters.BinaryTypeFormatters
{
    public static class BinaryTypeFormatter<T>
    {
        public static IBinaryTypeFormatter<T> Default
        {
            get
            {
                return BinaryTypeFormatter.FormatterProvider<T>.Formatter;
            }
        }
    }
}
