/*
 * Read-only collection that raises its own CollectionChanged and PropertyChanged events. The
 * private Handle methods pass the event arguments they receive on to the virtual On methods, which
 * raise them again with this instance as sender; subclasses can override the On methods to
 * intercept or extend notification.
 */
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly
{
    public class ReadOnlyObservableCollection<T> : ReadOnlyCollectionBase<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event PropertyChangedEventHandler PropertyChanged;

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
            // Copying the delegate to a local before the null check means a handler that
            // unsubscribes between the check and the call cannot cause a null invocation.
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
