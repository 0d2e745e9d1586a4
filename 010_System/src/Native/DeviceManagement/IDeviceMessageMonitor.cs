/*
 * Message-monitor contract for device notifications, exposing the filter, the notification type
 * and the change callback.
 */
namespace System.Native.DeviceManagement
{
    interface IDeviceMessageMonitor : IMessageMonitor
    {
        object NotificationFilter { get; }
        DEVICE_NOTIFY NotificationType { get; }
        void OnDeviceChanged(DeviceChangedEventArgs e);
    }
}
