/*
 * Returns each message exactly as given; neither the source nor the target culture is read.
 */
using System.Globalization;

namespace Vellalor.digiTICKET.AutoUpdater.Utils
{
    class Translator
    {
        public static string Translate(string message, CultureInfo fromCulture, CultureInfo toCulture)
        {
            return message;
        }
    }
}
