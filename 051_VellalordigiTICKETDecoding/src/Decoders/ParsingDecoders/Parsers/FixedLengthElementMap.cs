namespace Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers
{
	/// <summary>
	/// Maps the characters from Index, Length long, to DecodedName; a map without a decoded name
	/// only takes up its width (FixedLengthParser).
	/// </summary>
	internal class FixedLengthElementMap : ElementMap, IFixedLengthElementMap
	{
		public FixedLengthElementMap(string decodedName, int index, int length, ElementType elementType = ElementType.Text)
			: base(null, decodedName, elementType)
		{
			Index = index;
			Length = length;
		}

		public int Index { get; set; }

		public int Length { get; set; }

		public bool IsCapturing
		{
			get { return !string.IsNullOrEmpty(DecodedName); }
		}
	}
}
