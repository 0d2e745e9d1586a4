using System;
using System.Linq;

namespace Vellalor.digiTICKET.Data.Utils
{
	/// <summary>
	/// An address on one line: "123 N Main St S Apt 4, City, ST 12345"; empty parts are left out.
	/// </summary>
	public static class AddressFormatter
	{
		public static string FormatAddress(string streetNumber, string direction, string streetName, string streetSuffix, string postDirection, string secondaryUnit, string secondaryNumber, string city, string state, string zipCode)
		{
			var street = Join(" ", streetNumber, direction, streetName, streetSuffix, postDirection, secondaryUnit, secondaryNumber);
			return Join(", ", street, city, Join(" ", state, zipCode));
		}

		private static string Join(string separator, params string[] parts)
		{
			return string.Join(separator, parts.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
		}
	}
}
