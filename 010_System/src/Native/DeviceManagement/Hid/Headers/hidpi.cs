// ReSharper disable once CheckNamespace
namespace System.Native.DeviceManagement.Hid.Headers
{
    using System.Runtime.InteropServices;
    using System.Security;

    /// <summary>
    /// P/invokes for hidpi.dll
    /// 
    /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff539715(v=vs.85).aspx
    /// The Hidpi.h header defines the application-programming interface (API) that client device drivers use to interpret and manipulate HID reports.
    /// 
    /// Hidpi.h
    /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff539666(v=vs.85).aspx
    /// The Hidpi.h header defines the application-programming interface (API) that client device drivers use to interpret and manipulate standard human interface device (HID) reports.
    /// </summary>
    internal class hidpi
    {
        /// <summary>
        /// This is a fixed upper bound in bytes for buffers that hold a HID report descriptor.
        /// </summary>
        public const int HID_MAX_DESCRIPTOR_SIZE = 4096;

        /// <summary>
        /// The HidP_GetButtonCaps routine returns information about all of the buttons in a buffer-array or bit-field report that belong to the specified top-level collection in a human interface device (HID) report descriptor.
        /// </summary>
        /// <param name="reportType">Specifies the type of report: input, output, or feature.</param>
        /// <param name="buttonCaps">Points to an array of HIDP_BUTTON_CAPS structures. HidP_GetButtonCaps writes the capability descriptions for collection items to this array.</param>
        /// <param name="buttonCapsLength">Pointer to the length of the buttonCapsArray buffer provided by client.</param>
        /// <param name="preparsedData">Pointer to an opaque buffer that contains a top-level collection's preparsed data.</param>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff537958(v=vs.85).aspx
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff537957(v=vs.85).aspx
        /// const HIDP_BUTTON_CAPS Index = 0
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff539272(v=vs.85).aspx
        /// 
        /// The client must provide a buffer that is large enough to contain list entries for all possible.
        /// If bit 31 of the returned value is set, the client device driver must ignore the first structure in the array.
        /// 
        /// You can use the HID parser tool to enumerates a HID report to verify you're HidP_* code
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff536648(v=vs.85).aspx
        /// </remarks>
        /// <returns></returns>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetButtonCaps(HIDP_REPORT_TYPE reportType, [In, Out] HIDP_BUTTON_CAPS[] buttonCaps,
                                                            ref ushort buttonCapsLength, SafeHandle preparsedData);

        /// <summary>
        /// Provides descriptions for all the global and local items that are in a HID parsed data structure
        /// </summary>
        /// <param name="preparsedData">
        ///  Points to a buffer that contains a top-level collection's preparsed data.
        ///  A HID client obtains this pointer by calling HidD_GetPreparsedData.
        /// </param>
        /// <param name="capabilities">
        /// Points to a HIDP_CAPS structure. This routine fills in the HIDP_CAPS structure with the parsed capabilities of the top-level collection.
        /// </param>
        /// <returns>
        /// If the top-level collection contains the expected report and data, and the unpadded input, output, and feature report lengths are not zero, the return value is HIDP_STATUS_SUCCESS.
        /// </returns>
        /// <seealso cref="http://msdn.microsoft.com/en-us/library/windows/hardware/ff536503(v=vs.85).aspx"/>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetCaps(SafeHandle preparsedData, out HIDP_CAPS capabilities);

        /// <summary>
        /// This overload takes the caps destination as a handle instead of an out struct. The
        /// caller must supply a block at least as large as HIDP_CAPS.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetCaps(SafeHandle preparsedData, SafeHandle capabilities);

        /// <summary>
        /// On entry dataLength is the number of elements in dataList. On return it is the number
        /// filled in. Size the array with HidP_MaxDataListLength.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetData(HIDP_REPORT_TYPE reportType, [In, Out] HIDP_DATA[] dataList, ref uint dataLength, SafeHandle preparsedData, [In, Out] byte[] report, int reportLength);

