using System;
using System.Text;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Printer
{
    /// <summary>
    /// A printer reached as a byte stream. Name is the printer's kind, which renderers match;
    /// PrinterName is the device's own name.
    /// </summary>
    public interface IPrinter : IHardwareDevice, INamed, IComparable<IPrinter>
    {
        Encoding Encoding { get; }

        string PrinterName { get; }

        bool IsOpen { get; }

        void Open();

        void Close();

        int Read(byte[] buffer, int offset, int count);

        void Write(byte[] buffer, int offset, int count);
    }
}
