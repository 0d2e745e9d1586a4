/*
 * Holds the fixed layout of a HID point-of-sale scan report whose decoded data sits in a 56-byte
 * marshalled array. IsValid and Validate both call TryValidate, which checks the fields in a set
 * order and keeps only the first failure. IsValid discards that failure, while Validate throws it.
 */
using System.Runtime.InteropServices;
using System.Native.DeviceManagement.Hid.Reports;

namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct USB_HID_POS : IHidReportInternal
    {
        public byte ReportId;
        public byte DecodedLength;
        public byte AimSymbologyId0;
        public byte AimSymbologyId1;
        public byte AimSymbologyId2;
        /// <summary>
        /// SizeConst 56 matches the upper bound that TryValidate allows for DecodedLength.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 56)]
        public byte[] DecodedData;
        public byte HandHeldProdSymbologyId;
        public byte Reserved;
        public byte DecodedDataContinued;

        public bool IsValid
        {
            get
            {
                Exception error;
                return TryValidate(out error);
            }
        }

        public void Validate()
        {
            Exception error;
            if (!TryValidate(out error))
            {
                throw error;
            }
        }

        bool TryValidate(out Exception error)
        {
            error = null;
            // The checks run in order, and only the first one to fail sets error. For example,
            // ReportId 2 with DecodedLength 0 gives "Invalid DecodedLength" before the data and
            // symbology checks run.
            if (ReportId != 2)
            {
                error = new FormatException("Invalid ReportId");
            }
            else if (DecodedLength == 0 || DecodedLength > 56)
            {
                error = new FormatException("Invalid DecodedLength");
            }
            else if (DecodedData == null)
            {
                error = new FormatException("DecodedData is null");
            }
            else if (DecodedData.Length < DecodedLength)
            {
                error = new FormatException("DecodedData is shorter than DecodedLength");
            }
            else if (!AimSymbologyIdValidator.IsValid((char)AimSymbologyId0, (char)AimSymbologyId1, (char)AimSymbologyId2))
            {
                error = new FormatException("Invalid AIM sybology");
            }

            return error == null;
        }
    }
}
