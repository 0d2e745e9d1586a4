using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers
{
    /// <summary>
    /// An observable list that adds each item after the last item the comparer does not rank above it.
    /// </summary>
    internal class OrderedObservableList<T> : ObservableList<T>
    {
        private readonly IComparer<T> _Comparer;

        public OrderedObservableList(IComparer<T> comparer)
        {
            _Comparer = comparer ?? Comparer<T>.Default;
        }

        protected override int AddItem(T item)
        {
            int index = 0;
            while (index < Count && _Comparer.Compare(this[index], item) <= 0)
                index++;
            InsertItem(index, item);
            return index;
        }
    }
}
