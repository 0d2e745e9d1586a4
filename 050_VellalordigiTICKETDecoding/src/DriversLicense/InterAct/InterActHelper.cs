/*
 * Turns an XML driver's-license record into a DecodedOperator. GetDlInfo first strips the block
 * running from "<unparsed" through "</unparsed>" and keeps only characters that pass IsValidXml.
 * It then loads the rest into an XPathDocument and reads fixed paths under /top. The typed
 * TryGetValue and GetValueOrDefault overloads all go through the string TryGetValue, so a missing
 * node or unparseable text falls back to a default such as an empty string, 0 or
 * DateTime.MinValue. IsInteract tests for the closing "</unparsed>" marker that the sanitizer
 * later removes.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.XPath;
using Vellalor.digiTICKET.Decoding.Address;
using Vellalor.digiTICKET.Decoding.Name;
using Vellalor.digiTICKET.Decoding.Person;
using Vellalor.digiTICKET.Decoding.States;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.DriversLicense.InterAct
{
    internal static class InterActHelper
    {
        /// <summary>
        /// Height text is feet, a single tick, inches, then a double tick, as in 5'11''.
        /// </summary>
        const string DOUBLE_TICK = "''";
        const char TICK = '\'';
        /// <summary>
        /// The sanitizer cuts from the first UNPARSED_BEGIN to the end of the first UNPARSED_END,
        /// so the whole unparsed element is dropped before XPath parsing.
        /// </summary>
        const string UNPARSED_BEGIN = "<unparsed";
        const string UNPARSED_END = "</unparsed>";

        /// <summary>
        /// Returns null when data is null. Otherwise the descriptors eyes, gender, hair, height,
        /// issuer and weight stay null when their node is absent or cannot be converted.
        /// </summary>
        public static DecodedOperator GetDlInfo(string data)
        {
            DecodedOperator operatorData = null;
            if (data != null)
            {
                var xPathDocument = new XPathDocument(new StringReader(SanitizeInterActXml(data)));
                var xPathNavigator = xPathDocument.CreateNavigator();

                //  Address
                var street1 = GetValueOrDefault("/top/address/street1", xPathNavigator, string.Empty);
                var street2 = GetValueOrDefault("/top/address/street2", xPathNavigator, string.Empty);
                var city = GetValueOrDefault("/top/address/city", xPathNavigator, string.Empty);
                var state = GetValueOrDefault("/top/address/state", xPathNavigator, string.Empty);
                // Hyphens are stripped before decoding, e.g. "12345-6789" becomes "123456789".
                var zip = GetValueOrDefault("/top/address/zip", xPathNavigator, string.Empty).Replace("-", string.Empty);
                var country = GetValueOrDefault("/top/address/country", xPathNavigator, string.Empty);

                IDecodedAddress address = AddressDecoder.Decode(street1, street2, city, state, zip, null, country);

                // Age is 0 when the node is missing or its text is not an integer.
                var age = GetValueOrDefault("/top/description/age", xPathNavigator, 0);

                //  DateTimes
                var birthDate = GetValueOrDefault("/top/birth/date", xPathNavigator, DateTime.MinValue);
                // Both dates are read with DateTime.TryParse in the current culture and become
                // DateTime.MinValue when missing or unparseable.
                var expirationDate = GetValueOrDefault("/top/id/expirationDate", xPathNavigator, DateTime.MinValue);

                //  Descriptors
                EyeColor? eyeColor = null;
                string tmpContents;
                if (TryGetValue("/top/description/eyes", xPathNavigator, out tmpContents))
                    eyeColor = EyeColorConverter.ConvertOrNull(tmpContents);

                var gender = TryGetValue("/top/description/gender", xPathNavigator, out tmpContents) ? GenderConverter.ConvertOrNull(tmpContents) : null;
                HairColor? hairColor = null;
                if (TryGetValue("/top/description/hair", xPathNavigator, out tmpContents))
                    hairColor = HairColorConverter.ConvertOrNull(tmpContents);

                DecodedHeight height = null;
                if (TryGetValue("/top/description/height", xPathNavigator, out tmpContents))
                    height = ParseHeight(tmpContents);

                //  License/ID Info
                string idNumber;
                // idNumber is an empty string, not null, when the node is absent, because
                // TryGetValue always assigns string.Empty first.
                TryGetValue("/top/id/number", xPathNavigator, out idNumber);

                // idClass, endorsements and restrictions all start as this one shared instance.
                // Only idClass is replaced, and only when /top/id/type is present.
                var jurisdictionCodes = new JurisdictionCodes();
                JurisdictionCodes idClass = jurisdictionCodes;
                JurisdictionCodes endorsements = jurisdictionCodes, restrictions = jurisdictionCodes;
                IdType? idType = null;
                if (TryGetValue("/top/id/type", xPathNavigator, out tmpContents))
                    idClass = GetIdClass(tmpContents);

                State? issuer = null;
                if (TryGetValue("/top/id/issuer", xPathNavigator, out tmpContents))
                    issuer = StateConverter.ConvertOrNull(tmpContents);

                IDecodedName name = new Vellalor.digiTICKET.Decoding.Name.Name
                {
                    Title = GetValueOrDefault("/top/name/prefix", xPathNavigator, string.Empty),
                    FirstName = GetValueOrDefault("/top/name/first", xPathNavigator, string.Empty),
                    MiddleNames = GetValueOrDefault("/top/name/middle", xPathNavigator, string.Empty),
                    LastName = GetValueOrDefault("/top/name/last", xPathNavigator, string.Empty),
                    Suffix = GetValueOrDefault("/top/name/suffix", xPathNavigator, string.Empty)
                };

                Weight weight = null;
                int weightLbs;
                // Weight is set only when the text parses as an integer: "180" gives Lbs 180,
                // while "180 lb" leaves weight null.
                if (TryGetValue("/top/description/weight", xPathNavigator, out weightLbs))
                    weight = new Weight { Lbs = weightLbs };

                operatorData = new DecodedOperator
                {
                    Name = name,
                    Address = address,
                    Age = age,
                    Birthdate = birthDate,
                    ExpirationDate = expirationDate,
                    EyeColor = eyeColor,
                    Gender = gender,
                    HairColor = hairColor,
                    Race = null,
                    Height = height,
                    IdNumber = idNumber,
                    IdType = idType,
                    Issuer = issuer,
                    Endorsements = endorsements,
                    Restrictions = restrictions,
                    Class = idClass,
                    JurisdictionVersion = 0,
                    Weight = weight
                };
            }
            return operatorData;
        }

        public static bool IsInteract(string value)
        {
            // string.Contains does an ordinal, case-sensitive match, so only the exact closing tag
            // counts.
            return value.Contains(UNPARSED_END);
        }

        private static string SanitizeInterActXml(string xml)
        {
            var sanitizedXml = string.Empty;
            if (xml != null)
            {
                // Removes the span from the first "<unparsed" up to and including the first
                // "</unparsed>": count is the end index plus the tag length minus begin.
                var begin = xml.IndexOf(UNPARSED_BEGIN, StringComparison.Ordinal);
                xml = xml.Remove(begin, xml.IndexOf(UNPARSED_END, StringComparison.Ordinal) + UNPARSED_END.Length - begin);
                // Filters character by character, keeping those for which IsValidXml returns true,
                // before the text reaches XPathDocument.
                sanitizedXml = new string(xml.Where(x => x.IsValidXml()).ToArray());
            }
            return sanitizedXml;
        }

        /// <summary>
        /// Walks every node that matches, so the value of the last match wins. For two street1
        /// nodes "A" and "B" the result is "B". Returns false with an empty result when nothing
        /// matches.
        /// </summary>
        private static bool TryGetValue(string xPath, XPathNavigator navigator, out string result)
        {
            var foundIt = false;
            result = string.Empty;
            var nodeIterator = navigator.Select(xPath);
            while (nodeIterator.MoveNext())
            {
                if (nodeIterator.Current == null)
                    throw new InvalidOperationException("Currrent is null");
                result = nodeIterator.Current.Value;
                foundIt = true;
            }
            return foundIt;
        }

        /// <summary>
        /// Replaces the result only when no node matched; a node with empty text still yields an
        /// empty string.
        /// </summary>
        private static string GetValueOrDefault(string xPath, XPathNavigator navigator, string defaultValue)
        {
            string result;
            if (!TryGetValue(xPath, navigator, out result))
                result = defaultValue;
            return result;
        }

        /// <summary>
        /// Returns false when the node is missing or the text fails DateTime.TryParse, leaving
        /// result at DateTime.MinValue.
        /// </summary>
        private static bool TryGetValue(string xPath, XPathNavigator navigator, out DateTime result)
        {
            result = DateTime.MinValue;
            string value;
            return TryGetValue(xPath, navigator, out value) &&
                    DateTime.TryParse(value, out result);
        }

        private static DateTime GetValueOrDefault(string xPath, XPathNavigator navigator, DateTime defaultValue)
        {
            DateTime result;
            if (!TryGetValue(xPath, navigator, out result))
                result = defaultValue;
            return result;
        }

        /// <summary>
        /// Returns false when the node is missing or the text fails int.TryParse, leaving result at
        /// 0.
        /// </summary>
        private static bool TryGetValue(string xPath, XPathNavigator navigator, out int result)
        {
            result = 0;
            string value;
            return TryGetValue(xPath, navigator, out value) &&
                    int.TryParse(value, out result);
        }

        private static int GetValueOrDefault(string xPath, XPathNavigator navigator, int defaultValue)
        {
            int result;
            if (!TryGetValue(xPath, navigator, out result))
                result = defaultValue;
            return result;
        }

        private static DecodedHeight ParseHeight(string height)
        {
            // Tracing "5'11''": the tick is at index 1, so feet is "5". The double tick is at
            // index 4, so the inches substring starts at 2 with length 4 - 1 - 1 = 2 and gives
            // "11". The total passed on is 5 * 12 + 11 = 71 inches. Either part that is not
            // numeric counts as 0.
            var firstIdx = height.IndexOf(TICK);
            var feet = height.Substring(0, firstIdx);
            var inches = height.Substring(firstIdx + 1, height.IndexOf(DOUBLE_TICK, StringComparison.Ordinal) - firstIdx - 1);
            int feetInt;
            if (!int.TryParse(feet, out feetInt)) feetInt = 0;
            int inchesInt;
            if (!int.TryParse(inches, out inchesInt)) inchesInt = 0;
            return DecodedHeight.Create(feetInt * 12 + inchesInt);
        }

        /// <summary>
        /// The raw type text becomes both Codes and Description, with no lookup or splitting.
        /// </summary>
        private static JurisdictionCodes GetIdClass(string idClass)
        {
            return new JurisdictionCodes
            {
                Codes = idClass,
                Description = idClass
            };
        }
    }
}