        /// <summary>
        /// The HidP_GetExtendedAttributes routine returns the extended, device-specific, write-only-once attributes each control of a device.
        /// </summary>
        /// <param name="reportType">Specifies the type of report rendered by the specified device.</param>
        /// <param name="dataIndex">Specifies the data index of the control. Data indices for the controls are assigned by the file-system driver. The control can be a button, value, or array.</param>
        /// <param name="preparsedData">Pointer to a buffer that contains a top-level collection's preparsed data.</param>
        /// <param name="attributes">Pointer to an array of HIDP_EXTENDED_ATTRIBUTES structures. HidP_GetExtendedAttributes writes the attributes of each control to this array.</param>
        /// <param name="lengthAttributes">Pointer to the length of the extendedAttributesArray buffer provided by client.</param>
        /// <remarks>
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff537967(v=vs.85).aspx
        /// </remarks>
        /// <returns>HIDP_STATUS_SUCCESS indicates the method completed successfully.</returns>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetExtendedAttributes(HIDP_REPORT_TYPE reportType, ushort dataIndex, SafeHandle preparsedData, [In, Out] HIDP_EXTENDED_ATTRIBUTES[] attributes, ref uint lengthAttributes);

        /// <summary>
        /// On entry the length is the number of array elements. If the array is too small, the call
        /// fails and writes back the required count.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetLinkCollectionNodes([In, Out] HIDP_LINK_COLLECTION_NODE[] linkCollectionNodes, ref uint linkCollectionNodesLength, SafeHandle preparsedData);

        /// <summary>
        /// The scaled value uses the logical and physical ranges from the descriptor. It fails when
        /// those ranges are not valid for the usage.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetScaledUsageValue(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, out int usageValue, SafeHandle preparsedData, [In, Out] byte[] report, int reportLength);

        /// <summary>
        /// Zero for the page, link collection or usage acts as a wildcard, so more caps than
        /// expected may be returned. The length is updated to the count found.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetSpecificButtonCaps(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, [In, Out] HIDP_BUTTON_CAPS[] buttonCaps, ref ushort buttonCapsLength, SafeHandle preparsedData);

        /// <summary>
        /// Same wildcard and length rules as HidP_GetSpecificButtonCaps, but for value caps.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetSpecificValueCaps(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, [In, Out] HIDP_VALUE_CAPS[] valueCaps, ref ushort valueCapsLength, SafeHandle preparsedData);

        /// <summary>
        /// The raw unscaled value is returned as uint. Signed data must be sign-extended by the
        /// caller using the caps bit size.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetUsageValue(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, out uint usageValue, SafeHandle preparsedData, [In, Out] byte[] report, int reportLength);

        /// <summary>
        /// SizeParamIndex points at the length arguments so the marshaler copies exactly that many
        /// bytes. The byte length must cover the report count times the bit size.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetUsageValueArray(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] usageValue, ushort usageValueByteLength, SafeHandle preparsedData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 8)] byte[] report, int reportLength);

        /// <summary>
        /// This uses an int length, unlike the other list calls that use uint. On entry it must be
        /// at least HidP_MaxUsageListLength for the page.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetUsages(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, [In, Out] HIDP_DATA[] usageList, ref int usageLength, SafeHandle preparsedData, [In, Out] byte[] report, int reportLength);

        /// <summary>
        /// Returns the buttons that are on across all usage pages. On return the length is the
        /// number of entries written.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetUsagesEx(HIDP_REPORT_TYPE reportType, ushort linkCollection, [In, Out] USAGE_AND_PAGE[] buttonList, ref uint usageLength, SafeHandle preparsedData, [In, Out] byte[] report, int reportLength);

        /// <summary>
        /// Returns information about all of the values in a buffer-array or bit-field report that belong to the specified top-level collection
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff537975(v=vs.85).aspx
        /// 
        /// NT status values are described in the Ntstatus.h header file
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff565436(v=vs.85).aspx
        /// 
        /// </summary>
        /// <param name="reportType">Indicates the type of report: input, output, or feature.</param>
        /// <param name="valueCaps">Pointer to an array of HIDP_VALUE_CAPS structures.</param>
        /// <param name="valueCapsLength">Pointer to the length of the valueCapsArray buffer provided by client.</param>
        /// <param name="preparsedData">Pointer to an opaque buffer that contains a top-level collection's preparsed data.</param>
        /// <returns>HIDP_STATUS_SUCCESS indicates the method completed successfully.</returns>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_GetValueCaps(HIDP_REPORT_TYPE reportType, [In, Out] HIDP_VALUE_CAPS[] valueCaps, ref ushort valueCapsLength, SafeHandle preparsedData);

