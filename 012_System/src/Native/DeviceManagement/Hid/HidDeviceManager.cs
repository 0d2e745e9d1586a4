/*
 * Wraps the Windows HID functions (HidD_ and HidP_ calls plus HID IOCTLs) as static helpers that
 * enumerate HID interfaces, read a device's attributes, strings, raw reports and preparsed data,
 * and decode its capability tables. Most wrappers return a bool and hand results back through out
 * parameters, turning a BOOL or an HIDP_STATUS of SUCCESS into true. The overloads that take an
 * HIDP_CAPS read an element count or report length for one report type from it, then forward to an
 * overload that sizes a managed array, calls the parser and trims the array to the count written
 * back. Callers first get a preparsed data handle from TryGetPreParsedData, pass it to TryGetCaps,
 * and feed the resulting HIDP_CAPS to the caps-based overloads. The description helpers turn page
 * and usage numbers into enum names, with hex labels when no name exists.
 */
using System.Linq;
using System.Native.DeviceManagement;
using System.Native.DeviceManagement.Headers;
using System.Native.DeviceManagement.Hid;
using System.Native.DeviceManagement.Hid.HidCollections;
using System.Native.DeviceManagement.Hid.Headers;
using System.Native.Input;
using System.Runtime.InteropServices;
using hidpi = System.Native.DeviceManagement.Hid.Headers.hidpi;
using hidsdi = System.Native.DeviceManagement.Hid.Headers.hidsdi;


namespace System.Native.DeviceManagement.Hid
{
	public static class HidDeviceManager
	{
		/// <summary>
		/// Determines whether a describe device exists.
		/// </summary>
		/// <param name="usagePage">The usage page.</param>
		/// <param name="usage">The usage.</param>
		public static bool DeviceExists(uint usagePage, uint usage)
		{
			// Stays false when no HID interface is enumerated or when none of the enumerated
			// devices has a matching report.
			var exists = false;
			// The set is limited to the HID device interface class, and the using block disposes
			// it even when the loop exits early.
			using (var devices = new DeviceInfoSet<HidDevice>(new DeviceInfoSetFilter(SystemDeviceInterfaces.Input.
				GUID_DEVINTERFACE_HID)))
			{
				foreach (var device in devices)
				{
					// Each visited device is disposed once it has been checked, including the
					// matching one when the loop breaks.
					using (device)
					{
						// One report must match both ids at once. With usagePage 1 and usage 6, a
						// device whose reports are (1, 2) and (12, 6) does not match.
						if (device.Reports.Any(x => x.UsagePage.Id == usagePage && x.Usage.Id == usage))
						{
							exists = true;
							// Stops at the first match, so the remaining devices are not checked.
							break;
						}
					}
				}
			}
			return (exists);
		}


		/// <summary>
		/// Device type, transfer method and access value that HID_CTL_CODE passes to CTL_CODE. Only
		/// the function id varies between codes.
		/// </summary>
		private const uint FILE_DEVICE_KEYBOARD = 0x0000000b;
		private const uint METHOD_NEITHER = 3;
		private const uint FILE_ANY_ACCESS = 0;


		/// <summary>
		/// Builds an I/O control code from a function id. Device type, method and access are fixed
		/// by the three constants above.
		/// </summary>
		internal static uint HID_CTL_CODE(uint id)
		{
			return Win32.CTL_CODE(HidDeviceManager.FILE_DEVICE_KEYBOARD, id, HidDeviceManager.METHOD_NEITHER, HidDeviceManager.FILE_ANY_ACCESS);
		}

		internal static int HIDP_ERROR_CODES(int sev, ushort code)
		{
			// Severity goes into bit 28 and up, the fixed 17 (0x11) into bits 16 to 23, and code
			// into the low 16 bits. For example, sev 8 and code 1 give 0x80110001. Because the int
			// is 32 bits wide, only the low four bits of sev survive the shift.
			return ((sev << 28) | (int)((ushort)17 << 16) | (int)(code));
		}

		internal static Guid GetHidClassGuid()
		{
			Guid hidGuid;
			// The out parameter makes sure hidGuid is assigned whatever the call returns, and its
			// return value is ignored.
			hidsdi.HidD_GetHidGuid(out hidGuid);
			return (hidGuid);
		}




