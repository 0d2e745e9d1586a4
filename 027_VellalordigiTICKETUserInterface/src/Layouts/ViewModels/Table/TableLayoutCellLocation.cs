/*
 * Immutable value describing where a table cell sits: a column and row, plus how many columns and
 * rows it spans. The public constructors check column and row with IsBetween(0, 100) and both
 * spans with IsBetween(1, 20). They throw ArgumentOutOfRangeException on the first check that
 * fails, while Empty skips these checks.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Collections;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    public struct TableLayoutCellLocation
    {
        #region Fields

        /// <summary>
        /// Changing these widens or narrows the set of locations every public constructor accepts.
        /// Empty is unaffected because it skips validation.
        /// </summary>
        private const int MAX_COLUMN = 100;
        private const int MAX_ROW = 100;
        private const int MAX_SPAN = 20;

        /// <summary>
        /// Built with validation off because its spans of 0 would fail the span check. Its values
        /// match default(TableLayoutCellLocation).
        /// </summary>
        public static readonly TableLayoutCellLocation Empty = new TableLayoutCellLocation(0, 0, 0, 0, false);

        #endregion Fields

        #region Properties

        public int Column
        {
            get;
            private set;
        }

        public int Row
        {
            get;
            private set;
        }

        public int ColumnSpan
        {
            get;
            private set;
        }

        public int RowSpan
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructors

        #region Public

        /// <summary>
        /// Builds a single-cell location: column 3, row 2 gives spans of 1 by 1.
        /// </summary>
        public TableLayoutCellLocation(int column, int row) : this(column, row, 1, 1, true)
        {
        }

        /// <summary>
        /// Chains to the validating constructor, so out-of-range input throws before this body
        /// runs.
        /// </summary>
        public TableLayoutCellLocation(int column, int row, int columnSpan, int rowSpan) : this(column, row, columnSpan, rowSpan, true)
        {
            Column = column;
            Row = row;
            ColumnSpan = columnSpan;
            RowSpan = rowSpan;
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Calling this() zero-initializes the struct first, which lets the auto-property setters
        /// be used inside a struct constructor.
        /// </summary>
        private TableLayoutCellLocation(int column, int row, int columnSpan, int rowSpan, bool validate) : this()
        {
            if (validate)
            {
                // Checks run in the order column, row, column span, row span, and the exception's
                // parameter name identifies the first one that fails. For example, new
                // TableLayoutCellLocation(0, 0, 0, 1) throws for columnSpan.
                if (!column.IsBetween(0, MAX_COLUMN))
                {
                    throw new ArgumentOutOfRangeException("column");
                }
                if (!row.IsBetween(0, MAX_ROW))
                {
                    throw new ArgumentOutOfRangeException("row");
                }
                if (!columnSpan.IsBetween(1, MAX_SPAN))
                {
                    throw new ArgumentOutOfRangeException("columnSpan");
                }
                if (!rowSpan.IsBetween(1, MAX_SPAN))
                {
                    throw new ArgumentOutOfRangeException("rowSpan");
                }
            }

            Column = column;
            Row = row;
            ColumnSpan = columnSpan;
            RowSpan = rowSpan;
        }

        #endregion Private

        #endregion Constructors
    }
}
