/*
 * Code holding this interface can read and set a themed grid's binding, columns and rows,
 * selection, editing, header, border and scrolling state without knowing the concrete grid type.
 * Members declared with only a getter can only be read through this contract; the others can also
 * be written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	/// <summary>Contract for a themed data grid; restates the DataGridView members the implementation forwards.</summary>
	internal interface IMetroDataGridView : IMetroControl
	{
		/// <summary>
		/// The three advanced border styles can only be read here; cells, column headers and row
		/// headers each have their own.
		/// </summary>
		System.Windows.Forms.DataGridViewAdvancedBorderStyle AdvancedCellBorderStyle { get; }
		System.Windows.Forms.DataGridViewAdvancedBorderStyle AdvancedColumnHeadersBorderStyle { get; }
		System.Windows.Forms.DataGridViewAdvancedBorderStyle AdvancedRowHeadersBorderStyle { get; }
		bool AllowUserToAddRows { get; set; }
		bool AllowUserToDeleteRows { get; set; }
		bool AllowUserToOrderColumns { get; set; }
		bool AllowUserToResizeColumns { get; set; }
		bool AllowUserToResizeRows { get; set; }
		DataGridViewCellStyle AlternatingRowsDefaultCellStyle { get; set; }
		bool AutoGenerateColumns { get; set; }
		DataGridViewAutoSizeColumnsMode AutoSizeColumnsMode { get; set; }
		DataGridViewAutoSizeRowsMode AutoSizeRowsMode { get; set; }
		Color BackgroundColor { get; set; }
		DataGridViewCellBorderStyle CellBorderStyle { get; }
		DataGridViewClipboardCopyMode ClipboardCopyMode { get; set; }
		int ColumnCount { get; }
		DataGridViewHeaderBorderStyle ColumnHeadersBorderStyle { get; set; }
		DataGridViewCellStyle ColumnHeadersDefaultCellStyle { get; set; }
		int ColumnHeadersHeight { get; set; }
		DataGridViewColumnHeadersHeightSizeMode ColumnHeadersHeightSizeMode { get; set; }
		bool ColumnHeadersVisible { get; set; }
		DataGridViewColumnCollection Columns { get; }
		/// <summary>
		/// CurrentCellAddress holds the column index in X and the row index in Y, and is (-1, -1)
		/// when there is no current cell.
		/// </summary>
		DataGridViewCell CurrentCell { get; }
		Point CurrentCellAddress { get; }
		DataGridViewRow CurrentRow { get; }
		string DataMember { get; set; }
		Object DataSource { get; set; }
		DataGridViewCellStyle DefaultCellStyle { get; set; }
		Control EditingControl { get; }
		Panel EditingPanel { get; }
		DataGridViewEditMode EditMode { get; set; }
		bool EnableHeadersVisualStyles { get; set; }
		DataGridViewCell FirstDisplayedCell { get; }
		/// <summary>
		/// The number of pixels of the first displayed scrolling column that are scrolled out of
		/// view to the left.
		/// </summary>
		int FirstDisplayedScrollingColumnHiddenWidth { get; }
		/// <summary>
		/// Setting either first-displayed index scrolls the grid so that the column or row becomes
		/// the first one shown.
		/// </summary>
		int FirstDisplayedScrollingColumnIndex { get; set; }
		int FirstDisplayedScrollingRowIndex { get; set; }
		Color GridColor { get; set; }
		int HorizontalScrollingOffset { get; set; }
		bool IsCurrentCellDirty { get; }
		bool IsCurrentCellInEditMode { get; }
		bool IsCurrentRowDirty { get; }
		bool MultiSelect { get; set; }
		/// <summary>
		/// NewRowIndex is -1 while AllowUserToAddRows is false, because the grid then has no
		/// new-row placeholder.
		/// </summary>
		int NewRowIndex { get; }
		bool ReadOnly { get; set; }
		/// <summary>
		/// Setting RowCount adds or removes rows, and DataGridView throws if the grid is data-bound
		/// through DataSource.
		/// </summary>
		int RowCount { get; set; }
		DataGridViewHeaderBorderStyle RowHeadersBorderStyle { get; set; }
		DataGridViewCellStyle RowHeadersDefaultCellStyle { get; set; }
		bool RowHeadersVisible { get; set; }
		int RowHeadersWidth { get; set; }
		DataGridViewRowHeadersWidthSizeMode RowHeadersWidthSizeMode { get; set; }
		DataGridViewRowCollection Rows { get; }
		DataGridViewCellStyle RowsDefaultCellStyle { get; set; }
		DataGridViewRow RowTemplate { get; set; }
		ScrollBars ScrollBars { get; set; }
		DataGridViewSelectedCellCollection SelectedCells { get; }
		DataGridViewSelectedColumnCollection SelectedColumns { get; }
		DataGridViewSelectedRowCollection SelectedRows { get; }
		DataGridViewSelectionMode SelectionMode { get; set; }
		bool ShowCellErrors { get; set; }
		bool ShowCellToolTips { get; set; }
		bool ShowEditingIcon { get; set; }
		bool ShowRowErrors { get; set; }
		DataGridViewColumn SortedColumn { get; }
		SortOrder SortOrder { get; }
		bool StandardTab { get; set; }
		DataGridViewHeaderCell TopLeftHeaderCell { get; set; }
		/// <summary>
		/// This is the cursor the user set on the grid, kept apart from the cursor the grid shows
		/// while columns or rows are resized.
		/// </summary>
		Cursor UserSetCursor { get; }
		int VerticalScrollingOffset { get; }
		bool VirtualMode { get; set; }
		/// <summary>
		/// Both indexers take the column first and then the row; the string form finds the column
		/// by its name in Columns.
		/// </summary>
		DataGridViewCell this[int columnIndex, int rowIndex] { get; set; }
		DataGridViewCell this[string columnName, int rowIndex] { get; set; }
	}
}
