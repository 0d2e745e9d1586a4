using System;
using System.Text;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using App;

namespace MelmeVel.DLIDLib.UnitNormalization
{

	/// <summary>Represents an address</summary>
	public struct Address : IEquatable<Address>
	{

		/// <summary>Instance of empty address</summary>
		public static readonly Address Empty;

		/// <summary>First address line</summary>
		public string Address1;

		/// <summary>Second address line</summary>
		public string Address2;

		/// <summary>City</summary>
		public string City;

		/// <summary>State</summary>
		public string State;

		/// <summary>Zip code, with or without trailing +4 designation</summary>
		public string ZipCode;

		/// <summary>Country of address</summary>
		public string Country;

		/// <summary>
		/// Fields are stored as given first; the steps below then normalize only specific
		/// State/Country combinations.
		/// </summary>
		public Address(string Address1, string Address2, string City, string State, string ZipCode, string Country) : this()
		{
			this.Address1 = Address1;
			this.Address2 = Address2;
			this.City = City;
			this.State = State;
			this.ZipCode = ZipCode;
			this.Country = Country;

			// Country is compared case-sensitively; the postal code is split out only when State
			// is non-empty and ZipCode is empty.
			if (string.Compare(Country, StringTable.iv(13653), false) == 0) {
				if (! string.IsNullOrEmpty(State) && string.IsNullOrEmpty(ZipCode)) {
					if (LikeOperator.LikeString(State, StringTable.iv(13666), CompareMethod.Binary)) {
						// The last 7 characters of State become the postal code, and State loses
						// its last 8 (the code plus one separator character).
						this.ZipCode = Strings.Right(State, 7);
						this.State = this.State.Substring(0, this.State.Length - 8).TrimEnd(' ');
					}
				}
			}

			// The comparisons use the raw State argument, so a State rewritten by the split above
			// is not re-tested here.
			if ((string.Compare(State, StringTable.iv(13685), false) == 0 || string.Compare(State, StringTable.iv(13690), false) == 0)) {
				if ((! string.IsNullOrEmpty(this.Address2))) {
					// Address2 is cleared when it only repeats the city/state line, so ToString
					// does not print it twice.
					if (this.Address2.StartsWith(this.City + StringTable.iv(2557) + this.State)) {
						this.Address2 = null;
					}
				}
			}

			if ((string.Compare(State, StringTable.iv(13695), false) == 0) & (string.Compare(this.Address2, StringTable.iv(13700), false) == 0)) {
				this.Address2 = "";
			}
		}

		/// <summary>Calculates the hashcode for an address</summary>
		/// <returns>A hashcode integer</returns>
		public override int GetHashCode()
		{
			// Fields are XOR-ed together, so null fields contribute nothing and swapping two
			// equal-valued fields gives the same hash.
			int hashCode = 0;
			if (Address1 != null) {
				hashCode = hashCode ^ Address1.GetHashCode();
			}
			if (Address2 != null) {
				hashCode = hashCode ^ Address2.GetHashCode();
			}
			if (City != null) {
				hashCode = hashCode ^ City.GetHashCode();
			}
			if (State != null) {
				hashCode = hashCode ^ State.GetHashCode();
			}
			if (ZipCode != null) {
				hashCode = hashCode ^ ZipCode.GetHashCode();
			}
			if (Country != null) {
				hashCode = hashCode ^ Country.GetHashCode();
			}
			return hashCode;
		}


		/// <summary>Compares if two addresses are equal</summary>
		/// <param name="other">Comparison address to the one passed</param>
		/// <returns>True if both are equal, false otherwise</returns>
		public bool Equals(Address other)
		{
			// Comparison is ordinal and case-sensitive via string equality; null and empty are
			// treated as different values.
			if (! object.Equals(Address1, other.Address1))
				return false;
			else if (! object.Equals(Address2, other.Address2))
				return false;
			else if (object.Equals(City, other.City) & object.Equals(State, other.State) & object.Equals(ZipCode, other.ZipCode) & object.Equals(Country, other.Country))
				return true;
			else
				return false;
		}


		/// <summary>Compares if two addresses are equal using == operator</summary>
		/// <param name="x">First address</param>
		/// <param name="y">Second address</param>
		/// <returns>True if addresses are the same, false otherwise</returns>
		public static bool operator ==(Address x, Address y)
		{
			return x.Equals(y);
		}

		/// <summary>Compares if two addresses are not equal using != operator</summary>
		/// <param name="x">First address</param>
		/// <param name="y">Second address</param>
		/// <returns>True if addresses are not the same, false otherwise</returns>
		public static bool operator !=(Address x, Address y)
		{
			return !x.Equals(y);
		}

		/// <summary>Converts the address into its string representation, in block paragraph form</summary>
		/// <returns>A string representation of the address</returns>
		public override string ToString()
		{
			StringBuilder localToString = new StringBuilder();
			localToString.Append(Address1);

			if ((! string.IsNullOrEmpty(Address2)))
				localToString.Append(StringTable.iv(13648) + Address2);

			// The city/state/zip line is printed only if at least one of the three is non-empty.
			if ((! string.IsNullOrEmpty(City + State + ZipCode)))
				localToString.Append(StringTable.iv(13648) + City + StringTable.iv(2557) + State + StringTable.iv(2549) + ZipCode);

			if ((! string.IsNullOrEmpty(Country)))
				localToString.Append(StringTable.iv(13648) + Country);

			return localToString.ToString();
		}
	}
}
