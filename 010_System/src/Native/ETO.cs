namespace System.Native
{
	public enum ETO
	{
		/// <summary>
		/// Each name has its own platform bit value.
		/// </summary>
		CLIPPED = 0x0004,
		GLYPH_INDEX = 0x0010,
		IGNORELANGUAGE = 0x1000,
		NUMERICSLATIN = 0x0800,
		NUMERICSLOCAL = 0x0400,
		OPAQUE = 0x0002,
		PDY = 0x2000,
		RTLREADING = 0x0080,
	}
}
