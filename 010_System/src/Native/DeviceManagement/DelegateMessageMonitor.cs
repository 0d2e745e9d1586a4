/*
 * Adapts DeviceMessageMonitor so that the registration filter, the device-instance lookup and the
 * applicability test come from delegates supplied by the caller instead of from a subclass. Each
 * override forwards to its delegate, and the broadcast struct is passed by ref so a delegate can
 * read or change it. The constructor does not check the delegates for null, so a null one fails
 * only when the base class first calls it.
 */
using System.Native.DeviceManagement.Headers;


namespace System.Native.DeviceManagement
{
    public class DelegateMessageMonitor<TBroadcast> : DeviceMessageMonitor<TBroadcast> where TBroadcast : struct
    {
        private GetValueEventTypeDevBroadcast<DEVINST, TBroadcast> _GetDevInstDelegate;

        private Func<TBroadcast> _GetFilterDelegate;

        private GetValueEventTypeDevBroadcast<bool, TBroadcast> _IsApplicableDelegate;

        private readonly DEVICE_NOTIFY _NotificationType;

        /// <summary>
        /// Calls the filter delegate on every read, so each read can return a newly built broadcast
        /// struct.
        /// </summary>
        protected override TBroadcast Filter => _GetFilterDelegate();

        protected override DEVICE_NOTIFY NotificationType => _NotificationType;

        public DelegateMessageMonitor(
                        DEVICE_NOTIFY notificationType, 
                        Func<TBroadcast> getFilterDelegate,
                        GetValueEventTypeDevBroadcast<DEVINST, TBroadcast> getDevInstDelegate,
                        GetValueEventTypeDevBroadcast<bool, TBroadcast> isApplicableDelegate)
        {
            _NotificationType = notificationType;

            _GetFilterDelegate = getFilterDelegate;

            _GetDevInstDelegate = getDevInstDelegate;

            _IsApplicableDelegate = isApplicableDelegate;
        }

        /// <summary>
        /// Returns whatever the delegate yields for this event type and broadcast.
        /// </summary>
        protected override DEVINST GetDevInst(DBT eventType, ref TBroadcast devBroadcast)
        {
            return _GetDevInstDelegate(eventType, ref devBroadcast);
        }

        protected override bool IsApplicable(DBT eventType, ref TBroadcast devBroadcast)
        {
            return _IsApplicableDelegate(eventType, ref devBroadcast);
        }
    }
}
