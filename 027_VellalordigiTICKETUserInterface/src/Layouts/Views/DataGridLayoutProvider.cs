using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.UserInterface.Components;
using Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.DataGrid;
using Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils;

namespace Vellalor.digiTICKET.UserInterface.Layouts.Views {
    public class DataGridLayoutProvider : ControlProvider<ExtensibleDataGridView> {
        protected override void ApplyLayoutSpecificProperties(ILayoutComponent value, ExtensibleDataGridView control) {
            // The cast throws if the component's layout is not a DataGridLayout.
            var layout = (DataGridLayout)value.Layout;

            // The empty area below the rows takes the cell background colour, so it looks like
            // blank cells.
            control.BackgroundColor = control.DefaultCellStyle.BackColor;
            control.BorderStyle = layout.BorderStyle;
            control.ClipboardCopyMode = layout.ClipboardCopyMode;
            // The layout's selection mode replaces the FullRowSelect default set in CreateControl.
            control.SelectionMode = layout.SelectionMode;
            control.CellBorderStyle = layout.CellBorderStyle;

            var itemsSource = new BindableDataGridViewItemsSource(layout.ItemsSource);
            // The data source is set before any columns exist; AutoGenerateColumns is false, so
            // only the columns added below appear.
            control.DataSource = itemsSource;

            // This index counts every layout column, hidden ones included, and ties each grid
            // column to the binding with the same position.
            var columnIndex = 0;

            foreach (DataGridColumnLayout column in layout.Columns) {
                // The column binding is added before the type is queried for this index.
                itemsSource.AddColumnBinding(column);

                Type type;

                if (!itemsSource.TryGetColumnDataType(columnIndex, out type)) {
                    // With no type known, the column falls back to a text box column.
                    type = typeof(String);
                }

                // The post-increment hands the current index to the column and then advances it
                // for the next layout column.
                control.Columns.Add(CreateDataGridViewColumn(column, type, columnIndex++));
            }

            // Column sizing is done once all the columns are in place.
            DataGridViewHelper.MakeLastColumnFill(control);
        }

        protected override ExtensibleDataGridView CreateControl() {
            return new ExtensibleDataGridView {
                AutoGenerateColumns = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None,
                ColumnHeadersDefaultCellStyle = CreateDefaultColumnHeaderCellStyle(),
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
                EditMode = DataGridViewEditMode.EditProgrammatically,
                GridColor = SystemColors.Control,
                MultiSelect = false,
                ReadOnly = true,
                RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.None,
                RowHeadersVisible = false,
                RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing,
                RowTemplate = CreateDefaultRowTemplate(),
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
        }

        /// <summary>
        /// Header cells are left-aligned and never wrap.
        /// </summary>
        private static DataGridViewCellStyle CreateDefaultColumnHeaderCellStyle() {
            var style = new DataGridViewCellStyle();
            style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            style.WrapMode = DataGridViewTriState.False;

            return style;
        }

        /// <summary>
        /// This template makes every row read-only, not resizable by the user and at least 30
        /// pixels high, with left-aligned, unwrapped cells.
        /// </summary>
        private static DataGridViewRow CreateDefaultRowTemplate() {
            var rowStyle = new DataGridViewCellStyle();
            rowStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowStyle.WrapMode = DataGridViewTriState.False;

            var row = new DataGridViewRow();
            row.DefaultCellStyle = rowStyle;
            row.ReadOnly = true;
            row.Resizable = DataGridViewTriState.False;
            row.MinimumHeight = 30;

            return row;
        }

        #region DataGridView Utils

        private static DataGridViewColumn CreateDataGridViewColumn(DataGridColumnLayout column, Type dataType, Int32 columnIndex) {
            DataGridViewColumn gridColumn = CreateDataGridViewColumn(dataType);

            gridColumn.HeaderText = column.Header;
            gridColumn.Visible = column.Visible;
            gridColumn.DefaultCellStyle.Alignment = column.Alignment;
            gridColumn.DefaultCellStyle.Padding = column.Padding;
            gridColumn.DefaultCellStyle.Format = column.StringFormat;
            // The per-column AllCells setting takes precedence over the grid-wide Fill mode for
            // this column.
            gridColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // This binds the column by position: index 3 gives "Cell03" and index 12 gives
            // "Cell12".
            gridColumn.DataPropertyName = String.Format(CultureInfo.InvariantCulture, "Cell{0:00}", columnIndex);
            // Sorting is disabled on every column built from a layout.
            gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

            return gridColumn;
        }

        /// <summary>
        /// The mapping is: String to text box, Boolean to two-state check box, nullable Boolean to
        /// three-state check box, Image to image cells, Action to a button, and anything else to a
        /// text box. A null type is treated as Object and also gets a text box.
        /// </summary>
        public static DataGridViewColumn CreateDataGridViewColumn(Type type) {
            DataGridViewColumn column;
            Type t = (type ?? typeof(Object));

            if (t == typeof(String)) {
                column = new DataGridViewTextBoxColumn();
            } else if (t == typeof(Boolean)) {
                column = new DataGridViewCheckBoxColumn(false);
            } else if (t == typeof(Boolean?)) {
                column = new DataGridViewCheckBoxColumn(true);
            } else if (t == typeof(Image)) {
                // Passing false tells the column that its values are Image objects, not Icons.
                column = new DataGridViewImageColumn(false);
            } else if (t == typeof(Action)) {
                column = new DataGridViewButtonColumn();
            } else {
                column = new DataGridViewTextBoxColumn();
            }

            return column;
        }

        #endregion
    }
}
