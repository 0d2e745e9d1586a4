/*
 * Byte code for the manufacturer; only one value is defined.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    enum ManufacturerCode: byte
    {
        Brother = 0x42,
    }
}
