/*
 * Two command types, Ez and Lp, numbered 0 and 1.
 */
namespace Vellalor.digiTICKET.Printing.SvgRendering.ONeil4te.PrintedObjects.Commands
{
    internal enum CommandType
    {
        Ez = 0,
        Lp = 1,
    }
}
