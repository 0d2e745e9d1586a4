using System;
using System.ComponentModel.DataAnnotations;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
    /// <summary>
    /// A printer error shown to the user as is.
    /// </summary>
    public class PrinterException : ValidationException
    {
        public PrinterException(string message)
            : base(message)
        {
        }
    }
}
