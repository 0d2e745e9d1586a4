/*
 * Supplies a UsbDeviceProvider with the vendor and product IDs from Rw420Scanner, and creates an
 * Rw420Scanner for each device path it is given.
 */
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Controls.Hardware.Providers.Usb;


namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.Scanning
{
    public class Rw420ScannerProvider : UsbDeviceProvider<IScanner>
    {

        #region Provider Properties

        protected override ushort VendorId
        {
            get { return Rw420Scanner.VENDOR_ID; }
        }

        protected override ushort ProductId
        {
            get { return Rw420Scanner.PRODUCT_ID; }
        }

        #endregion Provider Properties


        #region Implement Abstract Methods

        /// <summary>
        /// Returns a new instance on every call; nothing is cached here.
        /// </summary>
        protected override IScanner CreateDevice(string devicePath)
        {
            return new Rw420Scanner(devicePath);
        }

        #endregion Implement Abstract Methods

    }

}
