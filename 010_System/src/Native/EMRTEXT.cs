namespace System.Native
{
	// http://msdn.microsoft.com/library/default.asp?url=/library/en-us/gdi/metafile_1xev.asp
	public struct EMRTEXT
	{
		public POINT ptlReference;
		public int nChars;
		/// <summary>
		/// Counted from the start of the enclosing record, not of EMRTEXT.
		/// </summary>
		public int offString;		// The offset to the string
		public int fOptions;
		public RECT rcl;
		public int offDx;			// Optional spacing between character cells
	}
}
