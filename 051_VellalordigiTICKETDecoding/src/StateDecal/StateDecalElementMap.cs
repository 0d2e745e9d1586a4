using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.StateDecal
{
	/// <summary>
	/// A fixed-position state decal field; Ignore maps only take up their width.
	/// </summary>
	internal class StateDecalElementMap : FixedLengthElementMap
	{
		public StateDecalElementMap(StateDecalField field, int index, int length)
			: base(field != StateDecalField.Ignore ? field.ToString() : null, index, length)
		{
		}
	}
}
