using System.Collections.Generic;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly.Internal
{
    // We want to ensure that the underlying item does not process it's own CollectionChangedEvents.
    // So we expose the INotifyPropertyChanged, and keep INotifyCollectionChanged private.
    internal class AsReadOnlySlowNotifyCollectionProperty<T>
        : AsReadOnlySlowNotifyCollection<T>, INotifyPropertyChanged
    {
        /// <summary>
        /// Null when the wrapped items do not raise property changes; subscriptions are then
        /// silently ignored.
        /// </summary>
        private INotifyPropertyChanged _Notify;

        public AsReadOnlySlowNotifyCollectionProperty(IEnumerable<T> items)
            : base(items)
        {
            _Notify = items as INotifyPropertyChanged;
        }

        /// <summary>
        /// Handlers are attached straight to the wrapped source, so the sender seen by subscribers
        /// is the source, not this wrapper.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                if (_Notify != null)
                    _Notify.PropertyChanged += value;
            }
            remove
            {
                if (_Notify != null)
                    _Notify.PropertyChanged -= value;
            }
        }
    }
}
