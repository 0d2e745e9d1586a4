/*
 * Supplies the item list that an items adapter works on for a menu, and wraps the items of main
 * menus in a padded collection. GetItems picks the wrapper only when the menu type derives from
 * MainMenu and caches it; other menus get their MenuItems directly. The wrapper keeps the real
 * menu collection at two or more entries by appending disabled, empty-text placeholder items,
 * which it counts in _FakeCount. It hides them from Count, enumeration and CopyTo. Inserts use up
 * one placeholder before adding and removals pad again afterwards, so placeholders stay at the
 * end.
 */
using System;
using System.Collections;
using System.Native;
using System.ServiceModel;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters.ItemsAdapters
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Casting helper.")]
    internal class MenuItemsAdapter<TMenu> : ItemsAdapterBase<TMenu> where TMenu : Menu, IExtensibleObject<TMenu>
    {
        /// <summary>
        /// The wrapper is cached for the adapter's lifetime: it is built from the first component
        /// passed and reused on every later call.
        /// </summary>
        private IList _Temp;

        protected override IList GetItems(TMenu component)
        {
            if (component == null)
            {
                throw new ArgumentNullException("component");
            }

            // Decided from the generic type argument, not from the runtime type of the component.
            if (typeof(MainMenu).IsAssignableFrom(typeof(TMenu)))
            {
                return _Temp ?? (_Temp = new MainMenuItemCollection(component.MenuItems));
            }

            return component.MenuItems;
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Casting helper.")]
    internal class MainMenuItemCollection : IList
    {
        /// <summary>
        /// Number of placeholder items currently at the end of the real collection; Count subtracts
        /// it.
        /// </summary>
        private int _FakeCount;
        private WeakValue<IList> _WeakMenuItemCollection;

        public MainMenuItemCollection(Menu.MenuItemCollection menuItemCollection)
        {
            _WeakMenuItemCollection = new WeakValue<IList>(menuItemCollection);

            // Example: an empty menu gets two placeholders, so Count is 0 while the real
            // collection holds 2.
            EnsureAtLeast2Items();
        }

        public int Count
        {
            get
            {
                return VisibleCount;
            }
        }

        bool ICollection.IsSynchronized
        {
            get
            {
                return false;
            }
        }

        object ICollection.SyncRoot
        {
            get
            {
                return _WeakMenuItemCollection.Value;
            }
        }

        private int VisibleCount
        {
            get
            {
                return _WeakMenuItemCollection.Value.Count - _FakeCount;
            }
        }

        /// <summary>
        /// Copies items until the first placeholder, so only the visible items land in the array.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            foreach (MenuItem item in _WeakMenuItemCollection.Value)
            {
                if (IsFakeMenuItem(item))
                {
                    break;
                }

                array.SetValue(item, index++);
            }
        }

        /// <summary>
        /// A real item that is disabled and has empty text looks like a placeholder, so it also
        /// ends the enumeration.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            foreach (MenuItem item in _WeakMenuItemCollection.Value)
            {
                if (IsFakeMenuItem(item))
                {
                    break;
                }

                yield return item;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Reads the raw position in the real collection, so indexes at Count and above return
        /// placeholder items. The setter does not support replacing an item.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return _WeakMenuItemCollection.Value[index];
            }

            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Example from an empty menu: Add(a) returns 0, drops one placeholder and leaves [a,
        /// placeholder]; Add(b) then returns 1 and leaves [a, b] with no placeholders.
        /// </summary>
        public int Add(object value)
        {
            int index = VisibleCount;

            Insert(index, value);

            return index;
        }

        /// <summary>
        /// Removes from the front until only placeholders remain; each RemoveAt pads the collection
        /// back up to two entries.
        /// </summary>
        public void Clear()
        {
            while (VisibleCount > 0)
            {
                RemoveAt(0);
            }
        }

        /// <summary>
        /// Checked against the real collection, placeholders included.
        /// </summary>
        public bool Contains(object value)
        {
            return _WeakMenuItemCollection.Value.Contains(value);
        }

        public int IndexOf(object value)
        {
            return _WeakMenuItemCollection.Value.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            // Drops the last entry, which is a placeholder whenever any remain, so the new item
            // takes its slot instead of being added on top of the padding.
            if (_FakeCount > 0)
            {
                _WeakMenuItemCollection.Value.RemoveAt(_WeakMenuItemCollection.Value.Count - 1);
                _FakeCount--;
            }

            _WeakMenuItemCollection.Value.Insert(index, value);
        }

        public void Remove(object value)
        {
            int index = IndexOf(value);

            RemoveAt(index);
        }

        /// <summary>
        /// Rejects indexes at or past the visible count, so placeholders cannot be removed through
        /// this method. Example: removing a from [a, b] leaves [b], and padding then gives [b,
        /// placeholder] with _FakeCount 1.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (!(index < Count))
            {
                throw new ArgumentOutOfRangeException("index");
            }

            try
            {
                _WeakMenuItemCollection.Value.RemoveAt(index);

                EnsureAtLeast2Items();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Appends placeholders one at a time until two entries exist, counting each one.
        /// </summary>
        private void EnsureAtLeast2Items()
        {
            while (_WeakMenuItemCollection.Value.Count < 2)
            {
                _WeakMenuItemCollection.Value.Add(CreateFakeMenuItem());
                _FakeCount++;
            }
        }

        private static MenuItem CreateFakeMenuItem()
        {
            return new MenuItem { Text = string.Empty, Enabled = false };
        }

        /// <summary>
        /// Identifies placeholders by empty text plus disabled state, the two values that
        /// CreateFakeMenuItem sets.
        /// </summary>
        private static bool IsFakeMenuItem(MenuItem item)
        {
            return string.Equals(item.Text, string.Empty) && !item.Enabled;
        }
    }
}
