/*
 * Supplies the three known font styles as FontStyle values 0, 1 and 2. It also maps their names to
 * those values when parsing text.
 */
using System.Native;
namespace System.Windows
{
    public static class FontStyles
    {
        /// <summary>Expected font style: normal.</summary>
        public static FontStyle Normal
        {
            // Each getter returns a new FontStyle built from its fixed number.
            get
            {
                return new FontStyle(0);
            }
        }

        /// <summary>Expected font feature style: Oblique.</summary>
        public static FontStyle Oblique
        {
            get
            {
                return new FontStyle(1);
            }
        }

        /// <summary>Expected font feature style: italic.</summary>
        public static FontStyle Italic
        {
            get
            {
                return new FontStyle(2);
            }
        }

        /// <summary>
        /// Matches names with an ordinal, case-insensitive comparison, so "ITALIC" yields Italic,
        /// whose value is 2. An unknown name returns false and leaves fontStyle unchanged. A null s
        /// throws, because Equals is called on it.
        /// </summary>
        internal static bool FontStyleStringToKnownStyle(string s, IFormatProvider provider, ref FontStyle fontStyle)
        {
            if (s.Equals("Normal", StringComparison.OrdinalIgnoreCase))
            {
                fontStyle = FontStyles.Normal;
                return true;
            }
            if (s.Equals("Italic", StringComparison.OrdinalIgnoreCase))
            {
                fontStyle = FontStyles.Italic;
                return true;
            }
            if (s.Equals("Oblique", StringComparison.OrdinalIgnoreCase))
            {
                fontStyle = FontStyles.Oblique;
                return true;
            }
            return false;
        }
    }
}
