using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.UnitNormalization
{

	/// <summary>Represents a height value in the devices native format, Metric Centimeters</summary>
    public struct Height : IEquatable<Height>
	{

		/// <summary>Store conversion values for inches to cm</summary>
		private const double CmConversion = 2.54;


		/// <summary>Height in cm</summary>
		private double height;


		/// <summary>Empty height</summary>
		public static readonly Height Empty;

		/// <summary>Invalid height</summary>
		public static readonly Height Invalid = new Height(double.NaN);

		/// <summary>Constructor for class, takes a string value and parses it, expected formats are like that on Texas license of 5-08 or 05-08</summary>
		/// <param name="heightStr">String representation of a height</param>
		/// <param name="units">Units the value is expressed in</param>
		/// <exception cref="System.ArgumentException">If the new height can't be parsed, or the value is out of the range of an integer</exception>
		internal Height(string heightStr, ChannelKind units = ChannelKind.Unspecified) : this()
		{
            // Try US/UK Version like 5-04, 5-03 (5 Feet, 4 Inches)
			if (LikeOperator.LikeString(heightStr, StringTable.iv(13766), CompareMethod.Binary) || LikeOperator.LikeString(heightStr, StringTable.iv(13781), CompareMethod.Binary)) {
				// The leading digits are read as feet, so this branch handles single- or two-digit
				// feet, e.g. "5-08" or "05-08" gives (60 + 8) × 2.54 = 172.72 cm.
				int sepIndex = Array.FindIndex(heightStr.ToCharArray(), c => !char.IsDigit(c));
				double pFeet = double.Parse(heightStr.Substring(0, sepIndex), SharedState.Culture) * 12;
				// Skipping the feet digits and the separator leaves the inches text.
				double pInches = double.Parse(heightStr.Substring(sepIndex + 1), SharedState.Culture);

				height = ((double)(pFeet + pInches)) * CmConversion;
			}
            // Try to parse a number
			else if (Versioned.IsNumeric(heightStr)) {
				double dVal = double.Parse(heightStr, SharedState.Culture);
				switch (units) {
					case ChannelKind.Cm:
						height = dVal;
						break;
					case ChannelKind.Inches:
						// Numbers of 0 through 84 are read as inches; 85 through 214 look like
						// centimetres and are rejected when inches were asked for.
						if (dVal >= 0 && dVal <= 84) {
							height = dVal * CmConversion;
						} else if (dVal >= 85 && dVal <= 214) {
							throw new ArgumentException(string.Format(SharedState.Culture, StringTable.iv(13794), heightStr, StringTable.iv(13865)));
						} else if (dVal >= 215 && dVal <= 999 && heightStr.Length == 3) {
							// This checks the last two digits, so values such as "515" are
							// rejected because 15 inches is not valid.
							int inchPart = int.Parse(heightStr.Substring(1), SharedState.Culture);
							if (inchPart < 0 || inchPart > 11) {
								throw new ArgumentException(string.Format(SharedState.Culture, StringTable.iv(13794), heightStr, StringTable.iv(13946)));
							}
							height = (double.Parse(Conversions.ToString(heightStr[0]), SharedState.Culture) * 12 + double.Parse(heightStr.Substring(1, 2), SharedState.Culture)) * CmConversion;
						}
						// Non-integer values or values above 999 fall through without an error and
						// leave the height at 0.
						break;
					case ChannelKind.FeetInches:
						// A two-character value has a character inserted at position 1 so it takes
						// the same three-character layout as the rest.
						if (heightStr.Length == 2) {
							heightStr = heightStr.Insert(1, StringTable.iv(10245));
						}
						if (heightStr.Length != 3) {
							throw new ArgumentException(string.Format(SharedState.Culture, StringTable.iv(13794), heightStr, StringTable.iv(14024) + units.ToString() + StringTable.iv(2916)));
						}
						int feetInchPart = int.Parse(heightStr.Substring(1), SharedState.Culture);
						if (feetInchPart >= 0 && feetInchPart <= 11) {
							int iFeet = checked(int.Parse(Conversions.ToString(heightStr[0]), SharedState.Culture) * 12);
							int iInches = int.Parse(heightStr.Substring(1, 2), SharedState.Culture);
							height = checked(iFeet + iInches) * CmConversion;
						} else if (string.Compare(heightStr.Substring(0, 1), StringTable.iv(10245), false) == 0) {
							height = int.Parse(heightStr.Substring(1), SharedState.Culture) * CmConversion;
						} else {
							throw new ArgumentException(string.Format(SharedState.Culture, StringTable.iv(13794), heightStr, StringTable.iv(13987) + units.ToString() + StringTable.iv(2916)));
						}
						break;
					case ChannelKind.Unspecified:
						// Without units, the range decides: 0–84 is inches, 85–214 is centimetres,
						// and 215–999 is packed feet and inches.
						if (dVal >= 0 && dVal <= 84) {
							height = dVal * CmConversion;
						} else if (dVal >= 85 && dVal <= 214) {
							height = dVal;
						} else if (dVal >= 215 && dVal <= 999 && heightStr.Length == 3) {
							int inchPart = int.Parse(heightStr.Substring(1), SharedState.Culture);
							if (inchPart < 0 || inchPart > 11) {
								throw new ArgumentException(string.Format(SharedState.Culture, StringTable.iv(13794), heightStr, StringTable.iv(14065)));
							}
							height = (double.Parse(Conversions.ToString(heightStr[0]), SharedState.Culture) * 12 + double.Parse(heightStr.Substring(1, 2), SharedState.Culture)) * CmConversion;
						}
						break;
					default:
						throw new ArgumentException(StringTable.iv(14126) + units.ToString());
				}
			}
            // Try to parse a string in CM, or Inches unspecified
			else if (! string.IsNullOrEmpty(heightStr)) {
				// The value is upper-cased before the unit suffix check, although the suffix
				// comparisons also ignore case.
				heightStr = heightStr.ToUpper(SharedState.Culture);
				if (heightStr.EndsWith(StringTable.iv(14163), StringComparison.OrdinalIgnoreCase)) {
					switch (units) {
						case ChannelKind.Unspecified:
						case ChannelKind.Inches:
							// The last two characters are dropped as the unit suffix, and the
							// rest, with trailing spaces trimmed, is parsed as inches.
							double pInches = double.Parse(Strings.Left(heightStr, heightStr.Length - 2).TrimEnd(), SharedState.Culture);
							height = pInches * CmConversion;
							break;
						default:
							throw new ArgumentException(StringTable.iv(14126) + units.ToString());
					}
				} else if (heightStr.EndsWith(StringTable.iv(14168), StringComparison.OrdinalIgnoreCase)) {
					switch (units) {
						case ChannelKind.Unspecified:
						case ChannelKind.Cm:
							height = double.Parse(Strings.Left(heightStr, heightStr.Length - 2).TrimEnd(), SharedState.Culture);
							break;
						default:
							throw new ArgumentException(StringTable.iv(14126) + units.ToString());
					}
				} else {
					// A non-numeric value without a recognised suffix is rejected; null or empty
					// input leaves the height at 0 instead of throwing.
					throw new ArgumentException(string.Format(SharedState.Culture, StringTable.iv(13794), heightStr, StringTable.iv(14173)));
				}
			}
		}

		/// <summary>Constructor for private use, sets the height in metric to the value passed</summary>
		/// <param name="cmValue">Height in metric</param>
		private Height(double cmValue) : this()
		{
			height = cmValue;
		}

		/// <summary>Returns the height in inches, rounded to a whole number</summary>
		public int Inches {
			// Dividing by 2.54 recovers inches, e.g. 172.72 cm gives 68.
			get { return checked((int)Math.Round(height / CmConversion)); }
		}

		/// <summary>Returns the height in centimeters, rounded to a whole number</summary>
		public int Cm {
			get { return checked((int)Math.Round(height)); }
		}

		/// <summary>Returns the height in feet and inches, with the inches rounded to a quarter inch</summary>
		public string Imperial {
			get {
				// The inches are split into a whole part and a fraction so the fraction can be
				// snapped to a quarter inch.
				double intInches = Math.Floor(height / CmConversion);
				double extraInches = height / CmConversion - intInches;

				// Fractions under 0.125 round down; gaps such as 0.8755 fall outside every band
				// and are also dropped.
				if (extraInches >= 0.876 && extraInches <= 1.0) {
					intInches += 1;
				} else if (extraInches >= 0.626 && extraInches <= 0.875) {
					intInches += 0.75;
				} else if (extraInches >= 0.376 && extraInches <= 0.625) {
					intInches += 0.5;
				} else if (extraInches >= 0.125 && extraInches <= 0.375) {
					intInches += 0.25;
				}

				// Rounding up can reach a whole foot, e.g. 71.9 inches snaps to 72 and prints as 6
				// feet 0 inches.
				int safeFeet = checked((int)Math.Round(Math.Floor(intInches / 12)));
				double safeInches = intInches % 12;

				return string.Format(SharedState.Culture, StringTable.iv(13703), safeFeet, safeInches);
			}
		}

		/// <summary>Converts the height into meters</summary>
		public decimal Meters {
			get {
				// For example 172.72 cm becomes 1.7272 m, then 1.73 after rounding to two places.
				decimal oVal = new decimal(height / 100d);
				return decimal.Round(oVal, 2);
			}
		}

		/// <summary>Returns the hashcode of the height value as an integer</summary>
		public override int GetHashCode()
		{
			int hashCode = 0;
			hashCode = hashCode ^ height.GetHashCode();

			return hashCode;
		}


		/// <summary>Compares to height values for equality</summary>
		/// <param name="other">A height to compare to</param>
		/// <returns>True of the heights are equal, false otherwise</returns>
		public bool Equals(Height other)
		{
		    // Equal if both are nan
			if (double.IsNaN(height) & double.IsNaN(other.height)) {
                return true;
            } else {
                return height == other.height;
            }

		}


		/// <summary>Compares two height values with == operator</summary>
		/// <param name="x">Height 1, or the LHS operatand</param>
		/// <param name="y">Height 2, or the RHS operand</param>
		/// <returns>True if they are equal, false otherwise</returns>
		public static bool operator ==(Height x, Height y)
		{
			return x.Equals(y);
		}

		/// <summary>Compares two height values with != operator</summary>
		/// <param name="x">Height 1, or the LHS operand</param>
		/// <param name="y">Height 2, or the RHS operand</param>
		/// <returns>False if they are equal, true otherwise</returns>
		public static bool operator !=(Height x, Height y)
		{
			return !x.Equals(y);
		}

		/// <summary>Converts a height into a string representation using a standard two different normalizations</summary>
		/// <returns>A normalized string value in imperial and metric</returns>
		public override string ToString()
		{
			// NaN and zero get fixed texts of their own, so an unparsed or empty height is never
			// shown as 0 m.
			if ((double.IsNaN(height))) {
                return StringTable.iv(13751);
            } else if (height == 0.0) {
                return StringTable.iv(4903);
            } else {
                return string.Format(SharedState.Culture, StringTable.iv(13730), Meters, Imperial);
            }
		}
	}
}
