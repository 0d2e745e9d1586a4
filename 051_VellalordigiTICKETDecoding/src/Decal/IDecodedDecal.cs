/*
 * Decoded decal data: the holder's decoded name plus decal number, student ID and tag.
 */
using Vellalor.digiTICKET.Decoding.Name;

namespace Vellalor.digiTICKET.Decoding.Decal
{
	public interface IDecodedDecal : IDecodedObject
	{
		IDecodedName Name { get; }

        string DecalNumber { get; }

		string StudentId { get; }

        string Tag { get; }
	}
}
