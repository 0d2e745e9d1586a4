using System;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning
{
    /// <summary>
    /// The bytes a scanner read, or the error that ended the read.
    /// </summary>
    public class DataScannedEventArgs : ResultEventArgs<byte[]>
    {
        public DataScannedEventArgs(byte[] result, Exception error)
            : base(result, error)
        {
        }
    }
}
