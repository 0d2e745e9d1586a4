using System;
using Vellalor.digiTICKET.Utilities;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning
{
    /// <summary>
    /// A reader of barcodes or magnetic stripes. A polling scanner reads once per Start; a
    /// listening one reads until Stop. Each read arrives through DataScanned.
    /// </summary>
    public interface IScanner : IHardwareDevice, INamed, IComparable<IScanner>
    {
        bool MustPoll { get; }

        bool IsListening { get; }

        event EventHandler<DataScannedEventArgs> DataScanned;

        void Start();

        void Stop();
    }
}