        /// <summary>
        /// Initializes a report buffer with control values and prepares the buffer for subsequent calls to the HidP_Set* (HID port) routines.
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff539430(v=vs.85).aspx
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_InitializeReportForID(HIDP_REPORT_TYPE reportType, byte reportId, SafeHandle preparsedData, [In, Out] byte[] report, int reportLength);

        /// <summary>
        /// Returns the maximum length (in data elements) of the array of extended report field descriptors.
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff539434(v=vs.85).aspx
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern int HidP_MaxDataListLength(HIDP_REPORT_TYPE reportType, SafeHandle preparsedData);

        /// <summary>
        /// Returns the array length of the UsageList parameter that is passed to the HidP_GetUsages or the HidP_SetUsages function based on the specified usage page.
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff539435(v=vs.85).aspx
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern int HidP_MaxUsageListLength(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, SafeHandle preparsedData);

        /// <summary>
        /// Sets the data in a human interface device (HID) report buffer, if bits are set for collection items that have entries in a given list.
        /// It also returns the number of successfully set entries.
        ///  And returns an array of data structures where each data structure matches the report ID and bit field of data.
        /// http://msdn.microsoft.com/en-us/library/windows/hardware/ff539437(v=vs.85).aspx
        /// 
        ///  
        /// The client must provide a buffer that is large enough to contain list entries for all possible.
        /// </summary>
        /// <param name="reportType">Specifies the type of report: input, output, or feature.</param>
        /// <param name="dataList">
        /// If specified, points to an opaque array of HIDP_DATA structures for input and feature reports.
        /// For an output report, points to the caller-supplied HIDP_DATA structure array as an input parameter.
        /// </param>
        /// <param name="dataLength">
        /// Pointer to the length of the dataList buffer provided by client, in number of records.
        /// For an output report, the HID class device driver sets this member to the actual number of values set in the report on return.
        /// </param>
        /// <param name="preparsedData">Points to an opaque buffer that contains a top-level collection's preparsed data.</param>
        /// <param name="report">Pointer to a buffer that contains an input, output, or feature report.</param>
        /// <param name="reportLength">Length, in bytes, of the report buffer.</param>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_SetData(HIDP_REPORT_TYPE reportType, HIDP_DATA[] dataList, ref uint dataLength, SafeHandle preparsedData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] report, int reportLength);

        /// <summary>
        /// The value must fall within the physical range, or the call fails without changing the
        /// report.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_SetScaledUsageValue(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, int usageValue, SafeHandle preparsedData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] report, int reportLength);

        /// <summary>
        /// The report buffer is changed in place. Initialize it first with
        /// HidP_InitializeReportForID so the report ID byte is correct.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_SetUsageValue(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, uint usageValue, SafeHandle preparsedData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] report, int reportLength);

        /// <summary>
        /// The marshaler copies the report array in only, so the HID library's changes to the
        /// report may not come back to the caller's array.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_SetUsageValueArray(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort usage, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 5)] byte[] usageValue, ushort usageValueByteLength, SafeHandle preparsedData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 8)] byte[] report, int reportLength);

        /// <summary>
        /// usageLength is passed by ref: on entry the number of usages in the list, on return the
        /// number the call set.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_SetUsages(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort[] usageList, ref uint usageLength, SafeHandle preparsedData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] report, int reportLength);

        /// <summary>
        /// Same layout as HidP_SetUsages, but it clears the listed usages. usageLength is again
        /// passed by ref.
        /// </summary>
        [DllImport("hid.dll", SetLastError = true)]
        public static extern HIDP_STATUS HidP_UnsetUsages(HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE usagePage, ushort linkCollection, ushort[] usageList, ref uint usageLength, SafeHandle preparsedData, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 7)] byte[] report, int reportLength);
    }
}
