using System;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Native;
using Microsoft.Win32.SafeHandles;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Security;
using System.Windows.Forms;
using System.Reflection;

namespace Vellalor.digiTICKET.Controls.Hardware.Zebra.McShared.Native.Lite
{
	internal static class PInvokes
	{
		const int BYTE_SIZE = 1;
		const int DWORD_SIZE = 4;
		const int WCHAR_SIZE = 2;
		const int STRUCT_INFO_SIZE = DWORD_SIZE + DWORD_SIZE; /* Allocated, Used */
		const int OFFSET_AUX_DATA_BUFF = 140;

		//
		// IOCTL codes
		//
		private const int Type = 32;
		private const int METHOD_BUFFERED = 0;
		private const int METHOD_NEITHER = 0;
		private const int FILE_READ = 16384;
		private const int FILE_READ_WRITE = 49152;
		private const int FILE_WRITE = 32768;

		private const int IOCTL_SCAN = -1610555376;
		private const int IOCTL_WAIT_EVENT = -1610555284;
		private const int SCAN_BUFFERED   = -1610612736;
		private const int SCAN_NEITHER	  = -1610612736;
		private const int IOCTL_CANCEL_EVENT = -1610571664;
		private const int IOCTL_GET_EVENT = -1610588056;

		#region PINVOKES

		// This call allocates a buffer for an image, storing information such as the size of and amount of data contained in the buffer in the header information for the buffer.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_AllocateBuffer_W")]
		private static extern IntPtr SCAN_AllocateBuffer_W(bool isText, int size); 

		// This function cancels a read associated with a given request ID. If it is passed a NULL request it cancels all pending reads. If using buffered reads, this function does not retrieve the number of reads remaining in the buffer; use SCAN_GetBufferedReadCount instead.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_CancelRead")]
		private static extern Results SCAN_CancelRead(IntPtr reader, uint requestid);

		// This function clears buffered reads. When it completes, there are no images or decoded information available.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_ClearBufferedReads")]
		private static extern Results SCAN_ClearBufferedReads(IntPtr reader);

		// Closes the specified reader. Making this call deactivates the currently selected decoders and reader and releases all allocations associated with the specified reader.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_Close")]
		internal static extern Results SCAN_Close(IntPtr reader);

		// This function deallocates the buffer allocated by SCAN_AllocateBuffer_W.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_DeallocateBuffer_W")]
		internal static extern Results SCAN_DeallocateBuffer_W(IntPtr scanBuffer);

		// This call disables the current reader's ability to acquire images.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_Disable")]
		private static extern Results SCAN_Disable(IntPtr reader);

		// This call enables the current reader's ability to acquire images.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_Enable")]
		private static extern Results SCAN_Enable(IntPtr reader);

		// Closes the find handle to a file search on the same reader.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_FindClose")]
		internal static extern Results SCAN_FindClose(IntPtr findHandle); 

		// Finds the first file matching the specified file spec and returns info about it.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_FindFirst_W")]
		private static extern Results SCAN_FindFirst_W(ref SCAN_FINDINFO findInfo, ref IntPtr findHandle);

		// Finds subsequent files matching a file spec passed to SCAN_FindFirst.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_FindNext_W")]
		private static extern Results SCAN_FindNext_W(ref SCAN_FINDINFO findInfo, IntPtr findHandle);

		// This call clears the specified reader's read buffers.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_Flush")]
		private static extern Results SCAN_Flush(IntPtr reader);

		// This call returns the number of reads which are that have been completed successfully by the driver.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetBufferedReadCount")]
		private static extern Results SCAN_GetBufferedReadCount(IntPtr reader, ref uint labelCount);

		// This function retrieves a specified number of images from the reader's buffer.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetBufferedReads")]
		private static extern Results SCAN_GetBufferedReads(IntPtr reader, IntPtr buffer, ref uint bufferSize, ref uint labelCount);

		// Returns the operational parameters for a specified decoder type for a specified reader.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetDecoderParams")]
		private static extern Results SCAN_GetDecoderParams(IntPtr reader, IntPtr decoder, IntPtr decoderParameters);

		// This function returns device information to the caller.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetDeviceInfo")]
		private static extern Results SCAN_GetDeviceInfo(IntPtr reader, IntPtr devInfo);
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetDeviceInfo")]
		private static extern Results SCAN_GetDeviceInfo(IntPtr reader, ref DEVICE_INFO deviceInfo);

		// This function returns the current enabled decoders on a given reader.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetEnabledDecoders")]
		private static extern Results SCAN_GetEnabledDecoders(IntPtr reader, ref DECODER_LIST ptr);

		// Returns the current interface parameters.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetInterfaceParams")]
		private static extern Results SCAN_GetInterfaceParams(IntPtr reader, IntPtr interfaceParams);

		// Retrieves the device specific operational parameters
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetReaderParams")]
		private static extern Results SCAN_GetReaderParams(IntPtr reader, IntPtr readerParameters);

		// Retrieves a label from a reader
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetScanParameters_W")]
		private static extern Results SCAN_GetScanParameters_W(IntPtr reader, ref SCAN_PARAMS scanParameters);

		//reades the state of the operator scan button
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetSoftTrigger")]
		private static extern Results SCAN_GetSoftTrigger(IntPtr reader, IntPtr triggerState);

		// This function returns the decoders that are supported by the reader.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetSupportedDecoders")]
		private static extern Results SCAN_GetSupportedDecoders(IntPtr reader, ref DECODER_LIST ptr);

		// Returns the current UPC/EAN params.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetUPCEANParams")]
		private static extern Results SCAN_GetUPCEANParams(IntPtr reader, ref UPC_EAN_PARAMS upceanParameters);

		// Returns PDD, HAL, and SCNAPI version information.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_GetVersionInfo")]
		private static extern Results SCAN_GetVersionInfo(IntPtr reader, ref SCAN_VERSION_INFO verInfo);

		// This function allow sending device specific configuration.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_Ioctl")]
		private static extern Results SCAN_Ioctl(IntPtr reader, int ioctlCode, IntPtr inBuf, uint inBufSize, IntPtr outBuf, uint outBufSize, IntPtr actualOut);

		//opens a reader
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_Open")]
		private static extern Results SCAN_Open(string readerName, ref IntPtr reader);

