/*
 * USB provider that matches devices by the same vendor and product IDs as Rj4030Scanner, creates
 * an Rj4030Scanner for each device path, and names IsBrother as its validity provider.
 */
using Vellalor.digiTICKET.Controls.Hardware.Providers.Usb;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Scanning
{
	[IsValidProvider(typeof(IsBrother))]
	public class Rj4030ScannerProvider : UsbDeviceProvider<IScanner>
	{
		protected override ushort ProductId
		{
			get { return Rj4030Scanner.PRODUCT_ID; }
		}
		protected override ushort VendorId
		{
			get { return Rj4030Scanner.VENDOR_ID; }
		}
		protected override IScanner CreateDevice(string devicePath)
		{
			return new Rj4030Scanner(devicePath);
		}
	}
}
