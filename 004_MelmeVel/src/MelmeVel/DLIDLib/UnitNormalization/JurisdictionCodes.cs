using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.UnitNormalization
{

	/// <summary>Represents jurisdiction restrictions or endorsements codes</summary>
	public struct JurisdictionCodes : IEquatable<JurisdictionCodes>
	{

		/// <summary>Empty jurisdiction</summary>
		public static readonly JurisdictionCodes Empty;

		/// <summary>Represents the string of abbreviated codes</summary>
		private string localCodes;

		/// <summary>Represents the normalized description</summary>
		private string localDescription;

		/// <summary>Constructor of object taking only the codes of the line item from the format, and no description</summary>
		/// <param name="codes">Jurisdiction codes that apply to the line item format</param>
		/// <remarks>Assigns empty string to Description</remarks>
		internal JurisdictionCodes(string codes) : this(codes, string.Empty)
		{
		}

		/// <summary>Constructor of object taking code and description of the line item format</summary>
		/// <param name="codes">Jurisdiction codes that apply to the line item format</param>
		/// <param name="description">Description of codes</param>
        internal JurisdictionCodes(string codes, string description) : this()
		{
			// A null codes argument leaves localCodes null; the Like test then runs on null and
			// the Substring branch is not reached.
			string localStrtToParse = codes;
			if (localStrtToParse != null)
				localCodes = codes.Replace(StringTable.iv(5578), "").Trim().Replace(StringTable.iv(10245), "").Trim();
			// When the codes match either of these patterns, only the text from position 1 up to
			// the first closing marker found from position 1 is kept.
			if ((LikeOperator.LikeString(localCodes, StringTable.iv(14241), CompareMethod.Binary) || LikeOperator.LikeString(localCodes, StringTable.iv(14268), CompareMethod.Binary))) {
				localCodes = localCodes.Substring(1, localCodes.IndexOf(StringTable.iv(14281), 1) - 1);
			}
			localDescription = description;
		}

		/// <summary>Codes assigned in the ISO/AAMVA standard</summary>
		public string Codes {
			get { return localCodes; }
		}

		/// <summary>Text description of the above codes associated with the endorsement or restriction</summary>
		public string Description {
			get { return localDescription; }
		}

		/// <summary>Calculates the hash code of the item</summary>
		/// <returns>A numeric hash code</returns>
		public override int GetHashCode()
		{
			// Like Address, the fields are XOR-ed together, so equal codes and description strings
			// cancel to 0.
			int hashCode = 0;
			if (localCodes != null) {
				hashCode = hashCode ^ localCodes.GetHashCode();
			}
			if (localDescription != null) {
				hashCode = hashCode ^ localDescription.GetHashCode();
			}
			return hashCode;
		}


		/// <summary>Compares to jurisdiction codes for equality</summary>
		/// <param name="obj">The object to compare to this instance</param>
		/// <returns>True if they are equal, false otherwise</returns>
		public override bool Equals(object obj)
		{
			if ((obj is JurisdictionCodes)) {
				return Equals((JurisdictionCodes)obj);
			} else {
				return false;
			}
		}


		/// <summary>Compares two jurisdiction codes for equality</summary>
		/// <param name="other">The item to compare to</param>
		/// <returns>True if they are equal, false otherwise</returns>
		public bool Equals(JurisdictionCodes other)
		{
			// Both the codes and the description must match, so equal codes with different
			// descriptions are not equal.
			if (object.Equals(localCodes, other.localCodes) & object.Equals(localDescription, other.localDescription))
				return true;
			else
				return false;
		}

		/// <summary>Compares two jurisdiction codes for equality</summary>
		/// <param name="x">The first object to compare</param>
		/// <param name="y">The second object to compare</param>
		/// <returns>True if they are equal, false otherwise</returns>
		public static bool operator ==(JurisdictionCodes x, JurisdictionCodes y)
		{
			return x.Equals(y);
		}

		/// <summary>Compares two jurisdiction codes for equality</summary>
		/// <param name="x">The first object to compare</param>
		/// <param name="y">The second object to compare</param>
		/// <returns>False if they are equal, true otherwise</returns>
		public static bool operator !=(JurisdictionCodes x, JurisdictionCodes y)
		{
			return ! x.Equals(y);
		}

		/// <summary>Converts the class into its string representation, the description followed by the codes</summary>
		/// <returns>A string representation of the jurisdiction codes</returns>
		public override string ToString()
		{
			// With no codes the fixed placeholder text is returned, even if a description is
			// present.
			if ((string.IsNullOrEmpty(localCodes)))
				return StringTable.iv(14224);
			else if ((string.IsNullOrEmpty(localDescription)))
				return localCodes;
			else
				return localDescription + StringTable.iv(14233) + localCodes + StringTable.iv(14238);
		}
	}
}
