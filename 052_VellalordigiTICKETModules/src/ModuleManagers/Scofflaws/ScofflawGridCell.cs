namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws {
    /// <summary>
    /// One value of a <see cref="ScofflawGridRow"/>, shown with its column's format.
    /// </summary>
    public sealed class ScofflawGridCell {
        public ScofflawGridCell(ScofflawGridColumn column) {
            this.Column = column;
        }

        public string CellFormat {
            get { return this.Column.CellFormat; }
        }

        public ScofflawGridColumn Column { get; private set; }

        public object Value { get; set; }

        public override string ToString() {
            return string.Format(this.CellFormat, this.Value);
        }
    }
}
