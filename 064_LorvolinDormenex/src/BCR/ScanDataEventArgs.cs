using System;

namespace Lorvolin.Dormenex.BCR
{
    /// <summary>
    /// One barcode read: the bytes the reader returned, copied out of the native buffer.
    /// </summary>
    public class ScanDataEventArgs : EventArgs
    {
        internal ScanDataEventArgs(BarcodeInfo info)
        {
            BinaryData = info.GetBarcodeBinaryData();
            DataLength = info.GetDatalength();
        }

        public byte[] BinaryData { get; private set; }

        public int DataLength { get; private set; }
    }
}
