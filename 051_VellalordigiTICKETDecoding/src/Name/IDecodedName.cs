/*
 * A decoded personal name: title, first, middle, last and suffix strings.
 */
namespace Vellalor.digiTICKET.Decoding.Name
{
	public interface IDecodedName : IDecodedObject
	{
		string Title { get; }

		string FirstName { get; }

		string MiddleNames { get; }

		string LastName { get; }

		string Suffix { get; }
	}
}
