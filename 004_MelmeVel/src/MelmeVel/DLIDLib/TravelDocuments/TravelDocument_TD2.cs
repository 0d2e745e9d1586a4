using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.TravelDocuments
{
	/// <summary>This class represents a travel document in the two-line TD2 layout</summary>
	public sealed class TravelDocument_TD2 : TravelDocument
	{

		/// <summary>Second set of optional data</summary>
		private string optional2Record1;

		/// <summary>Check digit for Second set of optional data</summary>
		private byte optional2Check1;

		/// <summary>Check digit for everything between front of MRZ to the end of the 1st check digit</summary>
		private byte masterCheck1;

		/// <summary>This constructor takes the raw 2D barcode data, parses it, and assigns it to the proper properties</summary>
		/// <param name="localDataContents">Raw data from barcode</param>
		/// <exception cref="InvalidFormatException">If the data format doesn't meet the specification</exception>
		/// <exception cref="ParseException">If there was a problem parsing the 2D barcode data</exception>
		internal TravelDocument_TD2(string localDataContents)
		{
            // The record is expected as exactly two lines separated by carriage returns; a
            // trailing CR or a CRLF pair yields an extra element and fails the count check below.
            var dataContents = localDataContents;
            string[] dataLines;
            FieldParser parsedData;

            dataLines = dataContents.Split('\r');

            if (dataLines.Length != 2)
            {
                throw new InvalidFormatException(string.Format(StringTable.iv(8367), dataLines.Length));
            }

			// Format errors raised inside this block pass through unchanged, while any other
			// failure (such as a non-digit check character) is wrapped as a ParseException.
			try
			{
                // --------------- Line 1 ---------------
                if (dataLines[0].Length != 38)
                {
                    // ERROR INVALID FORMAT - wrong length
                    throw new InvalidFormatException(string.Format(StringTable.iv(8458), dataLines[0].Length));
                }

                // FieldParser consumes fields left to right, so the order of the EatNextValue
                // calls must follow the field layout of the line exactly.
                parsedData = new FieldParser(dataLines[0]);

                DocumentCode = parsedData.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                if (StringTable.iv(8058).IndexOf(DocumentCode) <= -1)
                {
                    throw new InvalidFormatException(StringTable.iv(8549));
                }

                ClassCode = parsedData.EatNextValue(1, FieldParser.TrimStyles.TrimBoth);
                IssuerCode = parsedData.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);
                // Whatever is left of the 38 characters after the 5 consumed above is the name
                // field; only the trailing '<' fillers are removed.
                PrimaryIdentifier = parsedData.ParseData.TrimEnd('<');


                // --------------- Line 2 ---------------
                if (dataLines[1].Length != 38)
                {
                    throw new InvalidFormatException(string.Format(StringTable.iv(8644), dataLines[1].Length));
                }

                parsedData = new FieldParser(dataLines[1]);

                IdNumberValue = parsedData.EatNextValue(9, FieldParser.TrimStyles.TrimBoth);
                // byte.Parse throws on a filler or letter here, which surfaces as a ParseException
                // instead of a failed checksum.
                IdNumberCheckDigit = byte.Parse(parsedData.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));
                NationalityCode = parsedData.EatNextValue(3, FieldParser.TrimStyles.TrimBoth);

                BirthdateText = parsedData.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                BirthdateCheckDigit = byte.Parse(parsedData.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));

                GenderCode = parsedData.EatChar();

                ExpirationText = parsedData.EatNextValue(6, FieldParser.TrimStyles.TrimBoth);
                ExpirationCheckDigit = byte.Parse(parsedData.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));

                // After 9+1+3+6+1+1+6+1 = 28 characters, 8 remain for optional data, 1 for its
                // check digit and 1 for the composite check digit, totalling 38. An all-filler
                // optional field may carry a filler check digit, which counts as 0.
                optional2Record1 = parsedData.EatNextValue(8, FieldParser.TrimStyles.TrimBoth);
                optional2Check1 = byte.Parse(parsedData.EatNextValue(1, FieldParser.TrimStyles.TrimBoth).Replace('<', '0'));
                masterCheck1 = byte.Parse(parsedData.EatNextValue(1, FieldParser.TrimStyles.TrimBoth));

            }
            catch (InvalidFormatException)
            {
                throw;
            }
			catch (Exception ex)
			{
                throw new ParseException(StringTable.iv(8735) + ex.Message, ex);
			}
		}

		/// <summary>This returns the type of visa defined in the first line of the 2D barcode data</summary>
		public override TravelDocumentType DocumentType {
			get {
				// Class code values listed here make the document invalid whatever its document
				// code.
				if ((ClassCode == StringTable.iv(5764)) || (ClassCode == StringTable.iv(5767))) {
				    return TravelDocumentType.Invalid;
				}

				if (DocumentCode == StringTable.iv(7873)) {
				    if (ClassCode == StringTable.iv(2577)) {
				        return TravelDocumentType.Invalid;
				    }
				} else if (DocumentCode == StringTable.iv(2543)) {
				    if ((ClassCode == StringTable.iv(5764)) || (ClassCode == StringTable.iv(5767)) || (ClassCode == StringTable.iv(2577))) {
				        return TravelDocumentType.Invalid;
				    }
				}
			    // No combination yields a specific type; anything not rejected above is reported
			    // as Unknown.
			    return TravelDocumentType.Unknown;
			}
		}

		/// <summary>Optional 2nd line data that includes the information about the required arrangement for admission, taken from the visaRequired admission field, of a person holding a nonimmigrant visa.</summary>
		public string Optional {
            get {
                // The raw value keeps its '<' fillers because the composite check digit is
                // computed over it; only this accessor strips them.
                return optional2Record1.TrimEnd('<');
            }
		}

		/// <summary>Returns true if the check digits are not valid.</summary>
		public override bool ChecksumInvalid {
			get {
				try
				{
					if ((base.ChecksumInvalid)) {
						return true;
					}

                    if (!TravelDocument.ValidateCheckDigit(optional2Record1, optional2Check1))
                    {
                        return true;
                    }

					// Now check "Check Digit 2", which is the check of the entire shebang
                    if (!(TravelDocument.ValidateCheckDigit(IdNumberValue + IdNumberCheckDigit + BirthdateText + BirthdateCheckDigit + ExpirationText + ExpirationCheckDigit + optional2Record1 + optional2Check1, masterCheck1)))
					{
						return true;
					}

					return false;
				}
				catch (ParseException)
				{
					return true;
				}
			}
		}
	}

}