		// This call stops buffered reads, but does not clear the buffer.
		// The reads already in the buffer can be retrieved using SCAN_GetBufferedReads.
		// To resume reading, use SCAN_ResumeBufferedReads.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_PauseBufferingReads")]
		private static extern Results SCAN_PauseBufferingReads(IntPtr reader);

		// This function is used to change attributes.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_RSMSetAttribute")]
		private static extern uint SCAN_RSMSetAttribute(IntPtr reader, IntPtr attrib);

		//Synchronous Read Calls

		// This function allows reading images without registering callbacks. This is a synchronous function, so the thread from which it is called blocks until an image is acquired or a timeout occurs.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_ReadLabelEvent_W")]
		private static extern Results SCAN_ReadLabelEvent_W(IntPtr reader, IntPtr scanBuffer, IntPtr eventHandle, uint timeout, ref uint requestID);

		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_ReadLabelWait_W")]
 		private static extern Results SCAN_ReadLabelWait_W(IntPtr reader, IntPtr scanBuffer, uint timeout);

		// This function sets up a Windows event that is signaled sometime after a read completes successfully.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_RegisterScanMessage")]
		private static extern Results SCAN_RegisterScanMessage(IntPtr reader, IntPtr hWnd, uint message);

		// This call resumes buffered reads that have been stopped by using SCAN_PauseBufferedReads.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_ResumeBufferingReads")]
		private static extern Results SCAN_ResumeBufferingReads(IntPtr reader);

		// Sets the operational parameters for the decoder
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_SetDecoderParams")]
		private static extern Results SCAN_SetDecoderParams(IntPtr reader, IntPtr decoder, IntPtr decoderParameters);

		// This function instructs the decoder lib (if the reader has one) to enable a specified set of decoders, and disable any that are not specified.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_SetEnabledDecoders")]
		private static extern Results SCAN_SetEnabledDecoders(IntPtr reader, ref DECODER_LIST ptr);

		// Sets the the interface parameters.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_SetInterfaceParams")]
		private static extern Results SCAN_SetInterfaceParams(IntPtr reader, IntPtr interfaceParams);

		// Sets the device specific reader parameters
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_SetReaderParams")]
		private static extern Results SCAN_SetReaderParams(IntPtr reader, IntPtr readerParameters);

		// Sets the operational parameters for the decoder
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_SetScanParameters_W")]
		private static extern Results SCAN_SetScanParameters_W(IntPtr reader, ref SCAN_PARAMS scanParameters);

		//controls the scanning for soft scan devices
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_SetSoftTrigger")]
		private static extern Results SCAN_SetSoftTrigger(IntPtr reader, IntPtr pbTriggerState);

		//Sets the additional parameters for the UPC/EAN decoders.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_SetUPCEANParams")]
		private static extern Results SCAN_SetUPCEANParams(IntPtr reader, ref UPC_EAN_PARAMS upceanParameters);

		// This call enables the reading of multiple images by the specified reader using a single read call.
		// Once this call is executed, no further calls, either synchronous or asynchronous, are allowed.
		// In then buffered reads mode, bar code data will not be delivered to the application, and images only rarely.
		// This mode is designed for high-speed image acquisition applications.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_StartBufferingReads")]
		private static extern Results SCAN_StartBufferingReads(IntPtr reader, ref BUFFERED_READ_PARAMS bufferedReadParams);

		// This call disables buffered reads that have been enabled using SCAN_StartBufferedReads.
		[DllImport("SCNAPI32.dll", EntryPoint="SCAN_StopBufferingReads")]
		private static extern Results SCAN_StopBufferingReads(IntPtr reader);
		#endregion

		//allocates the scan buffer
		internal static SafeHandle CreateScanBuffer(Boolean isText, Int32 bufferSize, ref uint allocSize)
		{
			//allocate buffer
			IntPtr allocPtr = SCAN_AllocateBuffer_W(isText, bufferSize);
			if(allocPtr == IntPtr.Zero)
			{
				// The null return carries no driver result code, so the last Win32 error is
				// reported instead.
				throw new OperationFailureException("SCAN_AllocateBuffer_W: ", Marshal.GetLastWin32Error());
			}
			// The buffer header is read straight after allocation: the DWORD at offset 0 is the
			// allocated size, and the DWORD at STRUCT_INFO_SIZE (byte 8) is added to it, so the
			// caller gets the sum of both fields as the size to use for this buffer.
			allocSize = (uint)Marshal.ReadInt32(allocPtr, 0);
			uint usedSize = (uint)Marshal.ReadInt32(allocPtr, STRUCT_INFO_SIZE);
			allocSize += usedSize;
			// Ownership of the native buffer passes to the returned safe handle; callers must
			// dispose it rather than free allocPtr themselves.
			return new SafeScanBuffer(allocPtr, true);
		}

		// This function cancels a read associated with a given request ID. If it is passed a NULL request it cancels all pending reads. If using buffered reads, this function does not retrieve the number of reads remaining in the buffer; use SCAN_GetBufferedReadCount instead.
		internal static void CancelRead(SafeHandle reader, uint dwRequestId)
		{
			Results result = SCAN_CancelRead( reader.DangerousGetHandle(), dwRequestId );
			
			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException( "SCAN_CancelRead: " + GetMessage(result), result );
			}
		}

		//controls the soft trigger
		internal static void ControlSoftTrigger(SafeHandle reader, TRIGGERMODES value)
		{
			// SOFT_ONCE and SOFT_ALWAYS both set the trigger on; values not listed do nothing.
			switch(value)
			{
				case TRIGGERMODES.HARD:
				{
					SetSoftTrigger(reader, false);
				}
					break;
     
				case TRIGGERMODES.SOFT_ONCE: //fall thru intended
				case TRIGGERMODES.SOFT_ALWAYS:
				{
					SetSoftTrigger(reader, true);
				}
					break;
			}
		}
    
		//This call disables the current reader's ability to acquire images. 
		internal static void Disable(SafeHandle reader)
		{
			Results result = SCAN_Disable( reader.DangerousGetHandle() );
			// E_SCN_NOTENABLED returns silently; every other non-success result from SCAN_Disable
			// raises.
			if(Results.SUCCESS != result && Results.E_SCN_NOTENABLED != result)
			{
				throw new OperationFailureException( "SCAN_Disable: " + GetMessage(result), result );
			}
		}

