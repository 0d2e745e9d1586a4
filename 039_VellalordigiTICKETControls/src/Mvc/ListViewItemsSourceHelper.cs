/*
 * Binds a ListView's items to a source collection and translates its selection between control
 * positions and source elements. Selection reads map selected indices back to source elements by
 * position. Selection writes look up the given values in the source and select or deselect the
 * matching rows. The two selection events hook the control's SelectedIndexChanged only while they
 * have subscribers, and Columns rebuilds the headers from IListViewColumn descriptions. No item
 * provider is passed to the base constructor, so ItemProvider must be assigned before any items
 * appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using ListView = System.Windows.Forms.ListView;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    public class ListViewItemsSourceHelper : ItemsSourceHelper<ListView, ListViewItem>
    {
        private IEnumerable<IListViewColumn> _Columns;
        /// <summary>
        /// Backing delegates for the custom event accessors; a null value means the control's
        /// SelectedIndexChanged is not hooked for that event.
        /// </summary>
        private EventHandler<ValueChangedEventArgs> _SelectedItemChanged;
        private EventHandler<ValueChangedEventArgs> _SelectedItemsChanged;

        public ListViewItemsSourceHelper([NotNull] ListView control)
            : base(control)
        {
        }

        public event EventHandler<ValueChangedEventArgs> SelectedItemChanged
        {
            add
            {
                // The control event is hooked only on the change from no subscribers to one, so it
                // is never attached twice; the hook is skipped if the control has been collected.
                var first = _SelectedItemChanged == null;

                _SelectedItemChanged += value;

                if (first && _SelectedItemChanged != null)
                {
                    Invoke(AddSelectedItemChanged);
                }
            }
            remove
            {
                // Unhooks only when the last subscriber leaves; removing a handler that was never
                // added leaves the delegate as it was and does nothing.
                var first = _SelectedItemChanged == null;

                _SelectedItemChanged -= value;

                if (!first && _SelectedItemChanged == null)
                {
                    Invoke(RemoveSelectedItemChanged);
                }
            }
        }

        public event EventHandler<ValueChangedEventArgs> SelectedItemsChanged
        {
            add
            {
                var first = _SelectedItemsChanged == null;

                _SelectedItemsChanged += value;

                if (first && _SelectedItemsChanged != null)
                {
                    Invoke(AddSelectedItemsChanged);
                }
            }
            remove
            {
                var first = _SelectedItemsChanged == null;

                _SelectedItemsChanged -= value;

                if (!first && _SelectedItemsChanged == null)
                {
                    Invoke(RemoveSelectedItemsChanged);
                }
            }
        }

        public IEnumerable<IListViewColumn> Columns
        {
            get { return _Columns; }
            set
            {
                // Reference comparison, so assigning a new sequence rebuilds the headers even if
                // its contents are the same.
                if (_Columns != value)
                {
                    var oldValue = _Columns;
                    _Columns = value;

                    OnColumnsChanged(oldValue, value);
                }
            }
        }

        public Object SelectedItem
        {
            get
            {
                return Invoke<Object>(GetSelectedItem);
            }
            set
            {
                Invoke<Object>(SetSelectedItem, value);
            }
        }

        public IList SelectedItems
        {
            get
            {
                // When the control has been collected, the getter returns an empty array rather
                // than null.
                return Invoke<IList>(GetSelectedItems, new Object[] { });
            }
            set
            {
                Invoke<IList>(SetSelectedItems, value);
            }
        }

        protected override void Add(ListView control, ListViewItem value)
        {
            control.Items.Add(value);
        }

        private void AddSelectedItemChanged(ListView control)
        {
            control.SelectedIndexChanged += OnSelectedItemChanged;
        }

        private void AddSelectedItemsChanged(ListView control)
        {
            control.SelectedIndexChanged += OnSelectedItemsChanged;
        }

        protected override void Clear(ListView control)
        {
            if (control.Items.Count > 0)
            {
                control.Items.Clear();
            }
        }

        /// <summary>
        /// Takes the first entry of SelectedIndices and maps it to the source element at that
        /// position; returns null when nothing is selected.
        /// </summary>
        private Object GetSelectedItem(ListView control)
        {
            var indices = control.SelectedIndices;
            var index = indices.Count > 0 ? indices[0] : -1;

            return index > -1 ? GetItemsSourceElementAt(index) : null;
        }

        private IList GetSelectedItems(ListView control)
        {
            var indices = control.SelectedIndices;
            // The indices are copied into an array and resolved in one pass over the source; an
            // empty selection returns an empty array without touching the source.
            return indices.Count > 0 ? GetItemsSourceElementsAt(indices.Cast<Int32>().ToArray()) : new object[] { };
        }

        protected override void Insert(ListView control, int index, ListViewItem value)
        {
            control.Items.Insert(index, value);
        }

        protected virtual void OnColumnsChanged(IEnumerable<IListViewColumn> oldValue, IEnumerable<IListViewColumn> newValue)
        {
            Invoke<IEnumerable<IListViewColumn>, IEnumerable<IListViewColumn>>(OnColumnsChanged, oldValue, newValue);
        }

        protected virtual void OnColumnsChanged(ListView control, IEnumerable<IListViewColumn> oldValue, IEnumerable<IListViewColumn> newValue)
        {
            // Headers are cleared only when an old description existed, so going from null to a
            // value appends to any headers already on the control.
            if (oldValue != null)
            {
                control.Columns.Clear();
            }

            if (newValue != null)
            {
                foreach (IListViewColumn current in newValue)
                {
                    control.Columns.Add(GetColumnHeader(current));
                }
            }
        }

        private void OnSelectedItemChanged(Object sender, EventArgs e)
        {
            // The control raises this on its own thread, so GetSelectedItem is called directly
            // rather than through Invoke.
            OnSelectedItemChanged(new ValueChangedEventArgs(GetSelectedItem((ListView)sender)));
        }

        protected virtual void OnSelectedItemChanged(ValueChangedEventArgs e)
        {
            var handler = _SelectedItemChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnSelectedItemsChanged(Object sender, EventArgs e)
        {
            OnSelectedItemsChanged(new ValueChangedEventArgs(GetSelectedItems((ListView)sender)));
        }

        protected virtual void OnSelectedItemsChanged(ValueChangedEventArgs e)
        {
            var handler = _SelectedItemsChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void RemoveAt(ListView control, int index)
        {
            control.Items.RemoveAt(index);
        }

        private void RemoveSelectedItemChanged(ListView control)
        {
            control.SelectedIndexChanged -= OnSelectedItemChanged;
        }

        private void RemoveSelectedItemsChanged(ListView control)
        {
            control.SelectedIndexChanged -= OnSelectedItemsChanged;
        }

        private void SetSelectedItem(ListView control, Object value)
        {
            // A null value that the source does not contain gives -1 and deselects every row; a
            // non-null value missing from the source throws.
            int index = GetItemsSourceIndexOf(value);

            if (index == -1 && value != null)
            {
                throw new InvalidOperationException();
            }

            // SelectedIndices is copied first because changing Selected alters that live
            // collection. With rows 1 and 4 selected and the value at position 4, row 1 is
            // deselected and row 4 is left as is.
            var selectedIndices = control.SelectedIndices.Cast<Int32>().ToArray();

            foreach (int currentIndex in selectedIndices)
            {
                if (currentIndex != index)
                {
                    control.Items[currentIndex].Selected = false;
                }
            }

            if (index > -1 && !control.Items[index].Selected)
            {
                control.Items[index].Selected = true;
            }
        }

        private void SetSelectedItems(ListView control, IList value)
        {
            var selectedIndices = control.SelectedIndices.Cast<Int32>().ToArray();

            // A null list deselects every row.
            if (value == null)
            {
                foreach (int i in selectedIndices)
                {
                    control.Items[i].Selected = false;
                }
            }
            else
            {
                // Only the differences are touched. With rows 0 and 2 selected and values at
                // positions 2 and 5, row 5 is selected, row 0 is deselected and row 2 keeps its
                // state. A value missing from the source throws before any row changes.
                var indices = GetItemsSourceIndicesOf(value);

                foreach (int i in indices.Except(selectedIndices))
                {
                    control.Items[i].Selected = true;
                }

                foreach (int i in selectedIndices.Except(indices))
                {
                    control.Items[i].Selected = false;
                }
            }
        }

        /// <summary>
        /// Copies the image index, text, alignment and width of one column description onto a new
        /// header.
        /// </summary>
        private static ColumnHeader GetColumnHeader(IListViewColumn value)
        {
            var header = ComponentProvider.Default.CreateComponent<ColumnHeader>();

            header.ImageIndex = value.ImageIndex;
            header.Text = value.Text;
            header.TextAlign = value.TextAlign;
            header.Width = value.Width;

            return header;
        }
    }
}
