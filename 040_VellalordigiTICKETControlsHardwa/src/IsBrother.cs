/*
 * Supplies a validity provider whose IsValid is always true; RjGenericPrinterProvider's attribute
 * names it.
 */
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Controls.Hardware.Printer;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Hardware.Brother
{
    class IsBrother : IIsValidProvider
    {
        public bool IsValid => true;
    }
}