		/// <summary>
		/// Selects the button capability count that matches the report type. The caps-based
		/// overloads use it to size their arrays. Any value other than Input, Output or Feature
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		internal static uint GetNumberButtonCaps(this HIDP_CAPS caps, HIDP_REPORT_TYPE reportType)
		{
			uint numberOfButtons;
			switch (reportType)
			{
				case HIDP_REPORT_TYPE.Input:
					numberOfButtons = caps.NumberInputButtonCaps;
					break;
				case HIDP_REPORT_TYPE.Output:
					numberOfButtons = caps.NumberOutputButtonCaps;
					break;
				case HIDP_REPORT_TYPE.Feature:
					numberOfButtons = caps.NumberFeatureButtonCaps;
					break;
				default:
					throw new ArgumentOutOfRangeException("reportType");
			}
			return (numberOfButtons);
		}

		/// <summary>
		/// Same selection as GetNumberButtonCaps, applied to value capability counts, with the same
		/// exception for an unknown report type.
		/// </summary>
		internal static uint GetNumberValueCaps(this HIDP_CAPS caps, HIDP_REPORT_TYPE reportType)
		{
			uint numberOfValues;
			switch (reportType)
			{
				case HIDP_REPORT_TYPE.Input:
					numberOfValues = caps.NumberInputValueCaps;
					break;
				case HIDP_REPORT_TYPE.Output:
					numberOfValues = caps.NumberOutputValueCaps;
					break;
				case HIDP_REPORT_TYPE.Feature:
					numberOfValues = caps.NumberFeatureValueCaps;
					break;
				default:
					throw new ArgumentOutOfRangeException("reportType");
			}
			return (numberOfValues);
		}

		/// <summary>
		/// Same selection, applied to data index counts. TryGetDataIndices uses the result as the
		/// initial length of its data list.
		/// </summary>
		internal static uint GetNumberDataIndices(this HIDP_CAPS caps, HIDP_REPORT_TYPE reportType)
		{
			uint numberOfDataIndices;
			switch (reportType)
			{
				case HIDP_REPORT_TYPE.Input:
					numberOfDataIndices = caps.NumberInputDataIndices;
					break;
				case HIDP_REPORT_TYPE.Output:
					numberOfDataIndices = caps.NumberOutputDataIndices;
					break;
				case HIDP_REPORT_TYPE.Feature:
					numberOfDataIndices = caps.NumberFeatureDataIndices;
					break;
				default:
					throw new ArgumentOutOfRangeException("reportType");
			}
			return (numberOfDataIndices);
		}

		/// <summary>
		/// Unlike the three count selectors above, this never throws: any report type that is
		/// neither Input nor Feature, including an undefined one, gets the output length.
		/// </summary>
		private static uint GetReportLength(HIDP_CAPS caps, HIDP_REPORT_TYPE reportType)
		{
			// Input and feature reports have their own lengths; other types use the output length.
			return (reportType == HIDP_REPORT_TYPE.Input ? caps.InputReportByteLength :
				(reportType == HIDP_REPORT_TYPE.Feature ? caps.FeatureReportByteLength : caps.OutputReportByteLength));
		}





		/// <summary>
		/// Only an interface whose class GUID equals the HID interface GUID becomes a HidDevice.
		/// For any other interface, result stays null and the method returns false.
		/// </summary>
		internal static bool TryGetDeviceInterfaceElement(SafeHandle deviceInfoSet, ref SP_DEVINFO_DATA deviceInfoData,
			ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData, ref SP_DEVICE_INTERFACE_DETAIL_DATA deviceInterfaceDetailData,
			uint index, out DeviceInterfaceElement result)
		{
			result = null;



			{
				if (deviceInterfaceData.InterfaceClassGuid == SystemDeviceInterfaces.Input.GUID_DEVINTERFACE_HID)
				{
					// The set handle, the three structures and the index go unchanged to the
					// HidDevice constructor, which receives them by reference.
					result = new HidDevice(deviceInfoSet, ref deviceInfoData, ref deviceInterfaceData, ref deviceInterfaceDetailData, index);
				}
			}
			return (result != null);
		}

		#region Functions that operate on a device or the control and status record of a hardware device

		/// <summary>
		/// Flush continuing input buffer 
		/// </summary>
		internal static bool TryFlushQueue(SafeHandle hHid)
		{
			return (hidsdi.HidD_FlushQueue(hHid));
		}

