/*
 * A decoded height given as whole centimetres and whole inches.
 */
namespace Vellalor.digiTICKET.Decoding.Person
{
	public interface IDecodedHeight : IDecodedObject
	{
		int Cm { get; }
		int Inches { get; }
	}
}
