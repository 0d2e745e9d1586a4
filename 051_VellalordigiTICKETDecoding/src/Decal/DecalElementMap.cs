using System;

#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif
using Vellalor.digiTICKET.Decoding.Decoders;
using Vellalor.digiTICKET.Decoding.Decoders.ParsingDecoders.Parsers;

namespace Vellalor.digiTICKET.Decoding.Decal
{
	/// <summary>
	/// A specific implementation of the <see cref="IElementMap"/> interface for use
	/// with <see cref="ParsingDecoder"/> and Decal values located on driver's licenses.
	/// </summary>
	internal class DecalElementMap : RegExElementMap
	{
		public DecalElementMap(string encodedName, DecalField registrationField)
			: this(encodedName, GetEncodedElementType(registrationField), registrationField)
		{ }

		public DecalElementMap(ElementType infoType, DecalField registrationField)
			: this(null, infoType, registrationField)
		{ }

		public DecalElementMap(string encodedName, ElementType elementType, DecalField registrationField)
			: base(encodedName, registrationField != DecalField.Ignore ? registrationField.ToString() : null, elementType)
		{ }

		private static ElementType GetEncodedElementType(DecalField decalField)
		{
			switch (decalField)
			{
				case DecalField.Ignore:
					return ElementType.Text;
				case DecalField.DecalNumber:
					return ElementType.Text;
				case DecalField.StudentId:
					return ElementType.Text;
				case DecalField.NameFull:
					return ElementType.Text;
				case DecalField.LastName:
				case DecalField.FirstName:
					return ElementType.Text;
				case DecalField.Tag:
					return ElementType.Text;
				default:
					throw new ArgumentOutOfRangeException("decalField");
			}
		}
	}
}
