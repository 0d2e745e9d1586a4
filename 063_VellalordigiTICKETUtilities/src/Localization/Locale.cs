/*
 * Holds shared CultureInfo objects for English, Spanish and French. It also caches cultures parsed
 * from language names, checks a culture against the configured supported locales, and gives a
 * short display name from a culture's English name.
 */
using Vellalor.digiTICKET.Utilities.Comparers;
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Localization
{
    public static class Locale
    {
        /// <summary>
        /// Keys compare with ordinal-ignore-case, so "EN" and "en" share one cached CultureInfo.
        /// </summary>
        private static ConcurrentDictionary<String, CultureInfo> _CachedCultureInfos = new ConcurrentDictionary<String, CultureInfo>(StringComparer.OrdinalIgnoreCase);

        private static CultureInfo _en = new CultureInfo("en");

        public static CultureInfo en
        {
            get
            {
                return _en;
            }
        }

        private static CultureInfo _es = new CultureInfo("es");

        public static CultureInfo es
        {
            get
            {
                return _es;
            }
        }

        private static CultureInfo _fr = new CultureInfo("fr");

        public static CultureInfo fr
        {
            get
            {
                return _fr;
            }
        }

        private static CultureInfo Create(String language)
        {
            return new CultureInfo(language);
        }

        public static String GetLocaleName(CultureInfo language)
        {
            if (language == null)
            {
                throw new ArgumentNullException("language");
            }

            // Keeps only the first word of the English name, so "English (United States)" becomes
            // "English".
            return language.EnglishName.Split(' ')[0];
        }

        public static Boolean IsSupported(CultureInfo language)
        {
            // Membership is decided by CultureInfoComparer.Default, not by reference, so an
            // instance from Parse can match an entry in the configured list.
            return AppConfig.SupportedLocales.Contains(language, CultureInfoComparer.Default);
        }

        public static CultureInfo Parse(String language)
        {
            // The first request for a name creates its culture and later requests return the
            // cached one. An unknown name makes the constructor throw, so nothing is cached, and a
            // null name makes GetOrAdd throw ArgumentNullException.
            return _CachedCultureInfos.GetOrAdd(language, Create);
        }
    }
}
