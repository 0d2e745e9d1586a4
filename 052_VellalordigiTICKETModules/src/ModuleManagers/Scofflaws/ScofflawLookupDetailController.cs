/*
 * Builds a detail form for one scofflaw grid row. The constructor takes the text of the row's
 * Summary-flagged cells as the caption and keeps the grid and row. TryCreateView then fills the
 * view with the grid's Detail-flagged columns, matching bindings, a decorator and the item rows.
 * By default the item rows come from expanding each entry of the row's Result into a new row, with
 * each cell read by reflection from the entry's Value using the column's DataElement as a property
 * name. DestroyView clears what TryCreateView set, and no header, status strip or toolbar items
 * are made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Views;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Providers;

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    public class ScofflawLookupDetailController : FormControllerBase<ScofflawLookupDetailView> {
        #region Constructors

        public ScofflawLookupDetailController(ScofflawGrid grid, [NotNull]ScofflawGridRow row) {
            if (row == null) {
                throw new ArgumentNullException("row");
            }

            // String.Join calls ToString on each Summary cell, so two summary cells showing "A"
            // and "B" give the caption "A B"; with no summary cells the caption is empty.
            this._Caption = String.Join(" ", row.Cells.Where(x => x.Column.Type.HasFlag(ScofflawGridColumnType.Summary)));
            
            this._Row = row;
            this._Grid = grid;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Every column, not only Detail ones, must have a DataElement naming a public property of
        /// the entry's Value type, or InvalidOperationException is thrown and no rows are returned.
        /// </summary>
        protected virtual IEnumerable<ScofflawGridRow> AddRowsFromRow(ScofflawGridRow scofflawGridRow) {
          
            List<ScofflawGridRow> result = new List<ScofflawGridRow>();
            foreach (var item in scofflawGridRow.Result) {
                ScofflawGridRow row = new ScofflawGridRow(scofflawGridRow.Columns, item);
                Type type = item.Value.GetType();
                foreach (var column in scofflawGridRow.Columns) {
                    if (String.IsNullOrEmpty(column.DataElement)) {
                        throw new InvalidOperationException(String.Format("Data element not set for column '{0}'", column.Text));
                    }
                    PropertyInfo prop;
                    // The cache is keyed by DataElement name alone and lasts for this controller,
                    // so the PropertyInfo found for the first entry's type is reused for later
                    // entries and later calls.
                    if (!this._CachedDataElementProperties.TryGetValue(column.DataElement, out prop)) {
                        prop = type.GetProperty(column.DataElement);
                        if (prop == null) {
                            throw new InvalidOperationException(String.Format("Unable to locate property '{0}' in type '{1}'", column.DataElement, type.Name));
                        }
                        this._CachedDataElementProperties[column.DataElement] = prop;
                    }
                    // Copies the property value from the entry's Value into the new row's cell for
                    // this column.
                    row[column].Value = prop.GetValue(item.Value, null);

                }
                result.Add(row);
            }
            return result;
        }

        /// <summary>
        /// Clears the items, provider, decorator and columns set in TryCreateView before the base
        /// destroys the view.
        /// </summary>
        protected override void DestroyView(ScofflawLookupDetailView value) {
            value.ItemsSource = null;
            value.ItemProvider = null;
            value.ItemDecorator = null;
            value.Columns = null;

            base.DestroyView(value);
        }

        /// <summary>
        /// Extension point for the detail rows; by default it expands the row's Result through
        /// AddRowsFromRow.
        /// </summary>
        protected virtual IEnumerable<ScofflawGridRow> ExtractDetailFromRow(ScofflawGridRow row) {
            return AddRowsFromRow(row);
        }

        /// <summary>
        /// Returning false with a null result means this form gets no header; the two methods below
        /// do the same for status strip and toolbar items.
        /// </summary>
        protected override bool TryCreateHeader(ViewContext context, out Control result) {
            result = null;
            return false;
        }
        protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result) {
            result = null;
            return false;
        }

        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result) {
            result = null;
            return false;
        }

        protected override bool TryCreateView(ViewContext context, out ScofflawLookupDetailView summary) {
            var result = new ScofflawLookupDetailView(context);
            result.Caption = this._Caption;
            // Columns and bindings both filter the grid's columns by the Detail flag in the same
            // order, so the n-th shown column pairs with the n-th binding.
            result.Columns = this._Grid.Columns.Where(x => x.Type.HasFlag(ScofflawGridColumnType.Detail));
            result.ItemProvider = new ListViewDataBindingItemProvider(GetDataBindings(this._Grid.Columns));
            result.ItemDecorator = new ScofflawItemDecorator();
            // Items are assigned after the provider and decorator that present them are set.
            result.ItemsSource = this.ExtractDetailFromRow(this._Row);
            summary = result;
            return true;
        }

        #endregion 

        #region Static members
        /// <summary>
        /// Each Detail column gets a binding path built from its Index, so a column with Index 3
        /// binds to "Cells[3]"; ToList builds the list once rather than on each enumeration.
        /// </summary>
        public static IEnumerable<IDataBinding> GetDataBindings(IReadOnlyList<ScofflawGridColumn> source) {
            if (source == null) {
                throw new ArgumentNullException("source");
            }
            return source.Where(x => x.Type.HasFlag(ScofflawGridColumnType.Detail)).Select(y => new DataBinding("Cells[" + y.Index + "]")).ToList();
        }

        #endregion

        #region Fields
        private readonly IDictionary<String, PropertyInfo> _CachedDataElementProperties = new Dictionary<String, PropertyInfo>();

        readonly String _Caption;

        ScofflawGrid _Grid;

        ScofflawGridRow _Row;

        #endregion
    }
}
