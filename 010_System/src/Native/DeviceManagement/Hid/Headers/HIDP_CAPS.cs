/*
 * Gives a collection's usage, the byte length of input, output and feature reports, and
 * per-report-type counts of button caps, value caps and data indices.
 */
using System.Runtime.InteropServices;

namespace System.Native.DeviceManagement.Hid.Headers
{
    internal struct HIDP_CAPS
    {
        public UInt16 Usage;
        public HID_USAGE_PAGE UsagePage;
        public UInt16 InputReportByteLength;
        public UInt16 OutputReportByteLength;
        public UInt16 FeatureReportByteLength;
        /// <summary>
        /// Seventeen reserved UInt16 slots keep the count fields at their native offsets. Resizing
        /// or removing this array shifts every field after it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)] private UInt16[] Reserved;
        public UInt16 NumberLinkCollectionNodes;
        public UInt16 NumberInputButtonCaps;
        public UInt16 NumberInputValueCaps;
        public UInt16 NumberInputDataIndices;
        public UInt16 NumberOutputButtonCaps;
        public UInt16 NumberOutputValueCaps;
        public UInt16 NumberOutputDataIndices;
        public UInt16 NumberFeatureButtonCaps;
        public UInt16 NumberFeatureValueCaps;
        public UInt16 NumberFeatureDataIndices;
    }
}