		// This call enables the current reader's ability to acquire images. 
		internal static void Enable(SafeHandle reader)
		{
			Results result = SCAN_Enable( reader.DangerousGetHandle() );   	
			
			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException( "SCAN_Enable: " + GetMessage(result), result );
			}
		}

		// Finds the first file matching the specified file spec and returns info about it.
		internal static SafeHandle FindFirst(ref SCAN_FINDINFO findInfo)
		{
			// The driver checks the STRUCT_INFO header, so Allocated must be the full marshalled
			// size of the struct and Used starts at 8, just the two header DWORDs.
			findInfo.Allocated = Marshal.SizeOf ((object)findInfo);
			findInfo.Used = 8;
			IntPtr findHandle = new IntPtr (0);
			Results result = SCAN_FindFirst_W(ref findInfo, ref findHandle);

			if(result != Results.SUCCESS)
			{
				throw new OperationFailureException( "SCAN_FindFirst : " + GetMessage(result), result );
			}
			else
			{
				// The find handle is wrapped so it reaches SCAN_FindClose through the safe handle
				// rather than leaking when the caller stops early.
				return new SafeFindHandle (findHandle, true);
			}
		}

		// Finds subsequent files matching a file spec passed to SCAN_FindFirst.
		internal static Boolean FindNext(SafeHandle findHandle, ref SCAN_FINDINFO findInfo)
		{
			Results result = SCAN_FindNext_W (ref findInfo, findHandle.DangerousGetHandle());

			// E_SCN_NOMOREITEMS is the normal end of the enumeration and is turned into false
			// instead of an exception; any other failure throws.
			if((Results.SUCCESS != result) && (Results.E_SCN_NOMOREITEMS != result))
			{
				throw new OperationFailureException( "SCAN_FindNext : " + GetMessage(result), result );
			}
			else if(Results.SUCCESS == result)
			{
				return true;
			}

			return false;
		}

		//This call clears the specified reader's read buffers.
		internal static Results Flush(IntPtr reader)
		{
			return SCAN_Flush( reader );
		}

		//This call returns the number of reads which are that have been completed successfully by the driver.
		internal static Results GetBufferedReadCount(IntPtr reader, ref uint labelCount)
		{
			return SCAN_GetBufferedReadCount( reader, ref labelCount );
		}

		//This function retrieves a specified number of images from the reader's buffer. 
		internal static Results GetBufferedReads(IntPtr reader, IntPtr buffer, ref uint bufferSize, ref uint labelCount)
		{
			return SCAN_GetBufferedReads( reader , buffer , ref bufferSize , ref labelCount );
		}

		// Returns the operational parameters for a specified decoder type for a specified reader.
		internal static Results GetDecoderParams(IntPtr reader, IntPtr decoder, IntPtr decoderParameters)
		{
			Results result = SCAN_GetDecoderParams( reader , decoder , decoderParameters);
			
			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException( "SCAN_GetDecoderParams: " + GetMessage(result), result );
			}

			return result;
		}

		// This function returns device information to the caller.
		internal static DEVICE_INFO GetDeviceInfo(IntPtr reader, DeviceInfo deviceInfo)
		{
			DEVICE_INFO dInfo = new DEVICE_INFO();
			// Allocated is the marshalled struct size and Used is 8, covering only the
			// Allocated/Used header, so the driver may fill the rest.
			dInfo.Allocated = (uint)Marshal.SizeOf ((object)dInfo);
			dInfo.Used = (uint)8;

			Results result = SCAN_GetDeviceInfo( reader, ref dInfo );

			if(Results.SUCCESS != result)
			{
				// The message prefix names SCAN_GetDecoderParams although the failing call is
				// SCAN_GetDeviceInfo.
				throw new OperationFailureException( "SCAN_GetDecoderParams: " + GetMessage(result), result );
			}

			return dInfo;
		}

		/// <summary>
		/// Maps a device type to the driver name passed to SCAN_Open. UNKNOWN throws
		/// ArgumentException, FIRSTAVAILABLE takes the first supported device, and any other type
		/// must match a supported device or InvalidOperationException is thrown.
		/// </summary>
		internal static string GetDeviceName(DEVICETYPES deviceType)
		{
			if(DEVICETYPES.UNKNOWN == deviceType)
			{
				throw new System.ArgumentException("Device type is unknown", "deviceType");
			}
			string deviceName = null;
			if(DEVICETYPES.FIRSTAVAILABLE == deviceType)
			{
				if(0 < Devices.SupportedDevices.Length)
				{
					deviceName = Devices.SupportedDevices[0].DeviceName;
				}
				else
				{
					throw new System.InvalidOperationException("Unable to locate supported device");
				}
			}
			else
			{
				deviceName = null;
				foreach(Device device in Devices.SupportedDevices)
				{
					if(deviceType == device.DeviceType)
					{
						deviceName = device.DeviceName;
						break;
					}
				}
				// A matching device whose name is null or empty is treated the same as no match.
				if(string.IsNullOrEmpty(deviceName))
				{
					throw new System.InvalidOperationException("Unable to locate supported device");
				}
			}
			return deviceName;
		}

		// This function returns the current enabled decoders on a given reader.
		internal static Results GetEnabledDecoders(IntPtr reader, ref DECODER_LIST decoderList)
		{
			return SCAN_GetEnabledDecoders( reader, ref decoderList );
		}

		/// <summary>
		/// Sends IOCTL_GET_EVENT with a 4-byte input buffer that also serves as the output buffer;
		/// the separate outputBuffer receives the byte count written. The event value itself is not
		/// returned, only the driver result.
		/// </summary>
		internal static Results GetEvent(IntPtr reader)
		{
			Results scanResult;

			// Both buffers are disposed as soon as the IOCTL returns, so nothing written into them
			// is readable after this method.
			using(SafeHandle inputBuffer = Win32.Alloc(DWORD_SIZE,true))
			using(SafeHandle outputBuffer = Win32.Alloc(DWORD_SIZE,true))
			scanResult = SCAN_Ioctl(
				reader, IOCTL_GET_EVENT,
				inputBuffer.DangerousGetHandle(),DWORD_SIZE,
				inputBuffer.DangerousGetHandle(),DWORD_SIZE,
				outputBuffer.DangerousGetHandle());

			return scanResult;
		}

		// Returns the current interface parameters.
		internal static Results GetInterfaceParams(IntPtr reader, IntPtr interfaceParams)
		{
			return SCAN_GetInterfaceParams( reader , interfaceParams );
		}

		/// <summary>
		/// Turns a driver result code into readable text; any code not listed gives "Unexpected
		/// exception".
		/// </summary>
		internal static string GetMessage(Results value)
		{
			string result;
			switch (value)
			{
				case Results.E_SCN_INVALIDIOCTRL :
				{
					result = "The control code passed to DeviceIoControl is invalid.";
				}
					break;
				case Results.E_SCN_CANTOPENREGKEY :
				{
					result = "A required registry key could not be opened.";
				}
					break;
				case Results.E_SCN_INVALIDDEVICE :
				{
					result = "The physical device driver (PDD) DLL did not contain the required entry points.";
				}
					break;
				case Results.E_SCN_MISSINGFIELD :
				{
					result = "The size of a structure specified in a StructInfo is too small to contain a required field.";
				}
					break;
				case Results.E_SCN_CANTLOADCOMPRESSIONDLL :
				{
					result = "The Image Compression DLL can not be loaded.";
				}
					break;
				case Results.E_SCN_INVALIDDVCCONTEXT :
				{
					result = "An invalid device context ID was used.";
				}
					break;
				case Results.E_SCN_READINGACTIVEKEY :
				{
					result = "An error occurred reading the active driver registry key.";
				}
					break;
				case Results.CANCELED :
				{
					result = "A read request was cancelled.";
				}
					break;
				case Results.E_SCN_DEVICEDISABLED :
				{
					result = "Camera security policy not allowing to use camera.";
				}
					break;
				case Results.E_SCN_CANTLOADDEVICE :
				{
					result = "The physical device driver (PDD) could not be loaded.";
				}
					break;
				case Results.E_SCN_ALREADYINUSE :
				{
					result = "A requested reader resource is already in use.";
				}
					break;
				case Results.E_SCN_NOFEEDBACK :
				{
					result = "Attempt to perform physical device driver (PDD) feedback with no feedback capabilities.";
				}
					break;
				case Results.E_SCN_INVALIDSYMBOL :
				{
					result = "The symbol's format is invalid.";
				}
					break;
				case Results.E_SCN_INVALIDLICENSE :
				{
					result = "The platform does not have a valid license key.";
				}
					break;
				case Results.E_SCN_CANTLOADHALDLL :
				{
					result = "The Image HAL DLL can not be loaded.";
				}
					break;
				case Results.E_SCN_BUFFERSIZEOUT :
				{
					result = "The size of the buffer passed as an output to DeviceIoControl is less than sizeof(STRUCT_INFO) or is less than the size specified in StructInfo.dwAllocated.";
				}
					break;
				case Results.E_SCN_BUFFERSIZEIN :
				{
					result = "The size of the buffer passed as an input to DeviceIoControl is less than sizeof(STRUCT_INFO) or is less than the size specified in StructInfo.dwUsed.";
				}
					break;
				case Results.E_SCN_READTIMEOUT :
				{
					result = "A read request timed out.";
				}
					break;
				case Results.E_SCN_EXCEPTION :
				{
					result = "An exception occurred while trying to call the reader driver.";
				}
					break;
				case Results.E_SCN_STRUCTSIZE :
				{
					result = "A STRUCT_INFO structure field is invalid. Either dwAllocated or dwUsed is less than the size of STRUCT_INFO or dwUsed is greater than dwAllocated.";
				}
					break;
				case Results.E_SCN_BUFFERTOOSMALL :
				{
					result = "Data buffer is too small for incoming data.";
				}
					break;
				case Results.E_SCN_WIN32ERROR :
				{
					result = "A reader API function failed with a non-reader API error code. Call GetLastError to get extended error code.";
				}
					break;
				case Results.E_SCN_INVALIDDECODERDLL :
				{
					result = "At least one API is missing in Decoder DLL.";
				}
					break;
				case Results.E_SCN_READINGPARAMKEY :
				{
					result = "An error occurred reading the registry key containing the driver's settings.";
				}
					break;
				case Results.E_SCN_WRONGSTATE :
				{
					result = "The requested operation is inconsistent with the current state of the device.";
				}
					break;
				case Results.E_SCN_READINCOMPATIBLE :
				{
					result = "Attempt to submit a read that is incompatible with reads already queued.";
				}
					break;
				case Results.E_SCN_INVALIDARG :
				{
					result = "A passed argument is out of range.";
				}
					break;
				case Results.E_SCN_INVALIDPARAM :
				{
					result = "The value of a parameter either passed as an argument to a function or as a member of a structure is out of range or conflicts with other parameters.";
				}
					break;
				case Results.E_SCN_ALREADYSTARTED :
				{
					result = "An attempt was made to start the device when the device was already started.";
				}
					break;
				case Results.E_SCN_CANTREADREGVAL :
				{
					result = "A required registry value could not be read.";
				}
					break;
				case Results.E_SCN_INVALIDOPENCONTEXT :
				{
					result = "An attempt was made to access an invalid open context.";
				}
					break;
				case Results.E_SCN_READPENDING :
				{
					result = "Attempt to start a read when one is pending.";
				}
					break;
				case Results.E_SCN_OPENINGPARAMKEY :
				{
					result = "An error occurred opening the registry key containing the driver's settings.";
				}
					break;
				case Results.E_SCN_CANTLOADDECODERDLL :
				{
					result = "The specified decoder DLL can not be loaded.";
				}
					break;
				case Results.E_SCN_NOMOREITEMS :
				{
					result = "No more items are available to be returned from SCAN_FindFirst/SCAN_FindNext.";
				}
					break;
				case Results.E_SCN_NOTENOUGHMEMORY :
				{
					result = "An attempt to allocate memory failed.";
				}
					break;
				case Results.E_SCN_NOTINITIALIZED :
				{
					result = "The driver was accessed before a successful initialization.";
				}
					break;
				case Results.E_SCN_NULLPTR :
				{
					result = "A NULL pointer was passed for a required argument.";
				}
					break;
				case Results.E_SCN_CREATETHREAD :
				{
					result = "Unable to create a required thread.";
				}
					break;
				case Results.E_SCN_NOTSUPPORTED :
				{
					result = "Version of function not supported (e.g. ANSI vs. UNICODE).";
				}
					break;
				case Results.E_SCN_RSMATTRIBINVALID :
				{
					result = "The specific attribute number is not \u00A0valid on reader.";
				}
					break;
				case Results.E_SCN_NOTENABLED :
				{
					result = "An attempt was made to access the reader device and it was not enabled.";
				}
					break;
				case Results.E_SCN_CREATEEVENT :
				{
					result = "Unable to create a required event.";
				}
					break;
				case Results.E_SCN_INVALIDRESPONSE :
				{
					result = "Invalid response received from reader.";
				}
					break;
				case Results.E_SCN_DEVICEFAILURE :
				{
					result = "Required device is not present, already in use or not functioning properly.";
				}
					break;
				case Results.E_SCN_INVALIDSCANBUFFER :
				{
					result = "Attempt to access fields of an invalid scan buffer.";
				}
					break;
				case Results.E_SCN_CANTSTARTDEVICE :
				{
					result = "The device could not be started.";
				}
					break;
				case Results.E_SCN_OPENINGACTIVEKEY :
				{
					result = "An error occurred opening the active driver registry key.";
				}
					break;
				case Results.E_SCN_NOTINSEQUENCE :
				{
					result = "The scanned macro symbol is not part of the current macro sequence.";
				}
					break;
				case Results.E_SCN_MISSING_CONFIG :
				{
					result = "Missing configuration details.";
				}
					break;
				case Results.E_SCN_NOTINUSE :
				{
					result = "The specified reader resource was not allocated.";
				}
					break;
				case Results.E_SCN_NOTSTARTED :
				{
					result = "An attempt was made to use or stop the reader device and it was not started.";
				}
					break;
				case Results.E_SCN_ALREADYENABLED :
				{
					result = "An attempt was made to enable scanning when scanning was already enabled.";
				}
					break;
				case Results.E_SCN_READNOTPENDING :
				{
					result = "Attempt to cancel a read that is not pending.";
				}
					break;
				case Results.SUCCESS :
				{
					result = "The function completed successfully";
				}
					break;
				case Results.E_SCN_DUPLICATESYMBOL :
				{
					result = "The scanned macro symbol has already been scanned into the current macro sequence.";
				}
					break;
				case Results.E_SCN_I2CFAILURE :
				{
					result = "I2C communication failed.";
				}
					break;
				case Results.E_SCN_CANTGETDEFAULTS :
				{
					result = "The default parameters could not be obtained from the physical device driver (PDD).";
				}
					break;
				case Results.E_SCN_INVALIDHALDLL :
				{
					result = "At least one API function is missing in Image HAL DLL.";
				}
					break;
				case Results.E_SCN_INVALIDHANDLE :
				{
					result = "An invalid handle was passed to a function.";
				}
					break;
				default:
					result = "Unexpected exception";
					break;
			}
			return result;
		}

		/// <summary>
		/// Looks up text by string key. Callers passing Results.ToString() get enum names such as
		/// "E_SCN_READTIMEOUT", which match none of these keys, so those calls always fall through
		/// to the default text.
		/// </summary>
		internal static string GetMessage(string value)
		{
			string result;
			switch (value)
			{
				case "INVALIDPARAM": {
					result = "The parameter passed is not valid. It cannot be null or empty.";
				} break;
				case "INVALIDDEVICE": {
					result = "Invalid device. ";
				} break;
				case "ERROR_SETEVENT": {
					result = "Failure in setting event";
				} break;
				case "CANCEL_DURING_BUFFER": {
					result = "Cannot perform ScanCancel() in Buffered Scans mode";
				} break;
				case "INVALID_RSMATTRIB_RANGE": {
					result = "Invalid value. Allowed range for ReconnectAttempts: Minimum = 0 and Maximum = 0xFFFF";
				} break;
				case "ERROR_RESETEVENT": {
					result = "Failure in resetting event";
				} break;
				case "ERROR_CREATEEVENT": {
					result = "Failure in creating event";
				} break;
				case "DEVICENOTUNKNOWN": {
					result = "Device type cannot be UNKNOWN";
				} break;
				case "NEGATIVENUM": {
					result = "Negative values are not allowed. ";
				} break;
				default:
				{
					result = "Unexpected exception";
				} break;
			}
			return result;
		}
		
		// Retrieves the device specific operational parameters
		internal static Results GetReaderParams(IntPtr reader, IntPtr ptr)
		{
			return SCAN_GetReaderParams( reader, ptr);
		}

		// Retrieves the device specific reader parameters
		internal static object GetReaderParams(SafeHandle reader)
		{
			object imageReaderParams;
			// 500 bytes is the fixed room given to the driver for either reader-parameter layout;
			// the header says 500 allocated and 8 used.
			const int SIZE_READER_PARAMS = 500;
			using(SafeHandle sScanParams_dwAllocated_dwUsed = Win32.Alloc(SIZE_READER_PARAMS,true))
			{
				MarshalSafe.WriteInt32(sScanParams_dwAllocated_dwUsed,0,SIZE_READER_PARAMS);
				MarshalSafe.WriteInt32(sScanParams_dwAllocated_dwUsed,DWORD_SIZE,STRUCT_INFO_SIZE);

				Results result = SCAN_GetReaderParams( reader.DangerousGetHandle(), sScanParams_dwAllocated_dwUsed.DangerousGetHandle());
			
				if(Results.SUCCESS != result)
				{
					throw new OperationFailureException( "SCAN_GetReaderParams: " +
						GetMessage(result.ToString()), result );
				}
				else
				{
					// The reader type is the third DWORD, at offset 8 right after the
					// Allocated/Used header, and decides which struct the buffer is read as.
					READER_TYPE readerType = (READER_TYPE)MarshalSafe.ReadInt32(sScanParams_dwAllocated_dwUsed,DWORD_SIZE+DWORD_SIZE); //2#dwords
					switch(readerType) {
						case READER_TYPE.IMAGER: {
							imageReaderParams = MarshalSafe.ToStruct<IMAGER_READER_PARAMS>(sScanParams_dwAllocated_dwUsed);
							break;
						}
						case READER_TYPE.LASER: {
							imageReaderParams = MarshalSafe.ToStruct<LASER_READER_PARAMS>(sScanParams_dwAllocated_dwUsed);
							break;
						}
						// A reader type other than IMAGER or LASER has no managed layout here, so
						// it throws rather than return a struct of the wrong shape.
						default: {
							throw new System.ArgumentOutOfRangeException();
						}
					}
				}
			}
			return imageReaderParams;
		}

		// Retrieves a label from a reader 
		internal static Results GetScanParameters(IntPtr reader, ref SCAN_PARAMS scanParams)
		{
			return SCAN_GetScanParameters_W(reader, ref scanParams);
		}

		// Retrieves a label from a reader 
		internal static SCAN_PARAMS GetScanParameters(SafeHandle reader)
		{
			SCAN_PARAMS sScanParams = new SCAN_PARAMS();
			Results result = SCAN_GetScanParameters_W(reader.DangerousGetHandle(), ref sScanParams);
			
			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException( "SCAN_GetScanParameters_W: " + GetMessage(result), result );
			}
        
			return sScanParams;
		}

		// This function returns the decoders that are supported by the reader.
		internal static Results GetSupportedDecoders(IntPtr reader, ref DECODER_LIST decoderList)
		{
			// Allocated tells the driver how much of the struct it may fill; Used is left as the
			// caller set it.
			decoderList.Allocated = (uint)Marshal.SizeOf ((object)decoderList);
			return SCAN_GetSupportedDecoders( reader, ref decoderList );
		}

		//Returns the current UPC/EAN params.
		internal static Results GetUPCEANParameters(IntPtr reader, ref UPC_EAN_PARAMS clsUpceanParams)
		{
			// Allocated is reset to the marshalled size on every call so the driver sees a correct
			// header even if the caller did not set it.
			clsUpceanParams.Allocated = (uint)Marshal.SizeOf((object)clsUpceanParams);
			return SCAN_GetUPCEANParams(reader, ref clsUpceanParams);
		}

		// Returns PDD, HAL, and SCNAPI version information.
		internal static SCAN_VERSION_INFO GetVersionInfo(IntPtr reader)
		{
			SCAN_VERSION_INFO scnVerInfo = new SCAN_VERSION_INFO();
			scnVerInfo.Allocated = (uint)Marshal.SizeOf ((object)scnVerInfo);
			scnVerInfo.Used = (uint)8;

			Results result = SCAN_GetVersionInfo( reader, ref scnVerInfo );

			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException( "SCAN_GetVersionInfo: " + GetMessage(result), result );
			}
        
			return scnVerInfo;
		}

		//opens a reader
		internal static SafeHandle Open(string deviceName)
		{
			IntPtr readerHandle = IntPtr.Zero;
			Results result = SCAN_Open(deviceName, ref readerHandle);

			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException("SCAN_Open: " + GetMessage(result), result);
			}
			// The reader handle is owned by the returned safe handle from here on and is closed
			// when that handle is released.
			return new SafeReaderHandle(readerHandle, true);
		}

		// This call stops buffered reads, but does not clear the buffer. 
		// The reads already in the buffer can be retrieved using SCAN_GetBufferedReads. 
		// To resume reading, use SCAN_ResumeBufferedReads.
		internal static Results PauseBufferingReads(IntPtr reader)
		{
			return SCAN_PauseBufferingReads( reader );
		}

		// This call resumes buffered reads that have been stopped by using SCAN_PauseBufferedReads.
		internal static Results ResumeBufferingReads(IntPtr reader)
		{
			return SCAN_ResumeBufferingReads( reader );
		}

		//Closes the specified reader. Making this call deactivates the currently selected decoders and reader and releases all allocations associated with the specified reader.
		internal static void ScanClose(IntPtr reader)
		{
			Results result = SCAN_Close(reader);

			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException("SCAN_Close: " + GetMessage(result), result);
			}
		}

		// This function deallocates the buffer allocated by SCAN_AllocateBuffer_W.
		internal static void DeallocateBuffer(IntPtr pScanBuffer)
		{
			Results result = SCAN_DeallocateBuffer_W(pScanBuffer);
			
			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException("SCAN_DeallocateBuffer_W: "+GetMessage(result), result);
			}
		}

		//This function allows reading images without registering callbacks. This is a synchronous function, so the thread from which it is called blocks until an image is acquired or a timeout occurs. 
		internal static Results ReadLabelEvent(SafeHandle reader, SafeHandle scanbuff, SafeHandle eventHandle, UInt32 timeout, ref UInt32 requestid)
		{
			return SCAN_ReadLabelEvent_W(reader.DangerousGetHandle(), scanbuff.DangerousGetHandle(), eventHandle.DangerousGetHandle(), timeout, ref requestid);
		}
		//This function allows reading images without registering callbacks. This is a synchronous function, so the thread from which it is called blocks until an image is acquired or a timeout occurs. 
		internal static Results ReadLabelEvent(SafeHandle reader, SafeHandle scanbuff, System.Threading.WaitHandle eventHandle, UInt32 timeout, ref UInt32 requestid)
		{
			// WaitHandle.Handle is passed as a raw handle, so the WaitHandle must stay alive until
			// the read completes or is cancelled.
			return SCAN_ReadLabelEvent_W(reader.DangerousGetHandle(), scanbuff.DangerousGetHandle(), eventHandle.Handle, timeout, ref requestid);
		}

		//returns supported decoders
		internal static DECODER_LIST GetSupportedDecoders(SafeHandle readerHandle)
		{
			DECODER_LIST rv = new DECODER_LIST();
			rv.Allocated = (UInt32)Marshal.SizeOf((object)rv);
			Results scnResult = SCAN_GetSupportedDecoders(readerHandle.DangerousGetHandle(), ref rv);
			if(scnResult != Results.SUCCESS)
			{
				throw new OperationFailureException("SCAN_GetSupportedDecoders: "+GetMessage(scnResult.ToString()),scnResult);
			}
			return rv;
		}    
	
		//returns enabled decoders
		internal static DECODER_LIST GetEnabledDecoders(SafeHandle readerHandle)
		{
			DECODER_LIST rv = new DECODER_LIST();
			rv.Allocated = (UInt32)Marshal.SizeOf((object)rv);
			// Unlike GetSupportedDecoders, this sets Used to 8, the size of the header alone.
			rv.Used = (UInt32)8;
			Results scnResult = GetEnabledDecoders(readerHandle.DangerousGetHandle(), ref rv);
			if(scnResult != Results.SUCCESS)
			{
				throw new OperationFailureException("SCAN_GetEnabledDecoders:"+GetMessage(scnResult.ToString()), scnResult);
			}
			return rv;
		}    
		
		// returns decoder params
		internal static T GetDecoderParams<T>(SafeHandle readerHandle)
		{
			T result = default(T);
			// POINTER decoder types are not read and the method returns default(T).
			DecoderTypes decoderType = DECODER_PARAMS.GetDecoderType<T>();
			if(decoderType != DecoderTypes.POINTER)
			{
				// 108 bytes are reserved for the parameters; the header records 108 allocated and
				// 10 used.
				using(SafeHandle paramsHandle = Win32.Alloc(108,true))
				{
					Results scnResult;
					using(SafeHandle decoder = Win32.Alloc(decoderType))
					{
						MarshalSafe.WriteInt32(paramsHandle,0,108);
						MarshalSafe.WriteInt32(paramsHandle,DWORD_SIZE,10);
						scnResult = SCAN_GetDecoderParams(readerHandle.DangerousGetHandle(), (decoder.DangerousGetHandle()), paramsHandle.DangerousGetHandle());
					}
					// A failure for US4STATE is not thrown; the buffer is still converted, so the
					// result holds whatever the buffer contains.
					if(scnResult != Results.SUCCESS && decoderType != DecoderTypes.US4STATE)
					{
						throw new OperationFailureException("SCAN_GetDecoderParams: "+GetMessage(scnResult.ToString()), scnResult);
					}
					// The conversion reads from offset 0, so T must begin with the same
					// Allocated/Used header laid out in this buffer.
					result = MarshalSafe.ToStruct<T>(paramsHandle); //T header starts at the same external offset as this structure
				}
			}
			return result;
		}


		// Sets the operational parameters for the decoder
		internal static void SetDecoderParams<T>(SafeHandle readerHandle, ref T decoderParams)
		{
			DecoderTypes decoderType = DECODER_PARAMS.GetDecoderType<T>();
			// The decoder identifier and the parameter struct are each copied into unmanaged
			// memory that is freed when the call returns.
			using(SafeHandle decoder = Win32.Alloc(decoderType))
			using(SafeHandle decoderBuffer = Win32.Alloc(decoderParams))
			{
				Results scnResult = SCAN_SetDecoderParams(readerHandle.DangerousGetHandle(), (decoder.DangerousGetHandle()), decoderBuffer.DangerousGetHandle());
				if(Results.SUCCESS != scnResult)
				{
					throw new OperationFailureException("SCAN_SetDecoderParams: "+GetMessage(scnResult), scnResult);
				}
			}
		}

		// Sets the operational parameters for the decoder
		internal static Results SetDecoderParameters(IntPtr reader, IntPtr decoder, IntPtr decoderParams)
		{
			return SCAN_SetDecoderParams(reader, decoder, decoderParams);
		}

		// returns the current interface parameters
		internal static Object GetInterfaceParams(SafeHandle readerHandle)
		{
			object result;
			// 100 bytes are reserved for any interface layout; the header records 100 allocated
			// and 8 used.
			using(SafeHandle iparamsHandle = Win32.Alloc(100,true))
			{
				// An invalid allocation is reported as a marshal size failure before anything is
				// written to it.
				if (iparamsHandle.IsInvalid)
					throw new WrongMarshalSizeException("SCAN_GetInterfaceParams");

				MarshalSafe.WriteInt32(iparamsHandle,0,100);
				MarshalSafe.WriteInt32(iparamsHandle,DWORD_SIZE,STRUCT_INFO_SIZE);

				Results scnResult = GetInterfaceParams(readerHandle.DangerousGetHandle(), iparamsHandle.DangerousGetHandle());
				if(scnResult != Results.SUCCESS)
				{
					throw new OperationFailureException("SCAN_GetInterfaceParams: "+GetMessage(scnResult), scnResult);
				}
				else
				{
					// The interface type sits in the third DWORD, offset 8, and only SSI and
					// CAMSCAN have a managed layout; the other known types throw
					// NotSupportedException.
					INTERFACE_TYPES interfaceType = (INTERFACE_TYPES)MarshalSafe.ReadInt32(iparamsHandle,DWORD_SIZE+DWORD_SIZE); //2#dwords
					switch(interfaceType)
					{
						case INTERFACE_TYPES.QSNAC :
						{
							throw new System.NotSupportedException();
						}
						case INTERFACE_TYPES.SSI :
						{
							result = MarshalSafe.ToStruct<SSI_PARAMS>(iparamsHandle);
							break;
						}
						case INTERFACE_TYPES.LS48XX :
						{
							throw new System.NotSupportedException();
						}
						case INTERFACE_TYPES.LIGHTHOUSE :
						{
							throw new System.NotSupportedException();
						}
						case INTERFACE_TYPES.CAMSCAN :
						{
							result = MarshalSafe.ToStruct<CAMSCAN_PARAMS>(iparamsHandle);
							break;
						}
						default:
						{
							throw new System.ArgumentOutOfRangeException();
						}
					}
				}
			}
			return result;
		}

		// Sets the the interface parameters
		internal static void SetInterfaceParams(SafeHandle readerHandle, Object interfaceParams)
		{
			// The object is marshalled into unmanaged memory; an invalid handle here means it
			// could not be sized or copied.
			using(SafeHandle iparamsHandle = Win32.Alloc(interfaceParams,true))
			{
				if (iparamsHandle.IsInvalid)
					throw new WrongMarshalSizeException("SCAN_SetInterfaceParams");

				Results scnResult = SCAN_SetInterfaceParams(readerHandle.DangerousGetHandle(), iparamsHandle.DangerousGetHandle());

				if(Results.SUCCESS != scnResult)
				{
					throw new OperationFailureException("SCAN_SetInterfaceParams: "+GetMessage(scnResult), scnResult);
				}
			}
		}

		//This function instructs the decoder lib (if the reader has one) to enable a specified set of decoders, and disable any that are not specified. 
		internal static Results SetEnabledDecoders(IntPtr reader, ref DECODER_LIST decoderList)
		{
			Results result = SCAN_SetEnabledDecoders( reader, ref decoderList );
			if(Results.SUCCESS != result)
			{
				throw new OperationFailureException("SCAN_SetEnabledDecoders: "+GetMessage(result), result);
			}
			return result;
		}

		// Sets the the interface parameters
		internal static Results SetInterfaceParams(IntPtr reader, IntPtr interfaceParams)
		{
			return SCAN_SetInterfaceParams( reader , interfaceParams );
		}

		//Sets the device specific reader parameters
		internal static Results SetReaderParams(IntPtr reader, IntPtr readerParameters)
		{
			return SCAN_SetReaderParams( reader , readerParameters );
		}

		//Sets the device specific reader parameters
		internal static void SetReaderParams(SafeHandle reader, IMAGER_READER_PARAMS readerParameters)
		{
			using(SafeHandle readerParamsHandle = Win32.Alloc(readerParameters))
			{
				Results result = SCAN_SetReaderParams( reader.DangerousGetHandle(), readerParamsHandle.DangerousGetHandle() );
				if(Results.SUCCESS != result)
				{
					throw new OperationFailureException("SCAN_SetReaderParams: "+GetMessage(result), result);
				}
			}
		}

		//Sets the device specific reader parameters
		internal static void SetReaderParams(SafeHandle reader, LASER_READER_PARAMS readerParameters)
		{
			using(SafeHandle readerParamsHandle = Win32.Alloc(readerParameters))
			{
				Results result = SCAN_SetReaderParams( reader.DangerousGetHandle(), readerParamsHandle.DangerousGetHandle() );
				if(Results.SUCCESS != result)
				{
					throw new OperationFailureException("SCAN_SetReaderParams: "+GetMessage(result), result);
				}
			}
		}

		//Sets the operational parameters for the decoder
		internal static Results SetScanParameters(IntPtr reader, ref SCAN_PARAMS scanParams)
		{
			return SCAN_SetScanParameters_W( reader , ref scanParams );
		}

		//Sets the operational parameters for the decoder
		internal static void SetScanParameters(SafeHandle reader, ref SCAN_PARAMS scanParams)
		{
			//within the struct for scanParams, allocated and used should equal the size of SCAN_PARAMS
			Results result = SCAN_SetScanParameters_W (reader.DangerousGetHandle(), ref scanParams);

			if(Results.SUCCESS != result)
			{
				// The message prefix names SCAN_SetReaderParams although the failing call is
				// SCAN_SetScanParameters_W.
				throw new OperationFailureException("SCAN_SetReaderParams: " + GetMessage(result), result);
			}
		}

		/// <summary>
		/// this controls the property of waiting for the trigger switch
		/// </summary>
		/// <param name="reader">the reader we're mod'ing</param>
		/// <param name="triggerState">true to wait for a new trigger, false to use the last one</param>
		internal static void SetSoftTrigger(SafeHandle reader, Boolean triggerState)
		{
			Results result;
			using(SafeHandle pbValue = Win32.Alloc(DWORD_SIZE,true))
			{
				// The driver reads the trigger state as a 4-byte value, 1 for true and 0 for
				// false.
				MarshalSafe.WriteInt32(pbValue,triggerState?1:0);
				result = SCAN_SetSoftTrigger(reader.DangerousGetHandle(), pbValue.DangerousGetHandle());
			}

			if(result != Results.SUCCESS)
			{
				throw new OperationFailureException("SCAN_SetSoftTrigger: "+GetMessage(result), result);
			}
		}

		/// <summary>
		/// return the value of the property state property for the soft trigger
		/// </summary>
		/// <param name="reader">the reader we're reading onto</param>
		/// <returns>true, if waiting passively for soft trigger, false if directly scanning</returns>
		internal static Boolean GetSoftTrigger(SafeHandle reader)
		{
			Boolean rv; //true, if waiting passively for soft trigger, false if directly scanning
			using(SafeHandle pbValue = Win32.Alloc(DWORD_SIZE,true))
			{
				Results result = SCAN_GetSoftTrigger(reader.DangerousGetHandle(), pbValue.DangerousGetHandle());
				if(result != Results.SUCCESS)
				{
					throw new OperationFailureException("SCAN_GetSoftTrigger: "+GetMessage(result), result);
				}
				Int32 pbValueMarshaled = MarshalSafe.ReadInt32(pbValue); 
				// Any nonzero value the driver writes counts as true.
				rv = pbValueMarshaled!=0;
			}
			return rv;
		}
		// Sets the additional parameters for the UPC/EAN decoders.
		internal static Results SetUPCEANParameters(IntPtr reader, ref UPC_EAN_PARAMS upceanParams)
		{
			// Allocated is forced to the marshalled struct size before the set call so the driver
			// accepts the header.
			upceanParams.Allocated = (uint)Marshal.SizeOf ((object)upceanParams);
			return SCAN_SetUPCEANParams(reader, ref upceanParams);
		}

		//This call enables the reading of multiple images by the specified reader using a single read call.
		//Once this call is executed, no further calls, either synchronous or asynchronous, are allowed.
		//In then buffered reads mode, bar code data will not be delivered to the application, and images only rarely.
		//This mode is designed for high-speed image acquisition applications.
		internal static Results StartBufferingReads(IntPtr reader, ref BUFFERED_READ_PARAMS bufferedReadParams)
		{
			return SCAN_StartBufferingReads( reader , ref bufferedReadParams );
		}

		//This call disables buffered reads that have been enabled using SCAN_StartBufferedReads. 
		internal static Results StopBufferingReads(IntPtr reader)
		{
			return SCAN_StopBufferingReads( reader );
		}

		/// <summary>
		/// Non-throwing form of ControlSoftTrigger; a driver failure comes back through error and a
		/// false result. Here SOFT_ONCE leaves the trigger untouched, while ControlSoftTrigger sets
		/// it to true for SOFT_ONCE.
		/// </summary>
		internal static bool TryControlSoftTrigger(SafeHandle reader, TRIGGERMODES value, out OperationFailureException error)
		{
			error = null;
			try
			{
				switch(value)
				{
				case TRIGGERMODES.HARD:
					{
						SetSoftTrigger(reader, false);
						break;
					}
     
				case TRIGGERMODES.SOFT_ONCE:// no action needed
					{
						break;
					}

				case TRIGGERMODES.SOFT_ALWAYS:
					{
						SetSoftTrigger(reader, true);
						break;
					}
				}
			}
			catch(OperationFailureException exception)
			{
				error = exception;
			}
			// True only when no OperationFailureException was caught; other exception types still
			// propagate.
			return error == null;
		}
	}
}
