/*
 * Provides the orientation-dependent helpers for table layouts, where Horizontal selects columns
 * and Vertical selects rows, and every switch throws ArgumentOutOfRangeException for an unknown
 * value. Cells are matched to bands by their starting column or row and span, and the highest band
 * index in use comes from both the cells and the style lists. Header positions are paired with
 * default margins and with before/after and horizontal/vertical tests. TryGetTableCellMap turns a
 * cell's logical column and row into physical indices in a TableLayoutPanel whose bands have been
 * expanded with header and spacer bands, and returns them as a TableLayoutCellMap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Vellalor.digiTICKET.UserInterface.Layouts.Views.Utils;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    internal static class TableLayoutHelper
    {
        #region Fields

        /// <summary>
        /// Header coordinate stored for cells whose HeaderPosition is None; the -1 components
        /// follow the same "not found" convention as the index variables in TryGetTableCellMap.
        /// </summary>
        public static readonly Point NoPosition = new Point(-1, -1);

        /// <summary>
        /// All four header margins are 5; GetDefaultHeaderBandMargin picks one by orientation and
        /// by whether the header comes before or after the cell.
        /// </summary>
        private const int DEFAULT_HEADER_COLUMN_MARGIN_AFTER = 5;
        private const int DEFAULT_HEADER_COLUMN_MARGIN_BEFORE = 5;
        private const int DEFAULT_HEADER_ROW_MARGIN_AFTER = 5;
        private const int DEFAULT_HEADER_ROW_MARGIN_BEFORE = 5;
        #endregion

        #region Methods

        /// <summary>
        /// Returns the first band a cell occupies along the orientation: its column for Horizontal,
        /// its row for Vertical.
        /// </summary>
        public static int GetBandIndex(Orientation orientation, TableLayoutCell tableCell)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return tableCell.Location.Column;
                case Orientation.Vertical:
                    return tableCell.Location.Row;
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }

        /// <summary>
        /// Number of bands the cell covers along the orientation, paired with GetBandIndex to find
        /// the last occupied band.
        /// </summary>
        public static int GetBandSpan(Orientation orientation, TableLayoutCell tableCell)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return tableCell.Location.ColumnSpan;
                case Orientation.Vertical:
                    return tableCell.Location.RowSpan;
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }

        /// <summary>
        /// Cast is lazy, so an element that is not a TableLayoutBandStyle only fails when the
        /// sequence is enumerated, not when this returns.
        /// </summary>
        public static IEnumerable<TableLayoutBandStyle> GetBandStyles(Orientation orientation,
                                                                      TableLayout tableLayout)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return tableLayout.ColumnStyles.Cast<TableLayoutBandStyle>();
                case Orientation.Vertical:
                    return tableLayout.RowStyles.Cast<TableLayoutBandStyle>();
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }

        public static TableLayoutBandStyle GetDefaultBandStyle(Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return TableLayoutColumnStyle.Default;
                case Orientation.Vertical:
                    return TableLayoutRowStyle.Default;
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }

        /// <summary>
        /// Horizontal headers sit in extra columns and vertical ones in extra rows, so each
        /// orientation has its own before and after margin.
        /// </summary>
        public static int GetDefaultHeaderBandMargin(Orientation orientation, bool isBefore)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return isBefore ?
                               DEFAULT_HEADER_COLUMN_MARGIN_BEFORE :
                               DEFAULT_HEADER_COLUMN_MARGIN_AFTER;
                case Orientation.Vertical:
                    return isBefore ?
                               DEFAULT_HEADER_ROW_MARGIN_BEFORE :
                               DEFAULT_HEADER_ROW_MARGIN_AFTER;
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }

        /// <summary>
        /// Maps before/after onto a concrete side: Horizontal gives Left or Right, Vertical gives
        /// Top or Bottom; IsBefore, IsAfter, IsHorizontal and IsVertical invert this mapping.
        /// </summary>
        public static TableLayoutCellHeaderPosition GetHeaderPosition(Orientation orientation, bool isBefore)
        {
            switch (orientation)
            {
                case Orientation.Horizontal:
                    return isBefore ? TableLayoutCellHeaderPosition.Left : TableLayoutCellHeaderPosition.Right;
                case Orientation.Vertical:
                    return isBefore ? TableLayoutCellHeaderPosition.Top : TableLayoutCellHeaderPosition.Bottom;
                default:
                    throw new ArgumentOutOfRangeException("orientation");
            }
        }

        /// <summary>
        /// Takes the larger of the last band covered by any cell and the last styled band, e.g. a
        /// cell at column 2 with span 3 covers 2..4, giving 4 even when only three column styles
        /// (last index 2) exist; Max throws InvalidOperationException when TableCells is empty.
        /// </summary>
        public static int GetMaxBandIndex(Orientation orientation, TableLayout layout)
        {
            var maxCells = layout.TableCells.Max(x => GetBandIndex(orientation, x) + GetBandSpan(orientation, x) - 1);
            var bandStyles = GetBandStyles(orientation, layout);
            // The style count is converted to a zero-based index, so three styles give the last
            // styled band 2.
            var maxStyles = bandStyles == null ? 0 : bandStyles.Count() - 1;

            return Math.Max(maxCells, maxStyles);
        }

        /// <summary>
        /// Matches by reference identity rather than Equals, and Single throws if no cell or more
        /// than one cell holds the given layout.
        /// </summary>
        public static TableLayoutCell GetTableCell(TableLayout tableLayout, ILayout layout)
        {
            return tableLayout.TableCells.Single(x => ReferenceEquals(x.Layout, layout));
        }

        /// <summary>
        /// Only cells that start in the band are returned; a cell at column 1 with column span 2 is
        /// not returned for band 2 even though it covers it.
        /// </summary>
        public static IEnumerable<TableLayoutCell> GetTableCells(Orientation orientation, int bandIndex,
                                                                 TableLayout tableLayout)
        {
            return tableLayout.TableCells.Where(x => GetBandIndex(orientation, x) == bandIndex);
        }

        /// <summary>
        /// None counts as neither before nor after, so IsBefore and IsAfter can both be false for
        /// the same value.
        /// </summary>
        public static bool IsAfter(TableLayoutCellHeaderPosition value)
        {
            switch (value)
            {
                case TableLayoutCellHeaderPosition.Right:
                case TableLayoutCellHeaderPosition.Bottom:
                    return true;
                case TableLayoutCellHeaderPosition.None:
                case TableLayoutCellHeaderPosition.Left:
                case TableLayoutCellHeaderPosition.Top:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        public static bool IsBefore(TableLayoutCellHeaderPosition value)
        {
            switch (value)
            {
                case TableLayoutCellHeaderPosition.Left:
                case TableLayoutCellHeaderPosition.Top:
                    return true;
                case TableLayoutCellHeaderPosition.None:
                case TableLayoutCellHeaderPosition.Right:
                case TableLayoutCellHeaderPosition.Bottom:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Left and Right headers sit beside the cell in their own column, matching the Horizontal
        /// case of GetHeaderPosition.
        /// </summary>
        public static bool IsHorizontal(TableLayoutCellHeaderPosition value)
        {
            switch (value)
            {
                case TableLayoutCellHeaderPosition.Left:
                case TableLayoutCellHeaderPosition.Right:
                    return true;
                case TableLayoutCellHeaderPosition.None:
                case TableLayoutCellHeaderPosition.Top:
                case TableLayoutCellHeaderPosition.Bottom:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        public static bool IsVertical(TableLayoutCellHeaderPosition value)
        {
            switch (value)
            {
                case TableLayoutCellHeaderPosition.Top:
                case TableLayoutCellHeaderPosition.Bottom:
                    return true;
                case TableLayoutCellHeaderPosition.None:
                case TableLayoutCellHeaderPosition.Left:
                case TableLayoutCellHeaderPosition.Right:
                    return false;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Returns false when either argument is null or when the panel has no Layout band for the
        /// cell's column or row; every style in the panel must implement IRelativeBandInformation,
        /// otherwise the cast throws InvalidCastException.
        /// </summary>
        public static bool TryGetTableCellMap(TableLayoutPanel control, TableLayoutCell tableCell,
                                              out TableLayoutCellMap result)
        {
            result = null;
            if (control != null && tableCell != null)
            {
                var columnIndex = tableCell.Location.Column;
                var layoutColumnIndex = -1;
                var headerColumnBeforeIndex = -1;
                var headerColumnAfterIndex = -1;
                // Several physical columns can share one OriginalIndex, e.g. styles [0 Layout, 1
                // LeadingHeader, 1 Layout, 1 TrailingHeader, 2 Layout] give a cell in column 1 a
                // header before at 1, a layout at 2 and a header after at 3.
                for (var i = 0; i < control.ColumnStyles.Count; i++)
                {
                    var columnStyle = (IRelativeBandInformation)control.ColumnStyles[i];
                    if (columnStyle.OriginalIndex == columnIndex)
                    {
                        switch (columnStyle.BandType)
                        {
                            // Spacer bands carry the cell's original index but hold no content, so
                            // they are skipped without recording a position.
                            case TableBandType.Spacer:
                                break;
                            case TableBandType.LeadingHeader:
                                headerColumnBeforeIndex = i;
                                break;
                            case TableBandType.TrailingHeader:
                                headerColumnAfterIndex = i;
                                break;
                            case TableBandType.Layout:
                                layoutColumnIndex = i;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    else if (columnStyle.OriginalIndex > columnIndex)
                    {
                        break;
                    }
                }

                // Rows are only scanned when a Layout column exists, since without it no map can
                // be built.
                if (layoutColumnIndex != -1)
                {
                    var layoutRowIndex = -1;
                    var headerRowBeforeIndex = -1;
                    var headerRowAfterIndex = -1;
                    var rowIndex = tableCell.Location.Row;
                    // Same scan as for columns, applied to the row styles and the cell's logical
                    // row.
                    for (var i = 0; i < control.RowStyles.Count; i++)
                    {
                        var rowStyle = (IRelativeBandInformation)control.RowStyles[i];
                        if (rowStyle.OriginalIndex == rowIndex)
                        {
                            switch (rowStyle.BandType)
                            {
                                case TableBandType.Spacer:
                                    break;
                                case TableBandType.LeadingHeader:
                                    headerRowBeforeIndex = i;
                                    break;
                                case TableBandType.TrailingHeader:
                                    headerRowAfterIndex = i;
                                    break;
                                case TableBandType.Layout:
                                    layoutRowIndex = i;
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                        else if (rowStyle.OriginalIndex > rowIndex)
                        {
                            break;
                        }
                    }

                    if (layoutRowIndex != -1)
                    {
                        Point headerPosition;
                        // The header shares the layout row for Left/Right and the layout column
                        // for Top/Bottom; if the panel has no header band on that side, the
                        // matching component stays -1, e.g. Left with no leading header column
                        // gives (-1, layoutRowIndex).
                        switch (tableCell.HeaderPosition)
                        {
                            case TableLayoutCellHeaderPosition.None:
                                headerPosition = NoPosition;
                                break;
                            case TableLayoutCellHeaderPosition.Left:
                                headerPosition = new Point(headerColumnBeforeIndex, layoutRowIndex);
                                break;
                            case TableLayoutCellHeaderPosition.Top:
                                headerPosition = new Point(layoutColumnIndex, headerRowBeforeIndex);
                                break;
                            case TableLayoutCellHeaderPosition.Right:
                                headerPosition = new Point(headerColumnAfterIndex, layoutRowIndex);
                                break;
                            case TableLayoutCellHeaderPosition.Bottom:
                                headerPosition = new Point(layoutColumnIndex, headerRowAfterIndex);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // X is the physical column and Y the physical row, the same convention
                        // used for the header point.
                        result = new TableLayoutCellMap(tableCell, new Point(layoutColumnIndex, layoutRowIndex),
                                                        headerPosition);
                    }
                }
            }

            // result stays null on every failure path, so a non-null result is the success signal.
            return result != null;
        }
        #endregion

        #region Nested Types

        /// <summary>
        /// Pairs a cell with its logical (column, row) and with the physical panel coordinates of
        /// its content and header bands, all stored as Points with X as column and Y as row.
        /// </summary>
        public class TableLayoutCellMap
        {
            #region Fields

            private Point headerPosition;
            private Point layoutPosition;
            private Point originalPosition;
            private TableLayoutCell tableCell;
            #endregion

            #region Properties

            /// <summary>
            /// Equals NoPosition when the cell has no header, and can hold a -1 component when the
            /// header band is missing from the panel.
            /// </summary>
            public Point HeaderPosition
            {
                get
                {
                    return headerPosition;
                }
                set
                {
                    headerPosition = value;
                }
            }

            public Point LayoutPosition
            {
                get
                {
                    return layoutPosition;
                }
                set
                {
                    layoutPosition = value;
                }
            }

            /// <summary>
            /// Logical column and row taken from the cell's Location, before header and spacer
            /// bands shift the indices.
            /// </summary>
            public Point OriginalPosition
            {
                get
                {
                    return originalPosition;
                }
                set
                {
                    originalPosition = value;
                }
            }

            /// <summary>
            /// Only the constructor assigns the cell; the positions stay publicly settable.
            /// </summary>
            public TableLayoutCell TableCell
            {
                get
                {
                    return tableCell;
                }
                private set
                {
                    tableCell = value;
                }
            }
            #endregion

            #region Methods

            /// <summary>
            /// Reads tableCell.Location, so a null cell throws NullReferenceException;
            /// TryGetTableCellMap only calls this after its null checks.
            /// </summary>
            public TableLayoutCellMap(TableLayoutCell tableCell, Point layoutPosition, Point headerPosition)
            {
                TableCell = tableCell;
                OriginalPosition = new Point(tableCell.Location.Column, tableCell.Location.Row);
                LayoutPosition = layoutPosition;
                HeaderPosition = headerPosition;
            }
            #endregion
        }
        #endregion
    }
}
