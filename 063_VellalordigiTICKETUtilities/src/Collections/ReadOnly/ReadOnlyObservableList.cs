/*
 * Read-only view over an ObservableList<T> that passes on the list's change notifications. The
 * constructor subscribes to both source events, and the relays raise them again with this wrapper
 * as sender. Listeners therefore see the read-only view rather than the mutable list.
 */
using System.Collections.Specialized;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly
{
    public class ReadOnlyObservableList<T> : ReadOnlyListBase<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public ReadOnlyObservableList(ObservableList<T> list) : base(list)
        {
            // The source list keeps this wrapper reachable through these handlers for as long as
            // the list lives; this class never unsubscribes.
            list.CollectionChanged += HandleCollectionChanged;
            list.PropertyChanged += HandlePropertyChanged;
        }

        private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnCollectionChanged(e);
        }
        private void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            // Local copy guards against the last handler unsubscribing between the null test and
            // the call.
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
                handler(this, args);
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, args);
        }
    }
}
