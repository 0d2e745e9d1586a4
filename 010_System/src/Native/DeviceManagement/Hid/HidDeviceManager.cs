/*
 * Wraps Windows HID driver and parser calls (the hidsdi and hidpi headers) so that callers get a
 * bool success flag instead of a native status code. DeviceExists is the only public entry point;
 * it scans the HID device interfaces for a report with the requested usage. Most of the internal
 * query helpers come in pairs. The overload that takes HIDP_CAPS works out an element count or
 * report length from those caps, then hands it to a ref-count overload. That overload allocates
 * the array, calls the parser and, for the caps lists and data indices, trims the array to the
 * count the parser reports. These helpers expect a preparsed-data handle, which
 * TryGetPreParsedData can supply, and GetReportLength picks which report length to use.
 */
using System.Linq;
using System.Native.DeviceManagement.Hid.Headers;
using System.Runtime.InteropServices;
using HEADERS = System.Native.DeviceManagement.Hid.Headers;

namespace System.Native.DeviceManagement.Hid
{

  public static class HidDeviceManager
  {
    
    /// <summary>
    /// Returns true as soon as any HidDevice in the HID interface list exposes a report whose Usage
    /// equals the requested page and usage pair. It returns false when no device matches or none
    /// are enumerated.
    /// </summary>
    public static bool DeviceExists(uint usagePage, uint usage)
    {
      // Both values are narrowed to ushort, so only their low 16 bits are compared unless overflow
      // checking is enabled; for example, 0x10001 becomes usage 1.
      Usage usageObject = new Usage((HEADERS.HID_USAGE_PAGE)(ushort)usagePage, (ushort)usage);
      return DeviceInfoSet.GetDevices(SystemDeviceInterfaces.Input.GUID_DEVINTERFACE_HID).OfType<HidDevice>().Any(hidDevice => hidDevice.Reports.Any(x => usageObject.Equals(x.Usage)));
    }
   
    /// <summary>
    /// Gets the HID interface class GUID from HidD_GetHidGuid through its out parameter.
    /// </summary>
    internal static Guid GetHidClassGuid()
    {
      Guid result;
      HEADERS.hidsdi.HidD_GetHidGuid(out result);
      return result;
    }

    internal static int GetMaxDataListLength(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType)
    {
      return HEADERS.hidpi.HidP_MaxDataListLength(reportType, preparsedData);
    }

    internal static int GetMaxUsageListLength(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HID_USAGE_PAGE page)
    {
      return HEADERS.hidpi.HidP_MaxUsageListLength(reportType, page, preparsedData);
    }

    /// <summary>
    /// Builds a device control code from the given function id, using the keyboard device type,
    /// METHOD_NEITHER buffering and FILE_ANY_ACCESS, which are the constants at the end of the
    /// class.
    /// </summary>
    internal static uint HID_CTL_CODE(uint id)
    {
      return Win32.CTL_CODE(FILE_DEVICE_KEYBOARD, id, METHOD_NEITHER, FILE_ANY_ACCESS);
    }

    /// <summary>
    /// Packs a status value: sev goes into the top four bits, 0x110000 sets fixed bits above the
    /// code, and code fills the low 16 bits. For example, sev 0xC with code 1 gives 0xC0110001,
    /// which is negative as an int. Bits of sev above the low four are shifted out.
    /// </summary>
    internal static int HIDP_ERROR_CODES(int sev, ushort code)
    {
      return (sev << 28) | 0x110000 | code;
    }

    internal static bool TryFlushQueue(SafeHandle hHid)
    {
      return HEADERS.hidsdi.HidD_FlushQueue(hHid);
    }

    /// <summary>
    /// Size has to hold the structure's marshalled size before HidD_GetAttributes reads it, so the
    /// struct is created with Size filled in and passed by ref.
    /// </summary>
    internal static bool TryGetAttributes(SafeHandle hHid, out HEADERS.HIDD_ATTRIBUTES result)
    {
      result = new HEADERS.HIDD_ATTRIBUTES
      {
        Size = Marshal.SizeOf(typeof(HEADERS.HIDD_ATTRIBUTES))
      };
      return HEADERS.hidsdi.HidD_GetAttributes(hHid, ref result);
    }
    
