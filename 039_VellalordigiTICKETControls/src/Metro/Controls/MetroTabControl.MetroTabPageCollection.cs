/*
 * Wraps the tab control's page collection so that it holds only MetroTabPage items, exposing typed
 * indexers and ICollection<MetroTabPage>. Overloads taking a plain TabPage check for null, then
 * cast and throw NotSupportedException when the page is not a MetroTabPage, before passing it to
 * the matching typed overload. Overloads taking strings build a new MetroTabPage and route it
 * through Add or Insert, so every addition ends in the base collection. Enumeration reads the
 * owner's base TabPages and casts each page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Annotations;
namespace Vellalor.digiTICKET.Controls.Metro.Controls {
    partial class MetroTabControl {
        internal class MetroTabPageCollection : TabControl.TabPageCollection, ICollection<MetroTabPage> {
            private TabControl _Owner;
            /// <summary>
            /// The getter casts whatever the base collection holds at that index, so it relies on
            /// every page being a MetroTabPage.
            /// </summary>
            public new MetroTabPage this[int index] {
                get { return (MetroTabPage)base[index]; }
                set { base[index] = value; }
            }
            /// <summary>
            /// The base key lookup returns null when no page has that key, and the cast passes that
            /// null through.
            /// </summary>
            public new MetroTabPage this[string key] {
                get { return (MetroTabPage)base[key]; }
            }
            public MetroTabPageCollection([NotNull] TabControl owner)
                : base(owner) {

                // The check runs only after the base constructor has already received owner; the
                // stored owner is what GetEnumerator reads from.
                if (owner == null) { throw new ArgumentNullException("owner"); }
                _Owner = owner;
            }
            public void Add(MetroTabPage value) {
                if (value == null) { throw new ArgumentNullException("value"); }
                base.Add(value);
            }
            public Boolean Contains(MetroTabPage page) {
                if (page == null) { throw new ArgumentNullException("page"); }
                return base.Contains(page);
            }
            /// <summary>
            /// Writes pages in order from arrayIndex upward; for example, three pages copied at
            /// arrayIndex 2 fill slots 2, 3 and 4, and the array itself enforces the bounds.
            /// </summary>
            public void CopyTo([NotNull] MetroTabPage[] array, Int32 arrayIndex) {
                if (array == null) {
                    throw new ArgumentNullException("array");
                }
                foreach (MetroTabPage item in this) {
                    array[arrayIndex++] = item;
                }
            }
            /// <summary>
            /// Looks the page up first so the result can report whether it was present; an index of
            /// -1 returns false and removes nothing.
            /// </summary>
            Boolean ICollection<MetroTabPage>.Remove(MetroTabPage item) {
                Int32 index = this.IndexOf(item);
                if (index > -1) {
                    Remove(item);
                }
                return index > -1;
            }
            /// <summary>
            /// _Owner is typed as TabControl, so this reads the base TabPages property rather than
            /// the typed one declared on MetroTabControl.
            /// </summary>
            public new IEnumerator<MetroTabPage> GetEnumerator() {
                return _Owner.TabPages.Cast<MetroTabPage>().GetEnumerator();
            }
            public new void Add(String key, String text, String imageKey) {
                var page =
                    new MetroTabPage {
                        Name = key,
                        Text = text,
                        ImageKey = imageKey
                 };
                Add(page);
            }
            public new void Add(String key, String text, Int32 imageIndex) {
                var page = new MetroTabPage {
                    Name = key,
                    Text = text,
                    ImageIndex = imageIndex
                };
                Add(page);
            }
            public new void Add(String key, String text) {
                var page = new MetroTabPage { Name = key, Text = text };
                Add(page);
            }
            public new void Add(String text) {
                var page = new MetroTabPage { Text = text };
                Add(page);
            }
            /// <summary>
            /// Because page is statically a MetroTabPage, the call below binds to the typed Add
            /// overload and not back to this one.
            /// </summary>
            public new void Add(TabPage value) {
                if (value == null) { throw new ArgumentNullException("value"); }
                var page = value as MetroTabPage;
                if (page == null) {
                    throw new NotSupportedException();
                }
                this.Add(page);
            }
            /// <summary>
            /// Pages are added one at a time, so a null element throws partway through and leaves
            /// the earlier pages already added.
            /// </summary>
            public void AddRange(MetroTabPage[] pages) {
                if (pages == null) { throw new ArgumentNullException("pages"); }
                foreach (var page in pages) {
                    Add(page);
                }
            }
            public new void AddRange(TabPage[] pages) {
                if (pages == null) { throw new ArgumentNullException("pages"); }
                // This array cast succeeds only when the runtime array type is MetroTabPage[]; a
                // TabPage[] whose elements are all MetroTabPage still yields null here.
                var item = pages as MetroTabPage[];
                if (item == null) {
                    throw new NotSupportedException();
                }
                AddRange(item);
            }
            public new Boolean Contains(TabPage page) {
                if (page == null) { throw new ArgumentNullException("page"); }
                var metroPage = page as MetroTabPage;
                if (metroPage == null) {
                    throw new NotSupportedException();
                }
                return this.Contains(metroPage);
            }
            /// <summary>
            /// Returns -1 when the page is not in the collection, which the explicit Remove relies
            /// on.
            /// </summary>
            public Int32 IndexOf(MetroTabPage page) {
                return base.IndexOf(page);
            }
            public new Int32 IndexOf(TabPage page) {
                if (page == null) { throw new ArgumentNullException("page"); }
                var metroPage = page as MetroTabPage;
                if (metroPage == null) {
                    throw new NotSupportedException();
                }
                return this.IndexOf(metroPage);
            }
            public void Insert(Int32 index, MetroTabPage tabPage) {
                base.Insert(index, tabPage);
            }
            public new void Insert(Int32 index, TabPage tabPage) {
                if (tabPage == null) { throw new ArgumentNullException("tabPage"); }
                var page = tabPage as MetroTabPage;
                if (page == null) {
                    throw new NotSupportedException();
                }
                this.Insert(index, page);
            }
            public new void Insert(Int32 index, String text) {
                var page = new MetroTabPage { Text = text };
                this.Insert(index, page);
            }
            public new void Insert(Int32 index, String key, String text) {
                var page = new MetroTabPage { Name = key, Text = text };
                this.Insert(index, page);
            }
            /// <summary>
            /// Unlike the matching Add overload, the image index is assigned after the page has
            /// been inserted, not in the initializer.
            /// </summary>
            public new void Insert(Int32 index, String key, String text, Int32 imageIndex) {
                var page = new MetroTabPage { Name = key, Text = text };
                this.Insert(index, page);
                page.ImageIndex = imageIndex;
            }
            /// <summary>
            /// The image key is likewise assigned only after the insert.
            /// </summary>
            public new void Insert(Int32 index, String key, String text, String imageKey) {
                var page = new MetroTabPage { Name = key, Text = text };
                this.Insert(index, page);
                page.ImageKey = imageKey;
            }
            public void Remove(MetroTabPage value) {
                base.Remove(value);
            }
            public new void Remove(TabPage value) {
                if (value == null) { throw new ArgumentNullException("value"); }
                var page = value as MetroTabPage;
                if (page == null) {
                    throw new NotSupportedException();
                }
                this.Remove(page);
            }
        }
    }
}
