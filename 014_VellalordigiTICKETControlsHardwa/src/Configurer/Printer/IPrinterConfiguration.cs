/*
 * Read-only settings for reaching a printer: address, PIN, channel and SDP record bytes.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Configurer.Printer
{
	public interface IPrinterConfiguration
	{
		string MacAddress { get; }
		string Pin { get; }
		int Channel { get; }
		byte[] SdpRecord { get; }
	}
}
