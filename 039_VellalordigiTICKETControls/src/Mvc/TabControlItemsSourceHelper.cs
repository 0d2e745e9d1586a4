/*
 * Binds a TabControl's pages to a source collection, using an item provider that builds a TabPage
 * for each element, and exposes the selected tab as its source element. SelectedItemChanged hooks
 * the control's SelectedIndexChanged only while it has subscribers. Each change is turned into the
 * source element at the newly selected index.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Controls.Mvc
{
    public class TabControlItemsSourceHelper : ItemsSourceHelper<TabControl, TabPage>
    {
        private EventHandler<ValueChangedEventArgs> _SelectedItemChanged;

        /// <summary>
        /// The provider is required here, so assigning ItemsSource alone is enough to fill the
        /// tabs.
        /// </summary>
        public TabControlItemsSourceHelper([NotNull] TabControl control, [NotNull] IAssociatedItemProvider<TabPage> itemProvider)
            : base(control, itemProvider)
        {
        }

        public event EventHandler<ValueChangedEventArgs> SelectedItemChanged
        {
            add
            {
                // Hooks the control only when the first subscriber arrives and unhooks when the
                // last one leaves, so the handler is never attached twice.
                var first = _SelectedItemChanged == null;

                _SelectedItemChanged += value;

                if (first && _SelectedItemChanged != null)
                {
                    Invoke(AddSelectedItemChanged);
                }
            }
            remove
            {
                var first = _SelectedItemChanged == null;

                _SelectedItemChanged -= value;

                if (!first && _SelectedItemChanged == null)
                {
                    Invoke(RemoveSelectedItemChanged);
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

        protected override void Add(TabControl control, TabPage value)
        {
            control.TabPages.Add(value);
        }

        private void AddSelectedItemChanged(TabControl control)
        {
            control.SelectedIndexChanged += OnSelectedIndexChanged;
        }

        protected override void Clear(TabControl control)
        {
            if (control.TabPages.Count > 0)
            {
                control.TabPages.Clear();
            }
        }

        /// <summary>
        /// SelectedIndex is -1 when no tab is selected, which gives null; otherwise the page
        /// position maps to the source element at the same position.
        /// </summary>
        private Object GetSelectedItem(TabControl control)
        {
            int index = control.SelectedIndex;
            return index > -1 ? GetItemsSourceElementAt(index) : null;
        }

        protected override void Insert(TabControl control, int index, TabPage value)
        {
            control.TabPages.Insert(index, value);
        }

        private void OnSelectedIndexChanged(Object sender, EventArgs e)
        {
            var control = (TabControl)sender;

            OnSelectedItemChanged(new ValueChangedEventArgs(GetSelectedItem(control)));
        }

        protected virtual void OnSelectedItemChanged(ValueChangedEventArgs e)
        {
            var handler = _SelectedItemChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected override void RemoveAt(TabControl control, int index)
        {
            // Removes the page found at that position; later pages shift down, matching the source
            // after its removal.
            control.TabPages.Remove(control.TabPages[index]);
        }

        private void RemoveSelectedItemChanged(TabControl control)
        {
            control.SelectedIndexChanged -= OnSelectedIndexChanged;
        }

        private void SetSelectedItem(TabControl control, Object value)
        {
            // A null value that the source does not contain gives -1, which clears the selection;
            // a non-null value missing from the source throws.
            int index = GetItemsSourceIndexOf(value);

            if (index == -1 && value != null)
            {
                throw new InvalidOperationException();
            }

            control.SelectedIndex = index;
        }
    }
}
