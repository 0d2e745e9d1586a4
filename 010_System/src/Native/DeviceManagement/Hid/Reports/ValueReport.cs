/*
 * Holds its own copy of the raw bytes, so later changes to the caller's array do not alter Value.
 * It never asks to continue and always reports one fixed usage.
 */
using System.Native.DeviceManagement.Hid.HidCollections;


namespace System.Native.DeviceManagement.Hid.Reports
{
    public class ValueReport : HidReportBase
    {
        private byte[] _Value;

        public ValueReport(byte[] data, IHidReportDescriptor reportDescriptor) : base(data, reportDescriptor)
        {
            _Value = new byte[data.Length];

            data.CopyTo(_Value, 0);
        }

        public override bool Continue => false;

        public override Usage Usage => ReportUsage;

        public override byte[] Value => _Value;

        /// <summary>
        /// A new Usage is built on every read.
        /// </summary>
        internal static Usage ReportUsage => new Usage(0xFF66, 0x001);
    }
}
