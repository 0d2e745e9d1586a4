/*
 * A plain settable holder for decoded printer settings, exposed to callers through the read-only
 * IDecodedPrinterConfiguration.
 */
namespace Vellalor.digiTICKET.Decoding.Configuration.Printer
{
    class DecodedPrinterConfiguration : IDecodedPrinterConfiguration
    {
        public string MacAddress { get; set; }
        public string Pin { get; set; }
        public int Channel { get; set; }
        public byte[] SdpRecord { get; set; }
    }
}
