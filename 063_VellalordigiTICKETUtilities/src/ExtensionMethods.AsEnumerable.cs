using System.Collections.Generic;

namespace Vellalor.digiTICKET.Utilities
{
	public static partial class ExtensionMethods
	{
		/// <summary>
		/// The value as a sequence of one item.
		/// </summary>
		public static IEnumerable<T> AsEnumerable<T>(this T value)
		{
			return new[] { value };
		}
	}
}
