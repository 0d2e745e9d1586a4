namespace System
{
	/// <summary>
	/// The Enum helpers the decoders use under their Compact Framework names.
	/// </summary>
	internal static class EnumCF
	{
		public static Array GetValues(Type enumType)
		{
			return Enum.GetValues(enumType);
		}

		/// <summary>Case-insensitive name or number of a member of T.</summary>
		public static bool TryParse<T>(string value, out T result) where T : struct
		{
			return Enum.TryParse(value, true, out result) && Enum.IsDefined(typeof(T), result);
		}
	}
}
