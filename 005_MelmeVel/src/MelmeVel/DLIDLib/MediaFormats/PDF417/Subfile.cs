/*
 * Parses one subfile of a PDF417 license barcode into a map from three-character element ids to
 * their values, and exposes that map read-only. The constructor does all the work. It skips
 * leading separators, designators and repeated type codes, and drops trailing terminators. It then
 * applies issuer-specific fixes for Colorado and Illinois, splits the text into elements and keys
 * each one by its first three characters. The separator and terminator characters come from the
 * DriverLicenseHeader passed in, so a subfile can only be parsed once its header is known.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections;
using System.Collections.Generic;
using MelmeVel.DLIDLib;
using MelmeVel.DLIDLib.SymbologyPDF;
using MelmeVel.DLIDLib.UnitNormalization;
using MelmeVel.DLIDLib.XMLLib;
using DriverLicense;

namespace MelmeVel.DLIDLib.MediaFormats.PDF417
{
	public class Subfile : IEnumerable<string>
	{
		// Private Fields
		private string subfileType;
		/// <summary>
		/// Kept exactly as passed in, before the Colorado rewrite below, and reported by RawData
		/// and ToString.
		/// </summary>
		private string rawSubfile;
		/// <summary>
		/// Maps each element's first three characters to the rest of that element; stays empty when
		/// the subfile has two characters or fewer or isDLID is false.
		/// </summary>
		private Dictionary<string, string> elements;

		// Constructor
		internal Subfile(string subfile, DriverLicenseHeader ccf, string subfileCode, bool isDLID)
		{
            // Index of the first character of element data; it only moves forward as prefixes are
            // skipped.
            byte startPosition = 0;

			this.rawSubfile = subfile;
			this.subfileType = subfileCode;
			this.elements = new Dictionary<string, string>();

            // Subfiles of two characters or fewer produce no elements; the length check also keeps
            // the two-character Substring tests below inside the string.
            if (subfile.Length > 2)
            {
                // The mandatory segment terminator is omitted ONLY when it immediately precedes the subfile designator of the next subfile
                if (subfile[0] == ccf.FirstCode)
                {
                    startPosition += 1;
                }

                // Check If the Subfile Starts with a Subfile Designator
                if (subfileCode == Constants.vbLf || subfileCode == SubFileTypes.ANSI)
                {
                    // Are the first two letters the ANSI/AAMVA identifier?
                    if (subfile.Substring(startPosition, 2) == subfileCode)
                    {
                        startPosition += 2;
                    }
                }
                else if (subfileCode == SubFileTypes.IAIN)
                {
                    // IAIN may optionally be the first two letters of an IIN subfile
                    if (subfile.Substring(startPosition, 2) == subfileCode)
                    {
                        startPosition += 2;
                    }
                }
                else
                {
                    // Are the first two letters the same as the subfile type?
                    if (subfileCode[0] == Country.Canada.ToString()[0] && subfile.Length >= startPosition + 4 && subfile.Substring(startPosition + 2, 2) == subfileCode)
                    {
                        // Some issuers repeat the two character subfile type at the start of the subfile
                        startPosition += 2;
                    }
                }

                // Element parsing runs only when isDLID is true and at least two characters remain
                // after the skipped prefix.
                if (isDLID == true && subfile.Length > startPosition + 1)
                {
                    int dataCount;
                    string[] tmpelements = null;
                    // A separator right after the designator is skipped too, so the first element
                    // does not start with it.
                    if (subfile[startPosition] == ccf.FirstCode)
                    {
                        startPosition += 1;
                    }
                    // If another separator falls within the next three characters, the text before
                    // it is treated as a short prefix and skipped: with startPosition 2 and a
                    // separator at index 4, startPosition becomes 5.
                    var firstCR = subfile.IndexOf(ccf.FirstCode, startPosition);
                    if (firstCR > -1 && firstCR < startPosition + 3)
                    {
                        startPosition = (byte)(firstCR + 1);
                    }
                    // dataCount is the number of element characters from startPosition onward,
                    // leaving out a final ThirdCode terminator.
                    if (subfile[subfile.Length - 1] == ccf.ThirdCode)
                    {
                        dataCount = subfile.Length - startPosition - 1;
                    }
                    else
                    {
                        dataCount = subfile.Length - startPosition;
                    }

                    // A separator left at the end of the data is also dropped: length 20,
                    // startPosition 3 and a trailing ThirdCode give dataCount 16, and a FirstCode
                    // at index 18 then makes it 15.
                    if (subfile[startPosition + dataCount - 1] == ccf.FirstCode)
                    {
                        dataCount -= 1;
                    }

                    // The replacement swaps one character for one, so startPosition and dataCount
                    // computed above still point at the same text.
                    if (ccf.IssuerId == Issuer.Colorado && subfile.Contains(Conversions.ToString(ccf.ThirdCode) + "ZCZC"))
                    {
                        // Colorado may lead the ZCZC element with a file separator instead
                        subfile = subfile.Replace(Conversions.ToString(ccf.ThirdCode) + "ZCZC", Conversions.ToString(ccf.FirstCode) + "ZCZC");
                    }

                    // ANSI-style subfiles are split on the separator alone, and empty pieces from
                    // doubled separators are dropped.
                    if (subfileCode == Constants.vbLf || subfileCode == SubFileTypes.ANSI || subfileCode == SubFileTypes.IAIN)
                    {
                        if (ccf.IssuerId == Issuer.Illinois)
                        {
                            var tmpsubfile = subfile.Substring(startPosition, dataCount);
                            // Split off the trailing part and parse it on its own
                            int trailingPartIndex = tmpsubfile.IndexOf(Conversions.ToString(ccf.FirstCode) + "CO");
                            // The Illinois split applies only when FirstCode followed by CO is
                            // found and at least four characters follow that separator; otherwise
                            // the whole text is split normally.
                            if (trailingPartIndex > -1 && trailingPartIndex < tmpsubfile.Length - 4)
                            {
                                var elementList = new List<string>();
                                // Elements before the trailing part are split on the separator as
                                // usual.
                                elementList.AddRange(DateParsing.Split(Strings.Left(tmpsubfile, trailingPartIndex), new char[] { ccf.FirstCode }, DateParsing.StringSplitOptions.RemoveEmptyEntries));
                                // The trailing part is kept whole as one element and is also
                                // passed through SplitElements for its own elements.
                                var remainder = tmpsubfile.Substring(trailingPartIndex + 1);
                                elementList.Add(remainder);
                                elementList.AddRange(LicenseDecryptor.SplitElements(remainder, ccf));
                                tmpelements = elementList.ToArray();
                            }
                            else
                            {
                                tmpelements = DateParsing.Split(tmpsubfile, new char[] { ccf.FirstCode }, DateParsing.StringSplitOptions.RemoveEmptyEntries);
                            }
                        }
                        else
                        {
                            tmpelements = DateParsing.Split(subfile.Substring(startPosition, dataCount), new char[] { ccf.FirstCode }, DateParsing.StringSplitOptions.RemoveEmptyEntries);
                        }
                    }
                    else
                    {
                        // A jurisdiction subfile whose data is just its two-character type code
                        // has no elements, and tmpelements stays null.
                        if (dataCount == 2 && subfileCode[0] == Country.Canada.ToString()[0] && subfile.Substring(startPosition, 2) == subfileCode)
                        {
                            // Nothing to do
                        }
                        else if (dataCount > 0)
                        {
                            // Splitting on the separator plus the subfile code strips that code
                            // from every piece but the first, and the loop puts it back. With code
                            // ZC, the data ZCA1, separator, ZCB2 splits into ZCA1 and B2, and B2
                            // becomes ZCB2.
                            tmpelements = DateParsing.Split(subfile.Substring(startPosition, dataCount), new string[] { Conversions.ToString(ccf.FirstCode) + subfileCode }, DateParsing.StringSplitOptions.RemoveEmptyEntries);
                            for (var iS = 1; iS <= tmpelements.Length - 1; iS++)
                            {
                                tmpelements[iS] = subfileCode + tmpelements[iS];
                            }
                        }
                    }

                    // Split into the individual 3 character codes
                    if (tmpelements != null)
                    {
                        foreach (var element in tmpelements)
                        {
                            // An element must be at least as long as its three-character id; the
                            // remaining characters, possibly none, become the value.
                            if (element.Length >= 3)
                            {
                                try
                                {
                                    // Because the value is set through the indexer, a repeated id
                                    // replaces the earlier value instead of failing.
                                    this.elements[Strings.Left(element, 3)] = element.Substring(3);
                                }
                                catch (ArgumentException)
                                {
                                    throw new FormatException("Problematic subfile element. Suspect length prefix " + System.BitConverter.ToString(System.Text.Encoding.Default.GetBytes(element)));
                                }
                            }
                            else
                            {
                                // A piece shorter than three characters stops the whole parse with
                                // a FormatException that shows the piece and its bytes in hex.
                                throw new FormatException("Problematic subfile element " + element + ": " + System.BitConverter.ToString(System.Text.Encoding.Default.GetBytes(element)));
                            }
                        }
                    }
                }
            }
		}

		// Properties
		public string SubfileType
		{
			get
			{
				string returnValue = default;
				returnValue = subfileType;
				return returnValue;
			}
		}

		public string RawData
		{
			get
			{
				string returnValue = default;
				returnValue = rawSubfile;
				return returnValue;
			}
		}

		public Dictionary<string, string>.KeyCollection ElementIds
		{
			get
			{
				Dictionary<string, string>.KeyCollection returnValue = default;
				returnValue = elements.Keys;
				return returnValue;
			}
		}

		// Indexer
		public string this[string ElementId]
		{
			// Unlike GetElement, this returns the untrimmed value and throws KeyNotFoundException
			// for an unknown id.
			get
			{
				string returnValue = default;
				returnValue = elements[ElementId];
				return returnValue;
			}
		}

		public int Count
		{
			get
			{
				int returnValue = default;
				returnValue = elements.Count;
				return returnValue;
			}
		}

		public bool ContainsElement(string ElementId)
		{
			bool returnValue = default;
			returnValue = elements.ContainsKey(ElementId);
			return returnValue;
		}

		/// <summary>
		/// Returns null for an unknown id. Otherwise it returns the value with leading and trailing
		/// spaces and NUL characters removed, except for ids in uppercaseExceptions. The key lookup
		/// itself is case-sensitive; only the exception check upper-cases the id, using
		/// LicensingModule.Culture.
		/// </summary>
		public string GetElement(string ElementId)
		{
			string returnValue = default;
            string[] uppercaseExceptions = {"IAA"};
            if (elements.ContainsKey(ElementId))
            {
                // Elements listed here keep their leading/trailing spaces
                if (Array.IndexOf(uppercaseExceptions, ElementId.ToUpper(LicensingModule.Culture)) > -1)
                {
                    returnValue = elements[ElementId];
                }
                else
                {
                    returnValue = elements[ElementId].Trim(' ', '\0');
                }
            }
            else
            {
                returnValue = null;
            }
			return returnValue;
		}

		// Interface Implementations
		IEnumerator<string> IEnumerable<string>.GetEnumerator()
		{
			// Enumerating a Subfile yields element ids, not their values.
			IEnumerator<string> returnValue = default;
			returnValue = elements.Keys.GetEnumerator();
			return returnValue;
		}

        IEnumerator IEnumerable.GetEnumerator()
		{
			IEnumerator returnValue = default;
			returnValue = elements.Keys.GetEnumerator();
            return returnValue;
		}
        /// <summary>
        /// Gives the subfile type, the raw length and the element count, e.g. ZC - Length:120,
        /// Parsed Fields:15.
        /// </summary>
        public override string ToString()
        {
            return string.Format(LicensingModule.Culture, "{0} - Length:{1}, Parsed Fields:{2}", subfileType, rawSubfile.Length, elements.Count);
        }
	}
}