		internal static bool TryGetCollectionInformation(SafeHandle hHid, out HID_COLLECTION_INFORMATION result)
		{
			// TryDeviceIoControl fills the collection information structure and reports whether
			// the request succeeded.
			return (Win32.TryDeviceIoControl(hHid, IOCTL.HID_GET_COLLECTION_INFORMATION, out result));
		}


		internal static bool TryGetNumInputBuffers(SafeHandle hHid, out uint result)
		{
			return (hidsdi.HidD_GetNumInputBuffers(hHid, out result));
		}

		/// <summary>
		/// This overload takes a value instead of an out parameter and passes it to
		/// HidD_SetNumInputBuffers, so it changes the buffer count rather than reading it.
		/// </summary>
		internal static bool TryGetNumInputBuffers(SafeHandle hHid, uint value)
		{
			return (hidsdi.HidD_SetNumInputBuffers(hHid, value));
		}






		internal static bool TryGetPreParsedData(SafeHandle hHid, out SafeHandle result)
		{
			IntPtr data;
			// Only a successful call wraps the pointer in a SafePreparsedDataHandle. That handle
			// is the one expected by TryGetCaps and every HidP_ wrapper below.
			result = (hidsdi.HidD_GetPreparsedData(hHid, out data) ? new SafePreparsedDataHandle(data, true) : null);
			return (result != null);
		}

		internal static bool TryGetAttributes(SafeHandle hHid, out HIDD_ATTRIBUTES result)
		{
			// Size is set to the marshalled size of the structure before the call, and the
			// structure is passed by ref so the call can fill the other fields.
			result = new HIDD_ATTRIBUTES() { Size = (uint)Marshal.SizeOf(typeof(HIDD_ATTRIBUTES)) };
			return (hidsdi.HidD_GetAttributes(hHid, ref result));
		}



		/// <summary>
		/// Reads the product string into a 127-byte native buffer, which holds at most 63 UTF-16
		/// characters plus a terminator. The string is read as Unicode, and only on success. The
		/// buffer is released on both paths.
		/// </summary>
		internal static bool TryGetProduct(SafeHandle hHid, out string result)
		{
			var status = false;
			result = null;
			using (var buffer = Win32.Alloc(127))
			{
				if (hidsdi.HidD_GetProductString(hHid, buffer, 127))
				{
					result = Win32.PtrToStringUni(buffer);
					status = true;
				}
			}
			return (status);
		}

		/// <summary>
		/// Same steps as TryGetProduct, using the manufacturer string call.
		/// </summary>
		internal static bool TryGetManufacturer(SafeHandle hHid, out string result)
		{
			var status = false;
			result = null;
			using (var buffer = Win32.Alloc(127))
			{
				if (hidsdi.HidD_GetManufacturerString(hHid, buffer, 127))
				{
					result = Win32.PtrToStringUni(buffer);
					status = true;
				}
			}
			return (status);
		}

		/// <summary>
		/// Same steps as TryGetProduct, using the serial number string call.
		/// </summary>
		internal static bool TryGetSerialNumber(SafeHandle hHid, out string result)
		{
			var status = false;
			result = null;
			using (var buffer = Win32.Alloc(127))
			{
				if (hidsdi.HidD_GetSerialNumberString(hHid, buffer, 127))
				{
					result = Win32.PtrToStringUni(buffer);
					status = true;
				}
			}
			return (status);
		}

		/// <summary>
		/// Fetches all three strings through one shared buffer. A failure affects only its own
		/// item, which becomes null, so the tuple always holds three entries in the order
		/// manufacturer, product, serial.
		/// </summary>
		internal static Tuple<string, string, string> GetManufacturerProductAndSerialNumber(SafeHandle hHid)
		{
			string manufacturerStr, productStr, serialStr;
			using (var buffer = Win32.Alloc(127))
			{
				// The buffer is zeroed before each call so that a shorter string is never followed
				// by leftover characters from the previous one.
				Win32.ZeroMemory(buffer, 127);
				manufacturerStr = (hidsdi.HidD_GetManufacturerString(hHid, buffer, 127) ? Win32.PtrToStringUni(buffer) : null);
				Win32.ZeroMemory(buffer, 127);
				productStr = (hidsdi.HidD_GetProductString(hHid, buffer, 127) ? Win32.PtrToStringUni(buffer) : null);
				Win32.ZeroMemory(buffer, 127);
				serialStr = (hidsdi.HidD_GetSerialNumberString(hHid, buffer, 127) ? Win32.PtrToStringUni(buffer) : null);
			}
			return (new Tuple<string, string, string>(manufacturerStr, productStr, serialStr));
		}


