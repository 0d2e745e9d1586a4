/*
 * A decoded weight given as whole kilograms and whole pounds.
 */
namespace Vellalor.digiTICKET.Decoding.Person
{
	public interface IDecodedWeight : IDecodedObject
	{
		int Kg { get; }
		int Lbs { get; }
	}
}
