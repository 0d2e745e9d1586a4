/*
 * Registers a window or service handle for device notifications and returns the registration
 * wrapped in a SafeNotifyHandle. The two structure overloads copy the filter into memory from
 * Alloc, which is disposed once the native call returns. The third passes a filter handle the
 * caller owns, unchanged. Each overload checks the native result with MustNotEqual against zero.
 */
using System.Native.DeviceManagement.Headers;
using System.Runtime.InteropServices;

namespace System.Native
{
	public static partial class Win32
	{
		internal static SafeHandle RegisterDeviceNotification(IntPtr hRecipient, ref DEV_BROADCAST_DEVICEINTERFACE devBroadcast, DEVICE_NOTIFY flags)
		{
			IntPtr result;
			using (var devBroadcastPtr = Alloc((object)devBroadcast))
			{
				result = MustNotEqual<IntPtr>(RegisterDeviceNotification(hRecipient, GetHandleOrZero(devBroadcastPtr), flags), IntPtr.Zero);
			}

			return new SafeNotifyHandle(result);
		}

		internal static SafeHandle RegisterDeviceNotification(IntPtr hRecipient, ref DEV_BROADCAST_HANDLE devBroadcast, DEVICE_NOTIFY flags)
		{
			IntPtr result;
			using (var devBroadcastPtr = Alloc((object)devBroadcast))
			{
				result = MustNotEqual<IntPtr>(RegisterDeviceNotification(hRecipient, GetHandleOrZero(devBroadcastPtr), flags), IntPtr.Zero);
			}

			return new SafeNotifyHandle(result);
		}

		public static SafeHandle RegisterDeviceNotification(IntPtr hRecipient, SafeHandle notificationFilter, DEVICE_NOTIFY flags)
		{
			if (notificationFilter == null)
				throw new ArgumentNullException("notificationFilter");
			if (notificationFilter.IsInvalid)
				throw new ArgumentException("Handle is invalid", "notificationFilter");

			// The caller keeps ownership of notificationFilter; only its raw pointer is passed,
			// after the null and validity checks above.
			IntPtr result = MustNotEqual<IntPtr>(RegisterDeviceNotification(hRecipient, notificationFilter.DangerousGetHandle(), flags), IntPtr.Zero);
			return new SafeNotifyHandle(result);
		}
	}
}
