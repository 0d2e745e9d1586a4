/*
 * Adds PropertyChanged forwarding to the read-only list wrapper. The constructor checks the
 * wrapped list for INotifyPropertyChanged, and subscriptions go straight to it; they are dropped
 * silently when the list does not implement it.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Vellalor.digiTICKET.Utilities.Collections.ReadOnly.Internal
{
    internal class AsReadOnlyListNotifyCollectionProperty<T> : AsReadOnlyListNotifyCollection<T>, INotifyPropertyChanged
    {
        /// <summary>
        /// Separate from the base class's private field of the same name, which holds the
        /// collection-change side of the same list.
        /// </summary>
        INotifyPropertyChanged _Notify;

        public AsReadOnlyListNotifyCollectionProperty(IList<T> items) : base(items)
        {
            _Notify = items as INotifyPropertyChanged;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { if (_Notify != null) _Notify.PropertyChanged += value; }
            remove { if (_Notify != null) _Notify.PropertyChanged -= value; }
        }
    }
}//AsReadOnlyListNotifyCollectionProperty.cs
