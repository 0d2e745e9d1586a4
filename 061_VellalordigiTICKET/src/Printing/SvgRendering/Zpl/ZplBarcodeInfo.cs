using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Printing.SvgCommands;

namespace Vellalor.digiTICKET.Printing.SvgRendering.Zpl
{
    /// <summary>
    /// The ZPL field parameters printed with each barcode symbology, in the order its command
    /// takes them: Code39 check digit, interpretation line, line above; Code93 and Code128
    /// interpretation line, line above, check digit (and Code128's mode); PDF417 security level,
    /// columns, rows, truncation. Empty columns and rows let the printer size the symbol.
    /// </summary>
    internal class ZplBarcodeInfo
    {
        private static readonly Dictionary<BarcodeSymbology, ZplBarcodeInfo> _Infos = new Dictionary<BarcodeSymbology, ZplBarcodeInfo>
        {
            { BarcodeSymbology.Code39, new ZplBarcodeInfo("N", "Y", "N") },
            { BarcodeSymbology.Code93, new ZplBarcodeInfo("Y", "N", "N") },
            { BarcodeSymbology.Code128, new ZplBarcodeInfo("Y", "N", "N", "N") },
            { BarcodeSymbology.CodePdf417, new ZplBarcodeInfo("0", "", "", "N") },
        };

        private ZplBarcodeInfo(params string[] parameters)
        {
            Parameters = parameters;
        }

        public IEnumerable<string> Parameters { get; private set; }

        public static ZplBarcodeInfo GetPrinterZplBarcodeInfo(BarcodeSymbology symbology)
        {
            ZplBarcodeInfo result;
            if (!_Infos.TryGetValue(symbology, out result))
            {
                throw new InvalidOperationException(string.Format("No ZPL barcode for \"{0}\"", symbology));
            }
            return result;
        }
    }
}
