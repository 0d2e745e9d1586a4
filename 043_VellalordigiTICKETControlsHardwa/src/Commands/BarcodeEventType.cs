/*
 * Declares barcode event type codes, stored as short, with Complete (1) as the only value.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal enum BarcodeEventType : short
    {
        Complete = 1
    }
}
