/*
 * Relays the list view's mouse messages to the items and column headers under the cursor. It also
 * makes sure that the element which received a mouse-down sees a matching mouse-up.
 * MouseMessageRelayHandler turns each routed message into zero or more relayed events, and Notify
 * hands them in order to InvokeMouseEvent. InvokeMouseEvent fires each event and keeps the
 * mouse-down target and button in fields, so the state carries over from one message to the next.
 */
using System.Collections.Generic;
using System.Native;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages;
using Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying;

namespace Vellalor.digiTICKET.Controls.Metro.Controls
{
    partial class MetroListView
    {
        internal class ListViewRelayMouseMessagesNotifier : MessageNotifierBase, IMouseMessageRelayer
        {
            /// <summary>
            /// _DownButton and _MouseDownTarget are set on a relayed down event and are read when
            /// an up event arrives later. _MouseDownTarget is cleared once the final button is
            /// released.
            /// </summary>
            private MouseMessageRelayHandler _MouseMessageRelayHandler = new MouseMessageRelayHandler();
            private MouseButtons _DownButton;
            private IRelayMouse _MouseDownTarget;

            public ListViewRelayMouseMessagesNotifier()
                : this(null)
            {
            }

            public ListViewRelayMouseMessagesNotifier(IEnumerable<int> messageIds)
                : base(ConcatMessageIds(messageIds, MouseMessageRelayHandler.MessageIds))
            {
            }

            private void InvokeMouseEvent(ref Message m, RelayedMouseEventData relayedEventData)
            {
                // The relay always fires first, and the bookkeeping below only decides whether an
                // extra mouse-up is owed. Example: press on item A and release over item B with no
                // button still held. B gets its normal relayed up, then A gets a synthesized up at
                // the release point with the remembered button and zero clicks and delta.
                relayedEventData.InvokeRelay();
                switch (relayedEventData.EventType)
                {
                    case RelayedMouseEventType.Down:
                        _MouseDownTarget = relayedEventData.Target;
                        _DownButton = ((MouseEventArgs) relayedEventData.EventArgs).Button;
                        break;
                    case RelayedMouseEventType.Up:
                        // While any button is still held, the down target is kept, so the
                        // synthesized up waits for the last release.
                        if (_MouseDownTarget != null && Win32.MouseButtons == MouseButtons.None)
                        {
                            var point = Win32.GET_POINT_LPARAM(m.LParam);
                            if (_MouseDownTarget != relayedEventData.Target)
                            {
                                _MouseDownTarget.OnRelayMouseUp(new MouseEventArgs(_DownButton, 0, point.X, point.Y, 0));
                            }
                            _MouseDownTarget = null;
                        }
                        break;
                }
            }

            /// <summary>
            /// One message can yield several relayed events, and each one passes through
            /// InvokeMouseEvent in the order TryHandle returns them.
            /// </summary>
            protected override void Notify(ref Message m)
            {
                IEnumerable<RelayedMouseEventData> relayedEventsData;
                if (_MouseMessageRelayHandler.TryHandle(ref m, out relayedEventsData))
                {
                    foreach (var relayedMouseEventData in relayedEventsData)
                    {
                        InvokeMouseEvent(ref m, relayedMouseEventData);
                    }
                }
            }
        }
    }
}
