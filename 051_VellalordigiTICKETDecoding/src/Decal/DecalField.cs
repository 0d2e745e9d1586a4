/*
 * Field identifiers a decal parse can assign, from Ignore through Tag.
 */
namespace Vellalor.digiTICKET.Decoding.Decal
{
	public enum DecalField
	{
        Ignore,
        DecalNumber,
        StudentId,
        NameFull,
        LastName,
        FirstName,
        Tag
	}
}
