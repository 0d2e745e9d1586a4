/*
 * Builds a grid row by pairing a new empty cell with each column in the given order, keeping the
 * scofflaw result beside them. Callers fill cell values through the column indexer or by
 * enumerating the cells.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A row of a <see cref="ScofflawGrid"/>: one cell per column, in column order, for one
    /// scofflaw match (<see cref="Result"/>).
    /// </summary>
    public sealed class ScofflawGridRow : IEnumerable<ScofflawGridCell> {
        public ScofflawGridRow(IReadOnlyList<ScofflawGridColumn> columns, IScofflawResult result) {
            if (columns == null) throw new ArgumentNullException(nameof(columns));

            this.Columns = columns;
            // Result is not checked, so a row may carry none.
            this.Result = result;
            this.Cells = columns.Select(x => new ScofflawGridCell(x)).ToList();
        }

        public IList<ScofflawGridCell> Cells { get; private set; }

        public IReadOnlyList<ScofflawGridColumn> Columns { get; private set; }

        public IScofflawResult Result { get; private set; }

        public ScofflawGridCell this[ScofflawGridColumn column] {
            // Columns are matched by reference, since ScofflawGridColumn defines no equality; a
            // column that is not in this row's list makes First throw.
            get { return this.Cells.First(x => x.Column == column); }
        }

        public IEnumerator<ScofflawGridCell> GetEnumerator() {
            return this.Cells.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this.GetEnumerator();
        }
    }
}
