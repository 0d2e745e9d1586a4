/*
 * Byte code for the printer series; only one value is defined.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    enum SeriesCode: byte
    {
        Seven = 0x37,
    }
}
