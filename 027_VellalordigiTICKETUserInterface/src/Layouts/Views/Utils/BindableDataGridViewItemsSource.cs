/*
 * Wraps any sequence as a list source for a data grid. Each item is exposed through a wrapper
 * whose fixed properties Cell00 to Cell29 are resolved through per-column data bindings. The
 * constructor snapshots the items, then AddColumnBinding appends one binding per column, so column
 * index n maps to the nth binding added. Each cell read points that column's shared binding at the
 * row item and returns its converted value. TryGetColumnDataType infers a column's type from the
 * first row holding a non-null item.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.DataGrid;
    using Vellalor.digiTICKET.Utilities.Binding;

    internal class BindableDataGridViewItemsSource : IEnumerable, IListSource
    {
        /// <summary>
        /// Items are copied into the internal list once, so later additions to or removals from
        /// itemsSource are not reflected. A null source gives an empty list.
        /// </summary>
        public BindableDataGridViewItemsSource(IEnumerable itemsSource)
        {
            this._DataBindings = new List<IDataBinding>();
            this._InternalCollection = new List<DataBoundObject>();

            if (itemsSource != null)
            {
                foreach (object item in itemsSource)
                {
                    this._InternalCollection.Add(new BindableDataGridViewItemsSource.DataBoundObject(item, this.GetCellValue));
                }
            }
        }
        public IEnumerator GetEnumerator()
        {
            return this._InternalCollection.GetEnumerator();
        }
        /// <summary>
        /// False tells the binding machinery that GetList returns the rows themselves rather than a
        /// list of lists.
        /// </summary>
        public bool ContainsListCollection
        {
            get { return false; }
        }
        public IList GetList()
        {
            return this._InternalCollection;
        }
        /// <summary>
        /// Bindings are indexed by insertion order, so columns must be added in display order. Each
        /// binding reads column.Path and applies the column's converter and parameter.
        /// </summary>
        public void AddColumnBinding(DataGridColumnLayout column)
        {
            this._DataBindings.Add(
                new DataBinding(column.Path)
                    {
                        Converter = column.Converter,
                        ConverterParameter = column.ConverterParameter
                    });
        }
        /// <summary>
        /// Points the column's binding at the row item long enough to read its target type, then
        /// resets Source to null before returning.
        /// </summary>
        private Type GetCellType(object value, int column)
        {
            var dataBinding = this._DataBindings[column];
            dataBinding.Source = value;
            var result = dataBinding.TargetType;
            dataBinding.Source = null;
            return result;
        }
        /// <summary>
        /// Unlike GetCellType, this leaves Source set to the last row read. All rows share one
        /// binding per column, so each read re-targets it. An index past the bindings added throws
        /// from the list indexer.
        /// </summary>
        private object GetCellValue(object value, int column)
        {
            var dataBinding = this._DataBindings[column];
            dataBinding.Source = value;
            return dataBinding.Value;

        }

        public bool TryGetColumnDataType(int column, out Type result)
        {
            // A negative or too-large column index, or an empty row list, gives false with a null
            // type.
            if ((column < 0) || column >= this._DataBindings.Count || (this._InternalCollection.Count == 0))
            {
                result = null;
            }
            else
            {
                // A null item has nothing to bind against, so rows are scanned for the first
                // non-null one. For example, rows wrapping null, order A and order B use order A.
                // If every row wraps null, the result is null and the method returns false.
                var firstNonNull = this._InternalCollection.FirstOrDefault(x => x.Value != null);
                result = firstNonNull == null ? null : this.GetCellType(firstNonNull.Value, column);
            }
            return result != null;
        }

        /// <summary>
        /// Row wrapper handed to the grid. Each CellNN property calls the shared getter with this
        /// row's item and a fixed column index. Only column indexes 0 through 29 are reachable
        /// through these properties.
        /// </summary>
        internal class DataBoundObject
        {
            private readonly Func<object, int, object> _BoundValueGetter;
            public object Cell00
            {
                get { return this._BoundValueGetter(this.Value, 0); }
            }
            public object Cell01
            {
                get { return this._BoundValueGetter(this.Value, 1); }
            }
            public object Cell02
            {
                get { return this._BoundValueGetter(this.Value, 2); }
            }
            public object Cell03
            {
                get { return this._BoundValueGetter(this.Value, 3); }
            }
            public object Cell04
            {
                get { return this._BoundValueGetter(this.Value, 4); }
            }
            public object Cell05
            {
                get { return this._BoundValueGetter(this.Value, 5); }
            }
            public object Cell06
            {
                get { return this._BoundValueGetter(this.Value, 6); }
            }
            public object Cell07
            {
                get { return this._BoundValueGetter(this.Value, 7); }
            }
            public object Cell08
            {
                get { return this._BoundValueGetter(this.Value, 8); }
            }
            public object Cell09
            {
                get { return this._BoundValueGetter(this.Value, 9); }
            }
            public object Cell10
            {
                get { return this._BoundValueGetter(this.Value, 10); }
            }
            public object Cell11
            {
                get { return this._BoundValueGetter(this.Value, 11); }
            }
            public object Cell12
            {
                get { return this._BoundValueGetter(this.Value, 12); }
            }
            public object Cell13
            {
                get { return this._BoundValueGetter(this.Value, 13); }
            }
            public object Cell14
            {
                get { return this._BoundValueGetter(this.Value, 14); }
            }
            public object Cell15
            {
                get { return this._BoundValueGetter(this.Value, 15); }
            }
            public object Cell16
            {
                get { return this._BoundValueGetter(this.Value, 16); }
            }
            public object Cell17
            {
                get { return this._BoundValueGetter(this.Value, 17); }
            }
            public object Cell18
            {
                get { return this._BoundValueGetter(this.Value, 18); }
            }
            public object Cell19
            {
                get { return this._BoundValueGetter(this.Value, 19); }
            }
            public object Cell20
            {
                get { return this._BoundValueGetter(this.Value, 20); }
            }
            public object Cell21
            {
                get { return this._BoundValueGetter(this.Value, 21); }
            }
            public object Cell22
            {
                get { return this._BoundValueGetter(this.Value, 22); }
            }
            public object Cell23
            {
                get { return this._BoundValueGetter(this.Value, 23); }
            }
            public object Cell24
            {
                get { return this._BoundValueGetter(this.Value, 24); }
            }
            public object Cell25
            {
                get { return this._BoundValueGetter(this.Value, 25); }
            }
            public object Cell26
            {
                get { return this._BoundValueGetter(this.Value, 26); }
            }
            public object Cell27
            {
                get { return this._BoundValueGetter(this.Value, 27); }
            }
            public object Cell28
            {
                get { return this._BoundValueGetter(this.Value, 28); }
            }
            public object Cell29
            {
                get { return this._BoundValueGetter(this.Value, 29); }
            }
            /// <summary>
            /// The item taken from the source sequence, passed as-is to the bound-value getter for
            /// every cell of this row.
            /// </summary>
            public object Value { get; private set; }
            public DataBoundObject(object value, Func<object, int, object> boundValueGetter)
            {
                this.Value = value;
                this._BoundValueGetter = boundValueGetter;
            }
        }
        /// <summary>
        /// _DataBindings holds one binding per column, by index. _InternalCollection holds one
        /// wrapper per source item, in enumeration order.
        /// </summary>
        private List<IDataBinding> _DataBindings;
        private List<DataBoundObject> _InternalCollection;
    }
}
