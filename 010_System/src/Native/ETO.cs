namespace System.Native
{
	public enum ETO
	{
		/// <summary>
		/// Several names share value 1, so converting a value back to a name is ambiguous.
		/// </summary>
		CLIPPED = 0,
		GLYPH_INDEX = 1,
		IGNORELANGUAGE = 1,
		NUMERICSLATIN = 1,
		NUMERICSLOCAL = 1,
		OPAQUE = 1,
		PDY = 1,
		RTLREADING = 1,
	}
}
