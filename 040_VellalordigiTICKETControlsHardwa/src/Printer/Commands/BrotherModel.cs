/*
 * Byte model codes; RjGenericPrinterProvider switches on these to pick a printer class.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Brother.Printer.Commands
{
    enum BrotherModel: byte
    {
        Rj4030 = 0x31,
        Rj4040 = 0x32,
        Rj3050 = 0x33,
        Rj4030Ai = 0x35,
        Rj4230 = 0x43
    }
}
