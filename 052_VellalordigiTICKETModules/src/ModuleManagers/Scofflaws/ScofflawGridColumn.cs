namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    using System;

    /// <summary>
    /// A column of a <see cref="ScofflawGrid"/>: the scofflaw property it shows (DataElement), its
    /// caption, cell format, position and whether it shows in the summary or the detail.
    /// </summary>
    public sealed class ScofflawGridColumn {
        private const string DEFAULT_CELL_FORMAT = "{0}";

        public ScofflawGridColumn(string dataElement, string text, int index, ScofflawGridColumnType type)
            : this(dataElement, text, DEFAULT_CELL_FORMAT, index, type) {
        }

        public ScofflawGridColumn(string dataElement, string text, string cellFormat, int index, ScofflawGridColumnType type) {
            this.DataElement = dataElement;
            this.Text = text;
            this.CellFormat = cellFormat ?? DEFAULT_CELL_FORMAT;
            this.Index = index;
            this.Type = type;
        }

        public string CellFormat { get; private set; }

        public string DataElement { get; private set; }

        public int Index { get; private set; }

        public string Text { get; private set; }

        public ScofflawGridColumnType Type { get; private set; }

        public int Width { get; set; }

        public override string ToString() {
            return this.Text;
        }
    }
}
