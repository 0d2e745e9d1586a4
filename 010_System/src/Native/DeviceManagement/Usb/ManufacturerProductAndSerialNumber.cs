/*
 * Holds a USB device's manufacturer, product and serial number strings, which only the constructor
 * sets.
 */
namespace System.Native.DeviceManagement.Usb
{
    class ManufacturerProductAndSerialNumber
    {
        public ManufacturerProductAndSerialNumber(string manufacturer, string product, string serialNumber)
        {
            this.Manufacturer = manufacturer;
            this.Product = product;
            this.SerialNumber = serialNumber;
        }

        public string Manufacturer { get; private set; }
        public string Product { get; private set; }
        public string SerialNumber { get; private set; }
    }
}
