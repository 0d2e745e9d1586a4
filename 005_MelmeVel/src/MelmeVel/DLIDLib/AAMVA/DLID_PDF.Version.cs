using DriverLicense;

namespace MelmeVel.DLIDLib.AAMVA
{
    public abstract partial class DLID_PDF
    {
        /// <summary>
        /// Reads the file header from the data itself; the header must carry the AAMVA version
        /// the calling subclass parses.
        /// </summary>
        internal DLID_PDF(string barcodeData, byte aamvaVersion) : this(new DriverLicenseHeader(barcodeData), barcodeData)
        {
            if (Header.AamvaVersion != aamvaVersion)
            {
                throw new InvalidFormatException("The data is AAMVA version " + Header.AamvaVersion.ToString() + ", not " + aamvaVersion.ToString() + ".");
            }
        }
    }
}
