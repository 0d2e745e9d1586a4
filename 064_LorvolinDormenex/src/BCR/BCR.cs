/*
 * Declares the barcode-reader types: an internal device record shaped for native marshalling, and
 * public enums for the scanner kind and the decoded symbology.
 */
using System.Runtime.InteropServices;

using Lorvolin.Dormenex.Device;
using Lorvolin.Dormenex.Internal;

namespace Lorvolin.Dormenex.BCR
{
    /// <summary>
    /// A struct without a layout attribute is laid out sequentially, so the field order here sets
    /// the order in the marshalled record. deviceName crosses as a pointer to a narrow ANSI string.
    /// </summary>
    internal struct BarcodeDevice
    {
        public int index;
        public int barcodeType;
        [MarshalAs(UnmanagedType.LPStr)]
        public string deviceName;
    };

    public enum ScannerType
    {
        BarcodeType_1D              = 0,
        BarcodeType_2D              = 1, 
        BarcodeType_Camera          = 2
    }

    /// <summary>
    /// Every member has an explicit number, with 0 for unknown. A new member must take an unused
    /// number.
    /// </summary>
    public enum Symbology
    {
        Symbology_Unknown           = 0, 
        Symbology_Code39            = 1,
        Symbology_Codabar           = 2,
        Symbology_Code128           = 3,
        Symbology_Discrete2of5      = 4,
        Symbology_Interleaved2of5   = 5,
        Symbology_Code93            = 6,
        Symbology_UPCA              = 7,
        Symbology_UPCE0             = 8,
        Symbology_EAN8              = 9,
        Symbology_EAN13             = 10,
        Symbology_MSI               = 11,
        Symbology_EAN128            = 12,
        Symbology_UPCE1             = 13,
        Symbology_RSSLimited        = 14,
        Symbology_RSS14             = 15,
        Symbology_RSSExpanded       = 16,
        Symbology_IATA2of5          = 17,
        Symbology_TriopticCode39    = 18,
        Symbology_BooklandEAN       = 19,
        Symbology_CouponCode        = 20,
        Symbology_Code11            = 21,
        Symbology_Telepen           = 22,
        Symbology_Aztec             = 23,
        Symbology_Codablock         = 24,
        Symbology_DataMatrix        = 25,
        Symbology_GS1Composite      = 26,
        Symbology_MaxiCode          = 27,
        Symbology_PDF417            = 28,
        Symbology_PlesseyCode       = 29,
        Symbology_QRCode            = 30
    }
}
