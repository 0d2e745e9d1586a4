/*
 * Keeps an in-memory index from state to city name to ZIP codes, read from an XML stream by
 * LoadCszData. It answers whether a city or ZIP exists anywhere or within a state, and which state
 * a ZIP belongs to. Every lookup reads the shared static dictionary directly, so LoadCszData must
 * have run first, and IsInitialized reports whether it has. City names compare case-insensitively,
 * but state text must match an enum member exactly. ZIP strings are reduced to an integer from
 * their first five characters before comparison.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

namespace Vellalor.Activity.digiTICKET.Decoding.Address.Components
{
    internal static class CityStateZipLookup
    {
        /// <summary>
        /// These are the element and attribute names the data uses: an S element holds a state
        /// abbreviation in n, and each C element after it holds a city name in n and its ZIP list
        /// in z.
        /// </summary>
        private const string CITY_ELEMENT = "C";
        private const string CITY_NAME_ATTRIBUTE = "n";
        private const string STATE_ELEMENT = "S";
        private const string STATE_NAME_ATTRIBUTE = "n";
        private const string ZIP_CODES_ATTRIBUTE = "z";
        /// <summary>
        /// Maps state to cities, with city keys compared case-insensitively, and each city to its
        /// ZIP codes stored as ints; it is null until a load succeeds.
        /// </summary>
        private static Dictionary<State, Dictionary<string, int[]>> _StateCityZipCodeDictionary;

        public static bool IsInitialized => _StateCityZipCodeDictionary != null;

        static CityStateZipLookup()
        {
            InitializeInternal();
        }

        public static bool CityExists(string city)
        {
            if (city == null) throw new ArgumentNullException(nameof(city));
            return _StateCityZipCodeDictionary.Values.Any(x => x.ContainsKey(city));
        }

        /// <summary>
        /// An unknown or lower-case abbreviation such as "ca" returns false instead of throwing.
        /// </summary>
        public static bool CityExists(string state, string city)
        {
            if (state == null) throw new ArgumentNullException(nameof(state));
            if (city == null) throw new ArgumentNullException(nameof(city));
            return TryParseState(state, out State stateValue) ? CityExists(stateValue, city) : false;
        }

        private static bool CityExists(State state, string city)
        {
            if (city == null) throw new ArgumentNullException(nameof(city));
            // The indexer throws KeyNotFoundException for a parsed state that had no S element in
            // the loaded data.
            return _StateCityZipCodeDictionary[state].ContainsKey(city);
        }

        /// <summary>
        /// The field is replaced only after ReadDocument returns, so a load that throws keeps the
        /// earlier data. The stream stays open for the caller to close.
        /// </summary>
        public static void LoadCszData(Stream stream)
        {
            _StateCityZipCodeDictionary = ReadDocument(stream);
        }

        private static Dictionary<State, Dictionary<string, int[]>> ReadDocument(Stream stream)
        {
            var stateCityZipCodeDictionary = new Dictionary<State, Dictionary<string, int[]>>();
            var readerSettings = new XmlReaderSettings
            {
                CheckCharacters = false,
                CloseInput = false,
                IgnoreComments = true,
                IgnoreProcessingInstructions = true
            };
            using (var xmlTextReader = XmlReader.Create(stream, readerSettings))
            {
                // Consumes the first node and moves to the next so that the loop below starts on
                // the first state.
                xmlTextReader.Read();
                xmlTextReader.Read();
                // Whitespace nodes are not skipped, so the data must be a flat run in which each S
                // element is directly followed by its C elements. Any other node ends the scan.
                while (xmlTextReader.NodeType == XmlNodeType.Element &&
                    xmlTextReader.Name == STATE_ELEMENT)
                {
                    State state;
                    // An unrecognized state abbreviation aborts the whole load.
                    if (!TryParseState(xmlTextReader.GetAttribute(STATE_NAME_ATTRIBUTE), out state))
                    {
                        throw new InvalidOperationException();
                    }
                    var cities = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
                    // Add throws on a repeated state, and the city Add below throws on a name
                    // repeated in any letter case.
                    stateCityZipCodeDictionary.Add(state, cities);

                    while (xmlTextReader.Read() &&
                        xmlTextReader.NodeType == XmlNodeType.Element &&
                        xmlTextReader.Name == CITY_ELEMENT)
                    {
                        var name = xmlTextReader.GetAttribute(CITY_NAME_ATTRIBUTE) ?? string.Empty;
                        // ZIPs are split on the invariant culture's list separator, so the data must
                        // use that same character. An empty or non-numeric entry makes int.Parse
                        // throw.
                        var zipCodes = (xmlTextReader.GetAttribute(ZIP_CODES_ATTRIBUTE) ?? string.Empty)
                            .Split(new[] { CultureInfo.InvariantCulture.TextInfo.ListSeparator },
                                StringSplitOptions.None)
                            .Select(int.Parse).ToArray();
                        cities.Add(name, zipCodes);
                    }
                }
            }
            return stateCityZipCodeDictionary;
        }

        public static bool TryGetStateFromZipCode(string zipCode, out string state)
        {
            int zipCodeValue;
            State stateValue;
            state = TryNormalizeZipCode(zipCode, out zipCodeValue) &&
                TryGetStateFromZipCode(zipCodeValue, out stateValue) ? stateValue.ToString() : null;
            return state != null;
        }

        private static bool TryGetStateFromZipCode(int zipCode, out State state)
        {
            // This is a linear scan over every ZIP, and the first state in dictionary enumeration
            // order that lists the ZIP wins.
            var match = _StateCityZipCodeDictionary
                .FirstOrDefault(x => x.Value.Values.SelectMany(y => y).Contains(zipCode));
            state = match.Key;
            // A found entry always has a non-null city dictionary, so only the not-found case
            // equals the default pair, whose key would otherwise read as AA.
            return !match.Equals(default(KeyValuePair<State, Dictionary<string, int[]>>));
        }

        /// <summary>
        /// For example, "12345-6789" becomes "123456789", then "12345", then 12345, and "02134"
        /// parses to 2134, matching the ints read from the data. Null, empty or non-numeric input
        /// fails with result 0.
        /// </summary>
        private static bool TryNormalizeZipCode(string zipCode, out int result)
        {
            var success = false;
            result = 0;
            if (!string.IsNullOrEmpty(zipCode))
            {
                zipCode = zipCode.Replace("-", string.Empty);
                success = int.TryParse(zipCode.Substring(0, Math.Min(5, zipCode.Length)), out result);
            }
            return success;
        }

        public static bool ZipCodeExists(string zipCode)
        {
            if (zipCode == null) throw new ArgumentNullException(nameof(zipCode));
            int zipCodeValue;
            return TryNormalizeZipCode(zipCode, out zipCodeValue) && ZipCodeExists(zipCodeValue);
        }

        private static bool ZipCodeExists(int zipCode)
        {
            return _StateCityZipCodeDictionary.Values.SelectMany(x => x.Values.SelectMany(y => y)).Contains(zipCode);
        }

        public static bool ZipCodeExists(string state, string zipCode)
        {
            if (zipCode == null) throw new ArgumentNullException(nameof(zipCode));
            State stateValue;
            int zipCodeValue;
            return TryParseState(state, out stateValue) &&
                TryNormalizeZipCode(zipCode, out zipCodeValue) &&
                ZipCodeExists(stateValue, zipCodeValue);
        }

        private static bool ZipCodeExists(State state, int zipCode)
        {
            return _StateCityZipCodeDictionary[state].Values.SelectMany(x => x).Contains(zipCode);
        }

        internal static void InitializeInternal()
        {
        }

        private static bool TryParseState(string value, out State result)
        {
            // The generic Enum.TryParse overload used here is case-sensitive.
            return Enum.TryParse(value, out result);
        }

        /// <summary>
        /// These are the postal abbreviations accepted as state keys. ToString gives the same text
        /// back, which is what TryGetStateFromZipCode returns.
        /// </summary>
        private enum State
        {
            AA,
            AK,
            AL,
            AP,
            AR,
            AZ,
            CA,
            CO,
            CT,
            DC,
            DE,
            FL,
            FM,
            GA,
            GU,
            HI,
            IA,
            ID,
            IL,
            IN,
            KS,
            KY,
            LA,
            MA,
            MD,
            ME,
            MH,
            MI,
            MN,
            MO,
            MP,
            MS,
            MT,
            NC,
            ND,
            NE,
            NH,
            NJ,
            NM,
            NV,
            NY,
            OH,
            OK,
            OR,
            PA,
            PW,
            RI,
            SC,
            SD,
            TN,
            TX,
            UT,
            VA,
            VT,
            WA,
            WI,
            WV,
            WY,
        }
    }
}
