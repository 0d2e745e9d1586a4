namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    using System;
    using System.Windows.Forms;
    using Controls.Extensible.Adapters;

    /// <summary>
    /// A column of a <see cref="ScofflawGrid"/>: the scofflaw property it shows (DataElement), its
    /// caption, cell format, position and whether it shows in the summary or the detail.
    /// </summary>
    public sealed class ScofflawGridColumn : IListViewColumn {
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

        public string Text { get; set; }

        public ScofflawGridColumnType Type { get; private set; }

        public int Width { get; set; } = 60;

        public int ImageIndex { get; set; } = -1;

        public HorizontalAlignment TextAlign { get; set; }

        public override string ToString() {
            return this.Text;
        }
    }
}
