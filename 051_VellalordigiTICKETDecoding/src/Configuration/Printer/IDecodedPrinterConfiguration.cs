/*
 * Read-only printer settings decoded from input: MAC address, PIN, channel and SDP record bytes.
 */
namespace Vellalor.digiTICKET.Decoding.Configuration.Printer
{
	public interface IDecodedPrinterConfiguration : IDecodedConfiguration
	{
		string MacAddress { get; }

		string Pin { get; }

		int Channel { get; }

		byte[] SdpRecord { get; }
	}
}
