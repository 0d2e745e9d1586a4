/*
 * Reduces text and whole byte arrays to the printer's own Write of a buffer, offset and count.
 */
namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
    public static class PrinterExtends
    {
        /// <summary>
        /// Writes the text in the printer's encoding.
        /// </summary>
        public static void Write(this IPrinter printer, string value)
        {
            // Text goes through the byte-array overload below, so both end in one full-length
            // write.
            printer.Write(printer.Encoding.GetBytes(value));
        }

        public static void Write(this IPrinter printer, byte[] value)
        {
            printer.Write(value, 0, value.Length);
        }
    }
}
