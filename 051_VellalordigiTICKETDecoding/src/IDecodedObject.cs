namespace Vellalor.digiTICKET.Decoding
{
	/// <summary>
	/// Anything a decoder makes of a scan (a VIN, a tag, an operator, a registration, ...).
	/// </summary>
	public interface IDecodedObject
	{
	}
}
