/*
 * Mirrors the HID parser's link collection node for interop and adds helpers that pick
 * per-report-type counts out of HIDP_CAPS. The node struct keeps the native bit fields in one uint
 * and exposes them through computed properties. The extension methods let code that handles Input,
 * Output and Feature reports alike size its capability arrays with one call.
 */
namespace System.Native.DeviceManagement.Hid.Headers
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Pack = 1 leaves no padding, so byte offsets follow the declared field order exactly; Parent,
    /// NextSibling and FirstChild are indices into the node array the parser fills.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct HIDP_LINK_COLLECTION_NODE
    {
        public ushort LinkUsage;
        public HID_USAGE_PAGE LinkUsagePage;
        public ushort Parent;
        public ushort NumberOfChildren;
        public ushort NextSibling;
        public ushort FirstChild;

        /// <summary>
        /// Holds the native bit fields: bits 0–7 are the collection type and bit 8 the alias flag.
        /// For example, 0x102 gives CollectionType 2 and IsAlias true.
        /// </summary>
        private uint Fields;

        public nint UserContext;

        public HIDP_COLLECTION_TYPE CollectionType => (HIDP_COLLECTION_TYPE)(Fields & 0xFF);

        public bool IsAlias => ((Fields >> 8) & 1) != 0;
    }

    /// <summary>
    /// Each method returns the Input, Output or Feature count, and throws
    /// ArgumentOutOfRangeException for any other report type value.
    /// </summary>
    internal static class hidpiExtends
    {
        internal static uint GetNumberValueCaps(this HIDP_CAPS caps, HIDP_REPORT_TYPE reportType)
        {
            switch (reportType)
            {
                case HIDP_REPORT_TYPE.Input:
                    return caps.NumberInputValueCaps;
                case HIDP_REPORT_TYPE.Output:
                    return caps.NumberOutputValueCaps;
                case HIDP_REPORT_TYPE.Feature:
                    return caps.NumberFeatureValueCaps;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reportType));
            }
        }

        internal static uint GetNumberDataIndices(this HIDP_CAPS caps, HIDP_REPORT_TYPE reportType)
        {
            switch (reportType)
            {
                case HIDP_REPORT_TYPE.Input:
                    return caps.NumberInputDataIndices;
                case HIDP_REPORT_TYPE.Output:
                    return caps.NumberOutputDataIndices;
                case HIDP_REPORT_TYPE.Feature:
                    return caps.NumberFeatureDataIndices;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reportType));
            }
        }

        internal static uint GetNumberButtonCaps(this HIDP_CAPS caps, HIDP_REPORT_TYPE reportType)
        {
            switch (reportType)
            {
                case HIDP_REPORT_TYPE.Input:
                    return caps.NumberInputButtonCaps;
                case HIDP_REPORT_TYPE.Output:
                    return caps.NumberOutputButtonCaps;
                case HIDP_REPORT_TYPE.Feature:
                    return caps.NumberFeatureButtonCaps;
                default:
                    throw new ArgumentOutOfRangeException(nameof(reportType));
            }
        }
    }
}
