/*
 * Holds a fixed set of columns and a growing list of rows, and turns any row into a ListViewItem
 * for display. AddRow builds each row from the shared columns and a scofflaw result and appends it
 * to a private list. Rows exposes that same list through a read-only wrapper, so callers see each
 * added row but cannot change the list. TryGetItem makes the first cell's formatted text the item
 * text and adds each later cell as a sub-item. Both explicit interface methods cast their argument
 * to a row and hand it to TryGetItem.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Providers;
    using System.Windows.Forms;
    using System.Linq;
    using Vellalor.digiTICKET.Utilities.Collections.Trees;

    public sealed class ScofflawGrid
                : IAssociatedItemProvider<ScofflawGridRow, ListViewItem> {
        #region Fields

        /// <summary>
        /// The only store of rows; AddRow is the sole writer, and Rows reads through it.
        /// </summary>
        private IList<ScofflawGridRow> _Rows;
        #endregion

        #region Constructors

        public ScofflawGrid([NotNull] IReadOnlyList<ScofflawGridColumn> columns) {
            if (columns == null) throw new ArgumentNullException(nameof(columns));

            this.Columns = columns;
            this._Rows   = new List<ScofflawGridRow>();
            // The wrapper keeps a reference to _Rows rather than a copy, so Rows.Count grows with
            // each AddRow call.
            this.Rows    = new ReadOnlyList<ScofflawGridRow>(this._Rows);
        }
        #endregion

        #region Properties

        public IReadOnlyList<ScofflawGridColumn> Columns {
            get;
            private set;
        }

        public IReadOnlyList<ScofflawGridRow> Rows {
            get;
            private set;
        }
        #endregion

        #region IAssociatedItemProvider<ScofflawGridRow,ListViewItem> Members

        bool IAssociatedItemProvider.TryGetItem(object value, out object result) {
            ListViewItem item;
            // A failed conversion leaves result as null, which in turn makes the return value
            // false.
            result = (this.TryGetItem((ScofflawGridRow)value, out item) ? item : null);
            return (result != null);
        }

        bool IAssociatedItemProvider<ListViewItem>.TryGetItem(object value, out ListViewItem result) {
            return this.TryGetItem((ScofflawGridRow)value, out result);
        }

        /// <summary>
        /// A null row, or a row with no cells, yields false and a null item. For cells "A", "B" and
        /// "C", the item text is "A", and "B" and "C" become sub-items in cell order.
        /// </summary>
        public bool TryGetItem(ScofflawGridRow value, out ListViewItem result) {
            result = null;

            if (value != null) {
                foreach (ScofflawGridCell cell in value) {
                    var text = string.Format(cell.CellFormat, cell.Value);

                    if (result == null) {
                        result = new ListViewItem(text);
                    }
                    else {
                        result.SubItems.Add(text);
                    }
                }
            }
            return (result != null);
        }
        #endregion

        /// <summary>
        /// No duplicate check is made, so adding the same result twice gives two separate rows.
        /// </summary>
        public ScofflawGridRow AddRow(IScofflawResult scofflaw) {
            var row = new ScofflawGridRow(this.Columns, scofflaw);
            this._Rows.Add(row);
            return (row);
        }

        #region Nested type: ReadOnlyList

        private class ReadOnlyList<T> : IReadOnlyList<T> {
            private readonly IList<T> _Values;

            public ReadOnlyList(IList<T> values) {
                this._Values = values;
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return (this.GetEnumerator());
            }

            public IEnumerator<T> GetEnumerator() {
                return (this._Values.GetEnumerator());
            }

            #region IReadOnlyList<T> Members

            public int Count {
                get {
                    return (this._Values.Count);
                }
            }

            public T this[int index] {
                get {
                    return (this._Values[index]);
                }
            }
            #endregion
        }
        #endregion
    }
}