    /// <summary>
    /// If preparsedData is null this returns false and leaves result null. The ref overload below
    /// would instead return an allocated array. The button-caps count from caps is cut to ushort.
    /// </summary>
    internal static bool TryGetButtonCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, out HEADERS.HIDP_BUTTON_CAPS[] result)
    {
      result = null;
      var count = (ushort)caps.GetNumberButtonCaps(reportType);
      return preparsedData != null && TryGetButtonCaps(preparsedData, reportType, ref count, out result);
    }
    
    /// <summary>
    /// On entry count is the array capacity; after success it holds the number of entries written,
    /// and the array is shrunk to match. For example, capacity 5 with 3 written gives a 3-element
    /// array. With a null handle the status stays VALUE_OUT_OF_RANGE, so it returns false but
    /// result is still the untrimmed array.
    /// </summary>
    internal static bool TryGetButtonCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, ref ushort count, out HEADERS.HIDP_BUTTON_CAPS[] result)
    {
      result = new HEADERS.HIDP_BUTTON_CAPS[count];
      var status = HEADERS.HIDP_STATUS.VALUE_OUT_OF_RANGE;
      if (preparsedData != null)
      {
        status = HEADERS.hidpi.HidP_GetButtonCaps(reportType, result, ref count, preparsedData);
        if (status == HEADERS.HIDP_STATUS.SUCCESS && result.Length != count) { Array.Resize(ref result, count); }
      }
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    /// <summary>
    /// The handle goes straight to HidP_GetCaps with no null check, so a null handle gives no early
    /// false here.
    /// </summary>
    internal static bool TryGetCaps(SafeHandle preparsedData, out HEADERS.HIDP_CAPS result)
    {
      var status = HEADERS.hidpi.HidP_GetCaps(preparsedData, out result);
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }
    
    internal static bool TryGetCollectionInformation(SafeHandle hHid, out HEADERS.HID_COLLECTION_INFORMATION result)
    {
      return Win32.TryDeviceIoControl(hHid, IOCTL.HID_GET_COLLECTION_INFORMATION, out result);
    }

    internal static bool TryGetDataIndices(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, out HEADERS.HIDP_DATA[] result)
    {
      byte[] report;
      // The data-index count from caps becomes both the array size and the starting ref count.
      var count = caps.GetNumberDataIndices(reportType);
      // The report length comes from the length in caps for the reportType passed.
      return TryGetDataIndices(preparsedData, reportType, ref count, GetReportLength(caps, reportType), out result, out report);
    }

    /// <summary>
    /// The report is a newly allocated buffer of reportLength bytes that is handed to HidP_GetData
    /// and then returned through report. dataList is trimmed to the count the parser returns, as in
    /// the caps helpers.
    /// </summary>
    internal static bool TryGetDataIndices(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, ref uint count, int reportLength, out HEADERS.HIDP_DATA[] dataList, out byte[] report)
    {
      dataList = new HEADERS.HIDP_DATA[count];
      for (var i = 0;
        i < dataList.Length;
        i++)
      {
        // Every entry starts with On set before the parser fills the list.
        dataList[i].On = true;
      }
      report = new byte[reportLength];
      var status = HEADERS.HIDP_STATUS.VALUE_OUT_OF_RANGE;
      if (preparsedData != null)
      {
        status = HEADERS.hidpi.HidP_GetData(reportType, dataList, ref count, preparsedData, report, reportLength);
        if (status == HEADERS.HIDP_STATUS.SUCCESS && dataList.Length != count) { Array.Resize(ref dataList, (int)count); }
      }
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    /// <summary>
    /// reportBuffer points to memory the caller allocated, and reportBufferLength must describe
    /// that memory; the call returns the driver's BOOL result.
    /// </summary>
    internal static bool TryGetFeature(SafeHandle hHid, SafeHandle reportBuffer, int reportBufferLength)
    {
      return HEADERS.hidsdi.HidD_GetFeature(hHid, reportBuffer, reportBufferLength);
    }
          
    internal static bool TryGetLinkCollectionNodes(SafeHandle preparsedData, HEADERS.HIDP_CAPS caps, out HEADERS.HIDP_LINK_COLLECTION_NODE[] result)
    {
      // The node count comes from caps and is passed by ref, so the native call can update it.
      uint linkCollectionNodeCount = caps.NumberLinkCollectionNodes;
      return TryGetLinkCollectionNodes(preparsedData, ref linkCollectionNodeCount, out result);
    }

    /// <summary>
    /// Unlike the caps helpers, this keeps the array at its allocated length and has no null-handle
    /// check. Only the ref count shows how many nodes were written.
    /// </summary>
    internal static bool TryGetLinkCollectionNodes(SafeHandle preparsedData, ref uint linkCollectionNodeCount, out HEADERS.HIDP_LINK_COLLECTION_NODE[] result)
    {
      result = new HEADERS.HIDP_LINK_COLLECTION_NODE[linkCollectionNodeCount];
      var status = HEADERS.hidpi.HidP_GetLinkCollectionNodes(result, ref linkCollectionNodeCount, preparsedData);

      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }
          
    internal static bool TryGetNumInputBuffers(SafeHandle hHid, out uint result)
    {
      return HEADERS.hidsdi.HidD_GetNumInputBuffers(hHid, out result);
    }

    /// <summary>
    /// Passes value to HidD_SetNumInputBuffers and returns that call's result.
    /// </summary>
    internal static bool TryGetNumInputBuffers(SafeHandle hHid, uint value)
    {
      return HEADERS.hidsdi.HidD_SetNumInputBuffers(hHid, value);
    }

    /// <summary>
    /// On success the raw pointer is wrapped in a SafePreparsedDataHandle created with true as its
    /// second argument. On failure result is null, which is what the return value checks.
    /// </summary>
    internal static bool TryGetPreParsedData(SafeHandle hHid, out SafeHandle result)
    {
      IntPtr preparsedData;
      result = HEADERS.hidsdi.HidD_GetPreparsedData(hHid, out preparsedData) ? new SafePreparsedDataHandle(preparsedData, true) : null;
      return result != null;
    }

    /// <summary>
    /// Reads the raw report descriptor through a device I/O control into a 4096-byte unmanaged
    /// buffer, which the using block disposes even if the exception below is thrown. On failure
    /// result stays a default struct and false is returned.
    /// </summary>
    internal static bool TryGetRawReportDescriptor(SafeHandle hHid, out HEADERS.HID_RAW_REPORT_DESCRIPTOR result)
    {
      result = new HEADERS.HID_RAW_REPORT_DESCRIPTOR();
      var read = false;
      using (var handle = Win32.Alloc(4096))
      {
        int bytesReturned;
        read = Win32.TryDeviceIoControl(hHid, IOCTL.HID_GET_REPORT_DESCRIPTOR, handle, 4096, out bytesReturned);
        if (read)
        {
          // bytesReturned sets the length; the full 4096 bytes are copied, then trimmed, so a
          // 52-byte descriptor ends with a 52-element Value. A length above the buffer size throws
          // before the resize.
          result.Length = bytesReturned;
          result.Value = handle.ToBinary(4096);
          if (result.Length > 4096)
          {
            throw new InvalidOperationException("Invalid HID_RAW_REPORT_DESCRIPTOR");
          }
          Array.Resize(ref result.Value, result.Length);
        }
      }
      // Returns false when the device call fails, so the result shows whether a descriptor was
      // read.
      return read;
    }
          
    /// <summary>
    /// Page 0 and usage 0 are passed, which the parser treats as no filter on those fields, so only
    /// linkCollectionIndex narrows the result.
    /// </summary>
    internal static bool TryGetSpecificButtonCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, ushort linkCollectionIndex, out HEADERS.HIDP_BUTTON_CAPS[] result)
    {
      var count = (ushort)caps.GetNumberButtonCaps(reportType);
      return TryGetSpecificButtonCaps(preparsedData, reportType, 0, linkCollectionIndex, 0, ref count, out result);
    }

    /// <summary>
    /// Filters by the node's LinkUsagePage and LinkUsage, while the link collection index is the
    /// separate argument and is not taken from node.
    /// </summary>
    internal static bool TryGetSpecificButtonCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, HEADERS.HIDP_LINK_COLLECTION_NODE node, ushort linkCollectionIndex, out HEADERS.HIDP_BUTTON_CAPS[] result)
    {
      var count = (ushort)caps.GetNumberButtonCaps(reportType);
      return TryGetSpecificButtonCaps(preparsedData, reportType, node.LinkUsagePage, linkCollectionIndex, node.LinkUsage, ref count, out result);
    }

    /// <summary>
    /// Same capacity-then-trim pattern as TryGetButtonCaps, but with no null check on
    /// preparsedData.
    /// </summary>
    internal static bool TryGetSpecificButtonCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HID_USAGE_PAGE page, ushort linkCollectionIndex, ushort usage, ref ushort buttonCapsCount, out HEADERS.HIDP_BUTTON_CAPS[] result)
    {
      result = new HEADERS.HIDP_BUTTON_CAPS[buttonCapsCount];
      var status = HEADERS.hidpi.HidP_GetSpecificButtonCaps(reportType, page, linkCollectionIndex, usage, result, ref buttonCapsCount, preparsedData);
      if (status == HEADERS.HIDP_STATUS.SUCCESS && result.Length != buttonCapsCount) { Array.Resize(ref result, buttonCapsCount); }
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    internal static bool TryGetSpecificValueCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, ushort linkCollectionIndex, out HEADERS.HIDP_VALUE_CAPS[] result)
    {
      var count = (ushort)caps.GetNumberValueCaps(reportType);
      return TryGetSpecificValueCaps(preparsedData, reportType, 0, linkCollectionIndex, 0, ref count, out result);
    }

    internal static bool TryGetSpecificValueCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, HEADERS.HIDP_LINK_COLLECTION_NODE node, ushort linkCollectionIndex, out HEADERS.HIDP_VALUE_CAPS[] result)
    {
      var count = (ushort)caps.GetNumberValueCaps(reportType);
      return TryGetSpecificValueCaps(preparsedData, reportType, node.LinkUsagePage, linkCollectionIndex, node.LinkUsage, ref count, out result);
    }

    internal static bool TryGetSpecificValueCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HID_USAGE_PAGE page, ushort linkCollectionIndex, ushort usage, ref ushort valueCapsCount, out HEADERS.HIDP_VALUE_CAPS[] result)
    {
      result = new HEADERS.HIDP_VALUE_CAPS[valueCapsCount];
      var status = HEADERS.hidpi.HidP_GetSpecificValueCaps(reportType, page, linkCollectionIndex, usage, result, ref valueCapsCount, preparsedData);
      if (status == HEADERS.HIDP_STATUS.SUCCESS && result.Length != valueCapsCount) { Array.Resize(ref result, valueCapsCount); }
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    internal static bool TryGetUsages(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, HEADERS.HID_USAGE_PAGE page, out HEADERS.HIDP_DATA[] result)
    {
      byte[] report;
      // The usage list is sized by the parser's maximum usage-list length for this page and report
      // type.
      var length = GetMaxUsageListLength(preparsedData, reportType, page);
      return TryGetUsages(preparsedData, reportType, page, ref length, GetReportLength(caps, reportType), out result, out report);
    }

    /// <summary>
    /// Link collection 0 is passed. The list is not trimmed, so usageLength after the call tells
    /// how many entries are filled.
    /// </summary>
    internal static bool TryGetUsages(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HID_USAGE_PAGE page, ref int usageLength, int reportLength, out HEADERS.HIDP_DATA[] usageList, out byte[] report)
    {
      usageList = new HEADERS.HIDP_DATA[usageLength];
      report = new byte[reportLength];
      var status = HEADERS.hidpi.HidP_GetUsages(reportType, page, 0, usageList, ref usageLength, preparsedData, report, reportLength);
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    internal static bool TryGetUsageValue(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, HEADERS.HID_USAGE_PAGE page, ushort usage, out uint usageValue)
    {
      byte[] report;
      return TryGetUsageValue(preparsedData, reportType, page, usage, GetReportLength(caps, reportType), out usageValue, out report);
    }

    /// <summary>
    /// Reads one value from a newly allocated report buffer of reportLength bytes for link
    /// collection 0, and returns that buffer through report.
    /// </summary>
    internal static bool TryGetUsageValue(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HID_USAGE_PAGE page, ushort usage, int reportLength, out uint usageValue, out byte[] report)
    {
      report = new byte[reportLength];
      var status = HEADERS.hidpi.HidP_GetUsageValue(reportType, page, 0, usage, out usageValue, preparsedData, report, reportLength);
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    /// <summary>
    /// Same null handling as the caps-based TryGetButtonCaps: a null handle gives false with a null
    /// result.
    /// </summary>
    internal static bool TryGetValueCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, HEADERS.HIDP_CAPS caps, out HEADERS.HIDP_VALUE_CAPS[] result)
    {
      result = null;
      var count = (ushort)caps.GetNumberValueCaps(reportType);
      return preparsedData != null && TryGetValueCaps(preparsedData, reportType, ref count, out result);
    }

    internal static bool TryGetValueCaps(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, ref ushort count, out HEADERS.HIDP_VALUE_CAPS[] result)
    {
      result = new HEADERS.HIDP_VALUE_CAPS[count];
      var status = HEADERS.HIDP_STATUS.VALUE_OUT_OF_RANGE;
      if (preparsedData != null)
      {
        status = HEADERS.hidpi.HidP_GetValueCaps(reportType, result, ref count, preparsedData);
        if (status == HEADERS.HIDP_STATUS.SUCCESS && result.Length != count) { Array.Resize(ref result, count); }
      }
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    internal static bool TryInitializeReportForId(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, byte reportId, HEADERS.HIDP_CAPS caps, out byte[] report)
    {
      return TryInitializeReportForId(preparsedData, reportType, reportId, GetReportLength(caps, reportType), out report);
    }

    /// <summary>
    /// Allocates a report of reportLength bytes and lets HidP_InitializeReportForID fill it for
    /// reportId; the array is returned even when the status is not success.
    /// </summary>
    internal static bool TryInitializeReportForId(SafeHandle preparsedData, HEADERS.HIDP_REPORT_TYPE reportType, byte reportId, int reportLength, out byte[] report)
    {
      report = new byte[reportLength];
      var status = HEADERS.hidpi.HidP_InitializeReportForID(reportType, reportId, preparsedData, report, reportLength);
      return status == HEADERS.HIDP_STATUS.SUCCESS;
    }

    /// <summary>
    /// Sends a feature report from caller-owned memory, whose length must match reportBufferLength.
    /// </summary>
    internal static bool TrySetFeature(SafeHandle hHid, SafeHandle reportBuffer, int reportBufferLength)
    {
      return HEADERS.hidsdi.HidD_SetFeature(hHid, reportBuffer, reportBufferLength);
    }




    private static int GetReportLength(HEADERS.HIDP_CAPS caps, HEADERS.HIDP_REPORT_TYPE reportType)
    {
      // Input and feature reports have their own lengths; any other type uses the output length.
      if (reportType == HEADERS.HIDP_REPORT_TYPE.Input) { return (int)caps.InputReportByteLength; }
      if (reportType == HEADERS.HIDP_REPORT_TYPE.Feature) { return (int)caps.FeatureReportByteLength; }
      return (int)caps.OutputReportByteLength;
    }

    /// <summary>
    /// These three constants feed HID_CTL_CODE only.
    /// </summary>
    private const uint FILE_ANY_ACCESS = 0;
    private const uint FILE_DEVICE_KEYBOARD = 0x0000000b;
    private const uint METHOD_NEITHER = 3;
  }
}
