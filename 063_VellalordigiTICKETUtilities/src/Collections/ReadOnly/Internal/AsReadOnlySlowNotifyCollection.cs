/*
 * Adds change notification to the read-only sequence view by passing subscriptions straight to the
 * source when it implements INotifyCollectionChanged; for any other source, adding or removing a
 * handler does nothing. Raised events therefore come from the source itself, with it as sender.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly.Internal {
    internal class AsReadOnlySlowNotifyCollection<T> : AsReadOnlySlow<T>, INotifyCollectionChanged {
        private INotifyCollectionChanged _Notify;

        public AsReadOnlySlowNotifyCollection(IEnumerable<T> items) : base(items) {
            _Notify = items as INotifyCollectionChanged;
        }

        #region INotifyCollectionChanged Members
        public event NotifyCollectionChangedEventHandler CollectionChanged {
            add {
                if (_Notify != null) {
                    _Notify.CollectionChanged += value;
                }
            }
            remove {
                if (_Notify != null) {
                    _Notify.CollectionChanged -= value;
                }
            }
        }
        #endregion
    }
}
