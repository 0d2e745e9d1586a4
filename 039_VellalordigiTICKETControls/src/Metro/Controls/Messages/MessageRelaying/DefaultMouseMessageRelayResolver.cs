/*
 * Finds the Metro component that a window message's mouse point belongs to. The control owning the
 * message handle is either the relay itself, or an item provider that maps points to child items.
 * For the item-provider case, the point is moved into the found item's own coordinates. Which of
 * the two cases applies is decided from the first control seen, then cached on the resolver.
 * Default is one shared instance for each TRelay type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Metro.Controls.Internal;
using Vellalor.digiTICKET.Utilities.Providers;


namespace Vellalor.digiTICKET.Controls.Metro.Controls.Messages.MessageRelaying
{
    internal class DefaultMouseMessageRelayResolver<TRelay> : IMouseMessageRelayResolver<TRelay>
        where TRelay : class, IMetroComponent
    {
        private ObjectRelayRelation _ObjectRelayRelation;

        /// <summary>
        /// Returns false, with relay null and relayPoint empty, when the handle has no WinForms
        /// control or when the provider has no item at the point.
        /// </summary>
        public bool TryGetRelay(ref Message m, Point point, out TRelay relay, out Point relayPoint)
        {
            relay = default(TRelay);
            relayPoint = default(Point);
            var control = Control.FromHandle(m.HWnd);
            if (control != null)
            {
                EnsureObjectRelayRelation(control);
                switch (_ObjectRelayRelation)
                {
                    case ObjectRelayRelation.Unknown:
                        break;
                    case ObjectRelayRelation.Same:
                        relay = (TRelay)(object)control;
                        relayPoint = point;
                        break;
                    case ObjectRelayRelation.ItemProvider:
                        // Example: an item with Left=10 and Top=5, hit at point (25,12), gives
                        // relayPoint (15,7) relative to that item.
                        var itemProvider = (IAssociatedItemProvider<Point, TRelay>)control;
                        if (itemProvider.TryGetItem(point, out TRelay itemRelay))
                        {
                            relay = itemRelay;
                            relayPoint = point;
                            relayPoint.Offset(-relay.Left, -relay.Top);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            return relay != null;
        }

        /// <summary>
        /// Runs only while the relation is Unknown. After that, later messages reuse the stored
        /// answer without testing the control's type again. A control that is neither a TRelay nor
        /// a point-based item provider raises NotSupportedException.
        /// </summary>
        private void EnsureObjectRelayRelation(object host)
        {
            if (_ObjectRelayRelation == ObjectRelayRelation.Unknown)
            {
                if (host is TRelay)
                {
                    _ObjectRelayRelation = ObjectRelayRelation.Same;
                }
                else if (host is IAssociatedItemProvider<Point, TRelay>)
                {
                    _ObjectRelayRelation = ObjectRelayRelation.ItemProvider;
                }
                else
                {
                    throw new NotSupportedException("Unable to determine object relay relation");
                }
            }
        }

        public static IMouseMessageRelayResolver<TRelay> Default
        {
            get { return _Default; }
        }

        private enum ObjectRelayRelation
        {
            Unknown,
            Same,
            ItemProvider
        }

        /// <summary>
        /// Created once per closed TRelay type, so every user of Default shares one cached
        /// relation.
        /// </summary>
        private static IMouseMessageRelayResolver<TRelay> _Default = new DefaultMouseMessageRelayResolver<TRelay>();
    }
}
