/*
 * Holds a table of states, each mapping city names to arrays of ZIP codes stored as integers, and
 * answers whether a city or ZIP exists and which state a ZIP belongs to. LoadCszData must run
 * before any lookup, because every lookup reads the table and it stays null until then. State text
 * is turned into the private State enum through EnumCF.TryParse. ZIP text is normalized to a
 * five-digit integer before it is compared.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Decoding.Address.Components {
	internal static class CityStateZipLookup {
		private const string CITY_ELEMENT = "C";
		private const string CITY_NAME_ATTRIBUTE = "n";
		private const string STATE_ELEMENT = "S";
		private const string STATE_NAME_ATTRIBUTE = "n";
		private const string ZIP_CODES_ATTRIBUTE = "z";

		/// <summary>
		/// Null until LoadCszData succeeds; each later load swaps in a complete new table.
		/// </summary>
		private static Dictionary<State, Dictionary<string, int[]>> _StateCityZipCodeDictionary;

		internal static void InitializeInternal() { }

		private static bool TryParseState(string value, out State result) {
			return EnumCF.TryParse(value, out result);
		}

		public static bool IsInitialized {
			get {
				return _StateCityZipCodeDictionary != null;
			}
		}

		static CityStateZipLookup() {
			InitializeInternal();
		}

		/// <summary>
		/// If ReadDocument throws, the assignment never happens and the previous table, or null,
		/// stays in place. The caller keeps ownership of the stream, since CloseInput is false.
		/// </summary>
		public static void LoadCszData(Stream stream) {
			_StateCityZipCodeDictionary = ReadDocument(stream);
		}

		#region ReadDocument

		/// <summary>
		/// Expects a flat run of state elements, each followed directly by its city elements, and
		/// stops at the first node that is neither. A state name that does not parse throws
		/// InvalidOperationException. Dictionary.Add throws on a repeated state, or on a repeated
		/// city within one state when compared ignoring case.
		/// </summary>
		private static Dictionary<State, Dictionary<string, int[]>> ReadDocument(Stream stream) {
			var result = new Dictionary<State, Dictionary<string, int[]>>();

			var xmlReaderSettings = new XmlReaderSettings() {
				CheckCharacters = false,
				CloseInput = false,
				IgnoreComments = true,
				IgnoreProcessingInstructions = true,
			};

			using (var xmlReader = XmlReader.Create(stream, xmlReaderSettings)) {
				// Steps past the first node onto the next so the loop starts on the first state
				// element; the city loop below leaves the reader on the next state.
				xmlReader.Read();
				xmlReader.Read();
				// The inner loop's last Read already lands on the next node, so when that node is
				// a state element this loop continues without another Read.
				while (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == STATE_ELEMENT) {
					State state;
					if (!TryParseState(xmlReader.GetAttribute(STATE_NAME_ATTRIBUTE), out state)) {
						throw new InvalidOperationException();
					}

					// City keys ignore case, so "Boston" and "BOSTON" find the same entry.
					var cityZips = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
					result.Add(state, cityZips);

					while (xmlReader.Read() && xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == CITY_ELEMENT) {
						var city = xmlReader.GetAttribute(CITY_NAME_ATTRIBUTE) ?? string.Empty;
						var zipsValue = xmlReader.GetAttribute(ZIP_CODES_ATTRIBUTE) ?? string.Empty;
						// ZIP codes are split on the invariant culture's list separator, so the
						// file loads the same on every machine. An empty or missing attribute
						// makes int.Parse throw.
						var zipsText = zipsValue.Split(new[] { CultureInfo.InvariantCulture.TextInfo.ListSeparator }, StringSplitOptions.None);
						// Parsing to int drops leading zeros: "02108,02109" becomes {2108, 2109},
						// which matches what NormalizeZipCode produces for "02108".
						var zipsArray = zipsText.Select(int.Parse).ToArray();
						cityZips.Add(city, zipsArray);
					}
				}
			}

			return result;
		}

		#endregion ReadDocument

		#region CityExists

		/// <summary>
		/// Scans every state's city table and returns true if any of them holds the name, ignoring
		/// case.
		/// </summary>
		public static bool CityExists(string city) {
			if (city == null) {
				throw new ArgumentNullException("city");
			}

			return _StateCityZipCodeDictionary.Values.Any(x => x.ContainsKey(city));
		}

		public static bool CityExists(string state, string city) {
			if (state == null) {
				throw new ArgumentNullException("state");
			}

			if (city == null) {
				throw new ArgumentNullException("city");
			}

			State parsedState;
			// A state string that does not parse yields false instead of throwing.
			return TryParseState(state, out parsedState) && CityExists(parsedState, city);
		}

		private static bool CityExists(State state, string city) {
			if (city == null) {
				throw new ArgumentNullException("city");
			}

			// Throws KeyNotFoundException for a valid State value that had no element in the
			// loaded data.
			var stateDictionary = _StateCityZipCodeDictionary[state];
			return stateDictionary.ContainsKey(city);
		}

		#endregion CityExists

		#region ZipCodeExists

		public static bool ZipCodeExists(string zipCode) {
			if (zipCode == null) {
				throw new ArgumentNullException("zipCode");
			}

			return ZipCodeExists(NormalizeZipCode(zipCode));
		}

		private static bool ZipCodeExists(int zipCode) {
			// A linear scan over every ZIP of every city in every state.
			return _StateCityZipCodeDictionary.Values.SelectMany(x => x.Values).SelectMany().Contains(zipCode);
		}

		public static bool ZipCodeExists(string state, string zipCode) {
			if (zipCode == null) {
				throw new ArgumentNullException("zipCode");
			}

			State parsedState;

			// The && short-circuits, so an unknown state returns false before the ZIP text is
			// parsed.
			return TryParseState(state, out parsedState) && ZipCodeExists(parsedState, NormalizeZipCode(zipCode));
		}

		/// <summary>
		/// Example: "02108-1234" loses its hyphen, giving "021081234", then keeps "02108", which
		/// parses to 2108. Shorter text such as "123" is parsed whole. Non-digit or empty text
		/// makes Int32.Parse throw FormatException.
		/// </summary>
		private static int NormalizeZipCode(string zipCode) {
			zipCode = zipCode.Replace("-", string.Empty);
			return Int32.Parse(zipCode.Substring(0, Math.Min(5, zipCode.Length)));
		}

		private static bool ZipCodeExists(State state, int zipCode) {
			var stateDictionary = _StateCityZipCodeDictionary[state];
			return stateDictionary.Values.SelectMany().Contains(zipCode);
		}

		#endregion ZipCodeExists

		#region TryGetStateFromZipCode

		/// <summary>
		/// On success, state receives the enum name, such as "MA". It is null when no loaded state
		/// holds the ZIP.
		/// </summary>
		public static bool TryGetStateFromZipCode(string zipCode, out string state) {
			State parsedState;

			state = TryGetStateFromZipCode(NormalizeZipCode(zipCode), out parsedState) ? parsedState.ToString() : null;

			return state != null;
		}

		/// <summary>
		/// Picks the first state, in dictionary enumeration order, whose cities include the ZIP. On
		/// a miss, FirstOrDefault gives the default pair, with Key AA and a null Value. Comparing
		/// against that default tells the two cases apart, because a found pair always has a
		/// non-null dictionary.
		/// </summary>
		private static bool TryGetStateFromZipCode(int zipCode, out State state) {
			var stateKeyValuePair =
				_StateCityZipCodeDictionary.FirstOrDefault(x => x.Value.Values.SelectMany().Contains(zipCode));

			state = stateKeyValuePair.Key;

			return !stateKeyValuePair.Equals(default(KeyValuePair<State, Dictionary<string, int[]>>));
		}

		#endregion TryGetStateFromZipCode

		#region Private Members

		/// <summary>
		/// AA is the first member, so default(State) is AA.
		/// </summary>
		private enum State {
			AA, AK, AL, AP, AR, AZ, CA, CO, CT, DC, DE, FL, FM, GA, GU, HI,
			IA, ID, IL, IN, KS, KY, LA, MA, MD, ME, MH, MI, MN, MO, MP, MS,
			MT, NC, ND, NE, NH, NJ, NM, NV, NY, OH, OK, OR, PA, PW, RI, SC,
			SD, TN, TX, UT, VA, VT, WA, WI, WV, WY
		}

		#endregion Private Members
	}
}
