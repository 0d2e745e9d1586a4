/*
 * Sends mouse messages to one component while capturing is on. StartCapturing registers a filter
 * on a MessageRouter; the filter takes every other mouse relayer out of the router and resolves
 * each handled message to the target. StopCapturing removes such filters, and each one puts its
 * set-aside relayers back. Target and router are held through WeakValue. A filter's Stop only
 * undoes something after its Start has run, and a second Start on the same filter does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying {
    internal static class CaptureNcMouseMessagesHelper {
        public static void StartCapturing<T>([NotNull] T target, [NotNull] MessageRouter messageRouter) where T : class, Internal.IMetroComponent, IRelayMouse {
            if(target == null) throw new ArgumentNullException("target");
            if(messageRouter == null) throw new ArgumentNullException("messageRouter");
            // The new filter is not kept here; StopCapturing later finds it again by searching the
            // router.
            new CaptureMouseMessagesFilter<T>(target).Start(messageRouter);
        }

        public static void StopCapturing<T>([NotNull] T target, [NotNull] MessageRouter messageRouter) where T : class, Internal.IMetroComponent, IRelayMouse {
            if(target == null) throw new ArgumentNullException("target");
            if(messageRouter == null) throw new ArgumentNullException("messageRouter");
            // The ToArray snapshot is needed because Stop removes filters from the router during
            // the loop. Every filter of this generic type is stopped, whichever target it was
            // created for; the target argument is only checked for null.
            foreach(CaptureMouseMessagesFilter<T> captureMouseMessagesFilter in messageRouter.OfType<CaptureMouseMessagesFilter<T>>().ToArray()) {
                captureMouseMessagesFilter.Stop();
            }
        }

        private sealed class CaptureMouseMessagesFilter<T> : MessageFilterBase, IMouseMessageRelayResolver<IRelayMouse>, IMouseMessageRelayer, IDisposable where T : class, Internal.IMetroComponent, IRelayMouse {
            private MouseMessageRelayHandler _MouseMessageRelayHandler;
            private IList<IMouseMessageRelayer> _SuppressedRelayers;
            private WeakValue<MessageRouter> _WeakMessageRouter;
            private WeakValue<T> _WeakRelayTarget;

            private T RelayTarget { get { return _WeakRelayTarget.Value; } }

            public CaptureMouseMessagesFilter([NotNull] T relayTarget) : base(MouseMessageRelayHandler.MessageIds) {
                if(relayTarget == null) throw new ArgumentNullException("relayTarget");
                _WeakRelayTarget = new WeakValue<T>(relayTarget);
                // The handler receives this filter, which implements the resolver interface, and
                // capturing is switched on before the filter is ever started.
                _MouseMessageRelayHandler = new MouseMessageRelayHandler(this);
                _MouseMessageRelayHandler.IsCapturing = true;
            }

            public void Dispose() {
                Stop();
                _WeakRelayTarget = null;
            }

            /// <summary>
            /// Always resolves to the relay target, whatever lies under the cursor. The point is
            /// converted from the message window to parent coordinates and then offset by the
            /// target's bounds, so a parent point (50,30) with bounds at (40,20) becomes (10,10).
            /// </summary>
            bool IMouseMessageRelayResolver<IRelayMouse>.TryGetRelay(ref Message m, Point point, out IRelayMouse relay, out Point relayPoint) {
                T relayTarget = RelayTarget;
                Rectangle oldBounds = ((Internal.IMetroPosition)relayTarget).Bounds;
                Internal.MetroComponentHelper.WindowToParent(relayTarget, m.HWnd, ref point);
                relay = relayTarget;
                relayPoint = new Point(point.X - oldBounds.X, point.Y - oldBounds.Y);
                return true;
            }

            protected override bool PreFilterMessage(ref Message m) {
                bool result = false;
                IEnumerable<RelayedMouseEventData> relayedMouseEventDataCollection;
                if(_MouseMessageRelayHandler.TryHandle(ref m, out relayedMouseEventDataCollection)) {
                    foreach(RelayedMouseEventData relayedMouseEventData in relayedMouseEventDataCollection) {
                        // Each event is relayed first. Presses, releases, wheel turns and clicks
                        // are then marked handled and make the method return true. Enter, leave,
                        // hover and move are relayed without changing the result.
                        relayedMouseEventData.InvokeRelay();
                        switch(relayedMouseEventData.EventType) {
                        case RelayedMouseEventType.Down:
                        case RelayedMouseEventType.Up:
                        case RelayedMouseEventType.Wheel:
                        case RelayedMouseEventType.Click:
                        case RelayedMouseEventType.DoubleClick:
                            result = relayedMouseEventData.EventArgs.Handled = true;
                            break;

                        case RelayedMouseEventType.None:
                        case RelayedMouseEventType.Enter:
                        case RelayedMouseEventType.Leave:
                        case RelayedMouseEventType.Hover:
                        case RelayedMouseEventType.Move:
                            break;

                        default:
                            throw new InvalidOperationException();
                        }
                    }
                }
                return result;
            }

            public void Start([NotNull] MessageRouter messageRouter) {
                if(messageRouter == null) throw new ArgumentNullException("messageRouter");
                // Only the first Start registers anything; later calls keep the original router
                // and the original suppressed list.
                if(_WeakMessageRouter == null) {
                    _WeakMessageRouter = new WeakValue<MessageRouter>(messageRouter);
                    // The other mouse relayers are collected before removal, excluding this
                    // filter, so that Stop can restore them.
                    _SuppressedRelayers = messageRouter.OfType<IMouseMessageRelayer>().Where(x => !ReferenceEquals(x, this)).ToList();
                    foreach(IMouseMessageRelayer mouseRelayer in _SuppressedRelayers) messageRouter.Remove(mouseRelayer);
                    messageRouter.Add(this);
                }
            }

            public void Stop() {
                // Exchange lets Stop act only once, even if it is called again or through Dispose,
                // and afterwards a new Start registers the filter again.
                WeakValue<MessageRouter> weakMessageRouter = Interlocked.Exchange(ref _WeakMessageRouter, null);
                if(weakMessageRouter != null) {
                    IList<IMouseMessageRelayer> suppressedRelayers = Interlocked.Exchange(ref _SuppressedRelayers, null);
                    MessageRouter messageRouter = weakMessageRouter.Value;
                    messageRouter.Remove(this);
                    // Suppressed relayers are added back only after this filter has been removed,
                    // in the order they were found.
                    foreach(IMouseMessageRelayer mouseRelayer in suppressedRelayers) messageRouter.Add(mouseRelayer);
                }
            }
        }
    }
}
