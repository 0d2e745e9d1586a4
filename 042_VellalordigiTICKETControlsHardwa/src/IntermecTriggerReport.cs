/*
 * Builds the trigger report value from raw bytes. The data is sized to the descriptor's ReportSize
 * and the byte at index 1 is set to 0x02. The result is then copied into the array that Value
 * returns.
 */
using System;
using System.Collections.Generic;

using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.DeviceManagement.Hid.Reports;
using System.Native.DeviceManagement.Hid.HidCollections;

namespace Vellalor.digiTICKET.Controls.Hardware.Intermec.FZM1
{
    internal class IntermecTriggerReport
        : HidReportBase
    {
        #region Fields (1)

        private byte[] _Value;

        #endregion Fields

        #region Properties (4)

        public override bool Continue
        {
            get
            {
                return false;
            }
        }

        public override Usage Usage
        {
            get
            {
                return ReportUsage;
            }
        }

        public override byte[] Value
        {
            get
            {
                return _Value;
            }
        }

        /// <summary>
        /// A new Usage on page BARCODE_SCANNER with usage 20 is created on each call; the report
        /// provider and the dummy scanner's Start use this same pair.
        /// </summary>
        internal static Usage ReportUsage { get { return new Usage((ushort)HID_USAGE_PAGE.BARCODE_SCANNER, 20); } }

        #endregion Properties

        #region Constructors (1)

        public IntermecTriggerReport(byte[] data, IHidReportDescriptor reportDescriptor)
            : base(data, reportDescriptor)
        {
            // Example: 3 input bytes with ReportSize 8 give 8 bytes, the first three kept and the
            // rest zero, then index 1 becomes 0x02; longer input is cut to ReportSize.
            Array.Resize(ref data, reportDescriptor.ReportSize);

            data[0x01] = 0x02;

            _Value = new byte[data.Length];
            data.CopyTo(_Value, 0);
        }

        #endregion Constructors
    }
}
