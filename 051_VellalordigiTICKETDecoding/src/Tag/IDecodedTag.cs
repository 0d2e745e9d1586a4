/*
 * A decoded tag that exposes one string value.
 */
namespace Vellalor.digiTICKET.Decoding.Tag
{
	public interface IDecodedTag : IDecodedObject
	{
		string Value { get; }
	}
}