		#region Raw Reports
		/// <summary>
		/// The caller owns the buffer and its length, and both are passed straight through.
		/// </summary>
		internal static bool TryGetFeature(SafeHandle hHid, SafeHandle reportBuffer, uint reportBufferLength)
		{
			return (hidsdi.HidD_GetFeature(hHid, reportBuffer, reportBufferLength));
		}

		/// <summary>
		/// Same pass-through as TryGetFeature, sending the caller's buffer to the device.
		/// </summary>
		internal static bool TrySetFeature(SafeHandle hHid, SafeHandle reportBuffer, uint reportBufferLength)
		{
			return (hidsdi.HidD_SetFeature(hHid, reportBuffer, reportBufferLength));
		}



		/// <summary>
		/// Reads the raw report descriptor with the HID_GET_REPORT_DESCRIPTOR request and copies it
		/// into a structure. If the request fails, result stays a default structure and the method
		/// returns false.
		/// </summary>
		internal static bool TryGetRawReportDescriptor(SafeHandle hHid, out HID_RAW_REPORT_DESCRIPTOR result)
		{
			var status = false;
			result = new HID_RAW_REPORT_DESCRIPTOR();
			const int bufferLength = 4096; //max len of hid report descriptor
			using (var reportBuffer = Win32.Alloc<HID_RAW_REPORT_DESCRIPTOR>())
			{
				uint lenRet;
				if (Win32.TryDeviceIoControl(hHid, IOCTL.HID_GET_REPORT_DESCRIPTOR, reportBuffer, bufferLength, out lenRet))
				{
					result = Win32.PtrToStruct<HID_RAW_REPORT_DESCRIPTOR>(reportBuffer);
					// A reported length above the 4096-byte limit is treated as corrupt and throws
					// instead of returning false.
					if (result.Length > bufferLength)
					{
						throw new InvalidOperationException("Invalid HID_RAW_REPORT_DESCRIPTOR");
					}
					//truncate desc array to actual rpt lenth
					Array.Resize(ref result.Value, (int)result.Length);
					status = true;
				}
			}
			return (status);
		}





		internal static bool TryCreateReport<T>(SafeHandle reportBuffer, uint reportBufferlength, out T result)
			where T : struct, IHidReport
		{
			var status = false;
			result = default(T);
			// The buffer length must equal T's marshalled size exactly. For an 8-byte struct, a
			// 9-byte buffer fails without anything being read.
			if (reportBufferlength == Marshal.SizeOf(typeof(T)))
			{
				result = Win32.PtrToStruct<T>(reportBuffer);
				// The report's own IsValid decides the result. When IsValid is false, result still
				// holds the structure that was read.
				status = result.IsValid;
			}
			return (status);
		}

		#endregion

		internal static bool TryGetButtonCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps,
			out HIDP_BUTTON_CAPS[] result)
		{
			result = null;
			// The uint count is narrowed to ushort for the native call, so only its low 16 bits
			// are kept.
			var count = (ushort)GetNumberButtonCaps(caps, reportType);
			// A null handle returns false and leaves result null, without calling the other
			// overload.
			return (preparsedData != null && TryGetButtonCaps(preparsedData, reportType, ref count, out result));
		}

		/// <summary>
		/// Allocates count entries and lets the parser write back how many it filled. For example,
		/// a count of 4 with 3 capabilities returned trims the array to 3. With a null handle,
		/// status stays VALUE_OUT_OF_RANGE, so the method returns false while result is an unfilled
		/// array of the original length.
		/// </summary>
		internal static bool TryGetButtonCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType,
			ref ushort count, out HIDP_BUTTON_CAPS[] result)
		{
			result = new HIDP_BUTTON_CAPS[count];
			var code = HIDP_STATUS.VALUE_OUT_OF_RANGE;
			if (preparsedData != null)
			{
				code = hidpi.HidP_GetButtonCaps(
					reportType: reportType,
					buttonCaps: result,
					buttonCapsLength: ref count,
					preparsedData: preparsedData
					);
				if (code == HIDP_STATUS.SUCCESS && result.Length != count)
				{
					Array.Resize(ref result, (int)count);
				}
			}
			return (code == HIDP_STATUS.SUCCESS);
		}

		/// <summary>
		/// Value capability counterpart of the caps-based TryGetButtonCaps, with the same null
		/// handling and ushort narrowing.
		/// </summary>
		internal static bool TryGetValueCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps,
			out HIDP_VALUE_CAPS[] result)
		{
			result = null;
			var count = (ushort)GetNumberValueCaps(caps, reportType);
			return (preparsedData != null && TryGetValueCaps(preparsedData, reportType, ref count, out result));
		}

		/// <summary>
		/// Same sizing, call and trimming as TryGetButtonCaps, applied to value capabilities.
		/// </summary>
		internal static bool TryGetValueCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, ref ushort count, out HIDP_VALUE_CAPS[] result)
		{
			result = new HIDP_VALUE_CAPS[count];
			var code = HIDP_STATUS.VALUE_OUT_OF_RANGE;
			if (preparsedData != null)
			{
				code = hidpi.HidP_GetValueCaps(
					reportType: reportType,
					valueCaps: result,
					valueCapsLength: ref count,
					preparsedData: preparsedData
					);
				if (code == HIDP_STATUS.SUCCESS && result.Length != count)
				{
					Array.Resize(ref result, (int)count);
				}
			}
			return (code == HIDP_STATUS.SUCCESS);
		}



		internal static bool TryGetDataIndices(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps, out HIDP_DATA[] result)
		{
			byte[] reportBuffer;
			var count = GetNumberDataIndices(caps, reportType);
			// The report buffer produced by the inner overload is discarded here. Only the data
			// list reaches the caller.
			return (TryGetDataIndices(preparsedData, reportType, ref count, GetReportLength(caps, reportType), out result, out reportBuffer));
		}


		/// <summary>
		/// The list starts with count entries, each with On set, and the report is a new
		/// zero-filled array of reportLength bytes that is returned through report. On success the
		/// list is trimmed to the count written back. With a null handle the method returns false.
		/// </summary>
		internal static bool TryGetDataIndices(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType,
			ref uint count, uint reportLength, out HIDP_DATA[] dataList, out byte[] report)
		{
			dataList = new HIDP_DATA[count];
			for (var i = 0; i < dataList.Length; i++)
			{
				dataList[i].On = true;
			}
			report = new byte[reportLength];
			var code = HIDP_STATUS.VALUE_OUT_OF_RANGE;
			if (preparsedData != null)
			{
				code = hidpi.HidP_GetData(
					reportType: reportType,
					dataList: dataList,
					dataLength: ref count,
					preparsedData: preparsedData,
					report: report,
					reportLength: reportLength
					);
				if (code == HIDP_STATUS.SUCCESS && dataList.Length != count)
				{
					Array.Resize(ref dataList, (int)count);
				}
			}
			return (code == HIDP_STATUS.SUCCESS);
		}





		internal static bool TryGetSpecificButtonCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps,
			ushort linkCollectionIndex, out HIDP_BUTTON_CAPS[] result)
		{
			var count = (ushort)GetNumberButtonCaps(caps, reportType);
			// Passes zero as both usage page and usage, so only the link collection index narrows
			// the search.
			return (TryGetSpecificButtonCaps(preparsedData, reportType, 0, linkCollectionIndex, 0, ref count, out result));
		}

		internal static bool TryGetSpecificButtonCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps,
			HIDP_LINK_COLLECTION_NODE node, ushort linkCollectionIndex, out HIDP_BUTTON_CAPS[] result)
		{
			var count = (ushort)GetNumberButtonCaps(caps, reportType);
			// Filters by the node's LinkUsagePage and LinkUsage. The collection index comes from
			// the separate argument, not from the node.
			return (TryGetSpecificButtonCaps(preparsedData, reportType, node.LinkUsagePage, linkCollectionIndex, node.LinkUsage, ref count, out result));
		}

		/// <summary>
		/// Sizes the array from the incoming count and trims it to the count the parser writes
		/// back, which the caller also receives through the ref parameter.
		/// </summary>
		internal static bool TryGetSpecificButtonCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE page,
			ushort linkCollectionIndex, ushort usage, ref ushort buttonCapsCount, out HIDP_BUTTON_CAPS[] result)
		{
			result = new HIDP_BUTTON_CAPS[buttonCapsCount];
			var code = hidpi.HidP_GetSpecificButtonCaps(
				reportType: reportType,
				usagePage: page,
				linkCollection: linkCollectionIndex,
				usage: usage,
				buttonCaps: result,
				buttonCapsLength: ref buttonCapsCount,
				preparsedData: preparsedData
				);
			if (code == HIDP_STATUS.SUCCESS && result.Length != buttonCapsCount)
			{
				Array.Resize(ref result, (int)buttonCapsCount);
			}
			return (code == HIDP_STATUS.SUCCESS);
		}






		internal static bool TryGetSpecificValueCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps,
			ushort linkCollectionIndex, out HIDP_VALUE_CAPS[] result)
		{
			// Value capability counterpart of the link-collection-only button overload, with zero
			// page and usage.
			var count = (ushort)GetNumberValueCaps(caps, reportType);
			return (TryGetSpecificValueCaps(preparsedData, reportType, 0, linkCollectionIndex, 0, ref count, out result));
		}

		internal static bool TryGetSpecificValueCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps,
			HIDP_LINK_COLLECTION_NODE node, ushort linkCollectionIndex, out HIDP_VALUE_CAPS[] result)
		{
			// Value capability counterpart of the node-based button overload.
			var count = (ushort)GetNumberValueCaps(caps, reportType);
			return (TryGetSpecificValueCaps(preparsedData, reportType, node.LinkUsagePage, linkCollectionIndex, node.LinkUsage, ref count, out result));
		}

		/// <summary>
		/// Same sizing and trimming as the specific button capability call, applied to value
		/// capabilities.
		/// </summary>
		internal static bool TryGetSpecificValueCaps(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE page,
			ushort linkCollectionIndex, ushort usage, ref ushort valueCapsCount, out HIDP_VALUE_CAPS[] result)
		{
			result = new HIDP_VALUE_CAPS[valueCapsCount];
			var code = hidpi.HidP_GetSpecificValueCaps(
				reportType: reportType,
				usagePage: page,
				linkCollection: linkCollectionIndex,
				usage: usage,
				valueCaps: result,
				valueCapsLength: ref valueCapsCount,
				preparsedData: preparsedData
				);
			if (code == HIDP_STATUS.SUCCESS && result.Length != valueCapsCount)
			{
				Array.Resize(ref result, (int)valueCapsCount);
			}
			return (code == HIDP_STATUS.SUCCESS);
		}






		/// <summary>
		/// Returns true only on SUCCESS. The HIDP_CAPS it yields supplies the counts and lengths
		/// used by every caps-based overload here.
		/// </summary>
		internal static bool TryGetCaps(SafeHandle preparsedData, out HIDP_CAPS result)
		{
			var code = hidpi.HidP_GetCaps(preparsedData, out result);
			return (code == HIDP_STATUS.SUCCESS);
		}

		internal static bool TryGetLinkCollectionNodes(SafeHandle preparsedData, HIDP_CAPS caps, out HIDP_LINK_COLLECTION_NODE[] result)
		{
			// The node count in the capabilities sets the initial array size.
			var count = caps.NumberLinkCollectionNodes;
			return (TryGetLinkCollectionNodes(preparsedData, ref count, out result));
		}

		/// <summary>
		/// The array keeps its allocated length after the call. The number of nodes written comes
		/// back only through linkCollectionNodeCount.
		/// </summary>
		internal static bool TryGetLinkCollectionNodes(SafeHandle preparsedData, ref uint linkCollectionNodeCount, out HIDP_LINK_COLLECTION_NODE[] result)
		{
			result = new HIDP_LINK_COLLECTION_NODE[linkCollectionNodeCount];
			var code = hidpi.HidP_GetLinkCollectionNodes(result, ref linkCollectionNodeCount, preparsedData);
			return (code == HIDP_STATUS.SUCCESS);
		}







		internal static bool TryGetUsages(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps, HID_USAGE_PAGE page, out HIDP_DATA[] result)
		{
			byte[] reportBuffer;
			// The list is sized from the parser's maximum usage count for the page, and the report
			// length comes from the capabilities.
			var usageListLength = GetMaxUsageListLength(preparsedData, reportType, page);
			return (TryGetUsages(preparsedData, reportType, page, ref usageListLength, GetReportLength(caps, reportType), out result, out reportBuffer));
		}

		/// <summary>
		/// Link collection is fixed at 0, and the report is a new zero-filled array. The usage list
		/// is not trimmed, so the filled count is available only through usageLength.
		/// </summary>
		internal static bool TryGetUsages(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE page,
			ref uint usageLength, uint reportLength, out HIDP_DATA[] usageList, out byte[] report)
		{
			usageList = new HIDP_DATA[usageLength];
			report = new byte[reportLength];
			var code = hidpi.HidP_GetUsages(
				reportType: reportType,
				usagePage: page,
				linkCollection: 0,
				usageList: usageList,
				usageLength: ref usageLength,
				preparsedData: preparsedData,
				report: report,
				reportLength: reportLength);
			return (code == HIDP_STATUS.SUCCESS);
		}

		internal static bool TryGetUsageValue(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HIDP_CAPS caps,
			HID_USAGE_PAGE page, ushort usage, out uint usageValue)
		{
			byte[] reportBuffer;
			// Named arguments keep the reordered parameters straight. The report buffer is
			// discarded and only the value is returned.
			return (TryGetUsageValue(preparsedData: preparsedData, reportType: reportType, page: page, usage: usage, reportLength: GetReportLength(caps, reportType), usageValue: out usageValue, report: out reportBuffer));
		}
		internal static bool TryGetUsageValue(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType,
			HID_USAGE_PAGE page, ushort usage, uint reportLength, out uint usageValue, out byte[] report)
		{
			report = new byte[reportLength];
			// Link collection is fixed at 0, and the value is read from the new zero-filled report
			// of reportLength bytes.
			var code = hidpi.HidP_GetUsageValue(reportType, page, 0, usage, out usageValue, preparsedData, report, reportLength);
			return (code == HIDP_STATUS.SUCCESS);
		}








		internal static bool TryInitializeReportForId(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, byte reportId, HIDP_CAPS caps, out byte[] report)
		{
			// The report length for the type comes from the capabilities.
			return (TryInitializeReportForId(preparsedData, reportType, reportId, GetReportLength(caps, reportType), out report));
		}

		internal static bool TryInitializeReportForId(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, byte reportId, uint reportLength,
			out byte[] report)
		{
			report = new byte[reportLength];
			// The parser prepares the new buffer for reportId. The caller receives it whether or
			// not the call succeeds, and the return value tells which.
			var code = hidpi.HidP_InitializeReportForID(reportType, reportId, preparsedData, report, reportLength);
			return (code == HIDP_STATUS.SUCCESS);
		}

		/// <summary>
		/// Returns the parser's maximum number of usages for the page, which TryGetUsages uses to
		/// size its list.
		/// </summary>
		internal static uint GetMaxUsageListLength(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType, HID_USAGE_PAGE page)
		{
			return (hidpi.HidP_MaxUsageListLength(reportType, page, preparsedData));
		}

		/// <summary>
		/// Returns the parser's maximum data list length for the report type.
		/// </summary>
		internal static uint GetMaxDataListLength(SafeHandle preparsedData, HIDP_REPORT_TYPE reportType)
		{
			return (hidpi.HidP_MaxDataListLength(reportType, preparsedData));
		}


		internal static string GetUsagePageDescription(HID_USAGE_PAGE page)
		{
			var description = ((HID_USAGE_PAGE)page).ToString();
			// A value with no named enum member turns into its decimal digits, so a leading digit
			// sends it to the hex Reserved label.
			if (char.IsDigit(description[0]))
			{
				description = string.Format("Reserved (0x{0:x})", page);
			}
			return (description);
		}

		/// <summary>
		/// The page chooses which usage enum the number is cast to. UNDEFINED, UNICODE, MEDICAL,
		/// MONITOR_RESERVED, CAMERA, both POWER_RESERVED pages and any unlisted page leave the
		/// description null.
		/// </summary>
		internal static string GetUsageDescription(HID_USAGE_PAGE page, ushort usage)
		{
			string description = null;
			switch (page)
			{
				case HID_USAGE_PAGE.UNDEFINED:
					break;
				case HID_USAGE_PAGE.GENERIC_DESKTOP:
					description = ((HID_USAGE_GENERIC_DESKTOP)usage).ToString();
					break;
				case HID_USAGE_PAGE.SIMULATION:
					description = ((HID_USAGE_SIMULATION)usage).ToString();
					break;
				case HID_USAGE_PAGE.VR:
					description = ((HID_USAGE_VR)usage).ToString();
					break;
				case HID_USAGE_PAGE.SPORT:
					description = ((HID_USAGE_SPORT)usage).ToString();
					break;
				case HID_USAGE_PAGE.GAME_CONTROL:
					description = ((HID_USAGE_GAME_CONTROL)usage).ToString();
					break;
				case HID_USAGE_PAGE.GENERIC_DEVICE:
					description = ((HID_USAGE_GENERIC_DEVICE)usage).ToString();
					break;
				case HID_USAGE_PAGE.KEYBOARD:
					description = ((HID_USAGE_KEYBOARD)usage).ToString();
					break;
				case HID_USAGE_PAGE.LED:
					description = ((HID_USAGE_LED)usage).ToString();
					break;
				case HID_USAGE_PAGE.BUTTON:
					description = ((HID_USAGE_BUTTON)usage).ToString();
					break;
				case HID_USAGE_PAGE.ORDINAL:
					description = ((HID_USAGE_ORDINAL)usage).ToString();
					break;
				case HID_USAGE_PAGE.TELEPHONY:
					description = ((HID_USAGE_TELEPHONY)usage).ToString();
					break;
				case HID_USAGE_PAGE.CONSUMER:
					description = ((HID_USAGE_CONSUMER)usage).ToString();
					break;
				case HID_USAGE_PAGE.DIGITIZER:
					description = ((HID_USAGE_DIGITIZER)usage).ToString();
					break;
				case HID_USAGE_PAGE.PHYSICAL_INTERFACE_DEVICE:
					description = ((HID_USAGE_PHYSICAL_INTERFACE_DEVICE)usage).ToString();
					break;
				case HID_USAGE_PAGE.UNICODE:
					break;
				case HID_USAGE_PAGE.ALPHANUMERIC_DISPLAY:
					description = ((HID_USAGE_ALPHANUMERIC_DISPLAY)usage).ToString();
					break;
				case HID_USAGE_PAGE.MEDICAL:
					break;
				case HID_USAGE_PAGE.MONITOR_USB:
					description = ((HID_USAGE_MONITOR_USB)usage).ToString();
					break;
				case HID_USAGE_PAGE.MONITOR_USB_ENUM:
					description = ((HID_USAGE_MONITOR_USB_ENUM)usage).ToString();
					break;
				case HID_USAGE_PAGE.MONITOR_VESA:
					description = ((HID_USAGE_MONITOR_VESA)usage).ToString();
					break;
				case HID_USAGE_PAGE.MONITOR_RESERVED:
					break;
				case HID_USAGE_PAGE.POWER:
					description = ((HID_USAGE_POWER_DEVICES)usage).ToString();
					break;
				case HID_USAGE_PAGE.BATTERY:
					description = ((HID_USAGE_BATTERY_DEVICES)usage).ToString();
					break;
				case HID_USAGE_PAGE.POWER_RESERVED1:
					break;
				case HID_USAGE_PAGE.POWER_RESERVED2:
					break;
				case HID_USAGE_PAGE.BARCODE_SCANNER:
					description = ((HID_USAGE_BARCODE_SCANNER)usage).ToString();
					break;
				case HID_USAGE_PAGE.WEIGHING_DEVICE:
					description = ((HID_USAGE_WEIGHING_DEVICE)usage).ToString();
					break;
				case HID_USAGE_PAGE.MAGNETIC_STRIPE_READERS:
					description = ((HID_USAGE_MAGNETIC_STRIPE_READER)usage).ToString();
					break;
				case HID_USAGE_PAGE.CAMERA:
					break;
				case HID_USAGE_PAGE.ARCADE:
					description = ((HID_USAGE_ARCADE)usage).ToString();
					break;
			}
			// Both a null description and an unnamed usage get a hex label. For example, usage 300
			// with no enum member gives "300", which becomes "Vendor Specific (0x12c)".
			if (string.IsNullOrEmpty(description) || char.IsDigit(description[0]))
			{
				description = string.Format("Vendor Specific (0x{0:x})", usage);
			}
			return (description);
		}

		#endregion
	}
}
