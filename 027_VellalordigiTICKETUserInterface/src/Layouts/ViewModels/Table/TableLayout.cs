/*
 * View model for a TableLayoutPanel that holds border styles, column and row padding, column and
 * row styles, and the table's cells, each of which carries a child layout. The scalar settings
 * raise property-changed notifications only when they change, while the three collections are
 * observable and fixed for the object's lifetime. WriteXml emits the table's own elements before
 * those of the base layout. SetValueFromXml dispatches on element name and loads the cells into
 * TableCells and their layouts into Children, so the two stay in step; unknown names go to the
 * base.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    public class TableLayout : Layout<TableLayoutPanel>, IContainerLayout
    {
        #region Fields

        /// <summary>
        /// These names serve both as the property-changed names and as the XML element names read
        /// back in SetValueFromXml. Changing one stops existing XML from being read.
        /// </summary>
        private const string BORDER_STYLE = "BorderStyle";
        private const string CELL_BORDER_STYLE = "CellBorderStyle";
        private const string COLUMN_PADDING = "ColumnPadding";
        private const string COLUMN_STYLES = "ColumnStyles";
        private const string ROW_PADDING = "RowPadding";
        private const string ROW_STYLES = "RowStyles";
        private const string TABLE_CELLS = "TableCells";

        private BorderStyle _BorderStyle;
        private TableLayoutPanelCellBorderStyle _CellBorderStyle;
        /// <summary>
        /// Both paddings start at 5, the same default that WriteXml passes when writing them.
        /// </summary>
        private int _ColumnPadding = 5;
        private int _RowPadding = 5;
        
        #endregion Fields

        #region Properties

        public BorderStyle BorderStyle
        {
            get
            {
                return _BorderStyle;
            }
            set
            {
                if (_BorderStyle != value)
                {
                    _BorderStyle = value;
                    OnPropertyChanged(BORDER_STYLE);
                }
            }
        }

        public TableLayoutPanelCellBorderStyle CellBorderStyle
        {
            get
            {
                return _CellBorderStyle;
            }
            set
            {
                if (_CellBorderStyle != value)
                {
                    _CellBorderStyle = value;
                    OnPropertyChanged(CELL_BORDER_STYLE);
                }
            }
        }

        /// <summary>
        /// Created once in the constructor as an observable collection. Callers can change its
        /// contents but cannot replace it.
        /// </summary>
        public ICollection<TableLayoutColumnStyle> ColumnStyles
        {
            get;
            private set;
        }

        public int ColumnPadding
        {
            get
            {
                return _ColumnPadding;
            }
            set
            {
                if (_ColumnPadding != value)
                {
                    _ColumnPadding = value;
                    OnPropertyChanged(COLUMN_PADDING);
                }
            }
        }

        public ICollection<TableLayoutRowStyle> RowStyles
        {
            get;
            private set;
        }

        public int RowPadding
        {
            get
            {
                return _RowPadding;
            }
            set
            {
                if (_RowPadding != value)
                {
                    _RowPadding = value;
                    OnPropertyChanged(ROW_PADDING);
                }
            }
        }

        /// <summary>
        /// Each cell supplies a layout, which SetValueFromXml also adds to Children.
        /// </summary>
        public ICollection<TableLayoutCell> TableCells
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructors

        public TableLayout()
        {
            ColumnStyles = new ObservableCollection<TableLayoutColumnStyle>();
            RowStyles = new ObservableCollection<TableLayoutRowStyle>();
            TableCells = new ObservableCollection<TableLayoutCell>();
        }

        #endregion Constructors

        #region Methods

        #region Xml Serialization

        /// <summary>
        /// Column and row padding are written when they differ from their default 5, so
        /// SetValueFromXml restores them on reload.
        /// </summary>
        protected override void WriteXml(XmlWriter writer)
        {
            // The border styles and the cell list are always written; the style collections are
            // written only when needed.
            writer.AddItem(BORDER_STYLE, BorderStyle);
            writer.AddItem(CELL_BORDER_STYLE, CellBorderStyle);
            writer.AddItem(COLUMN_PADDING, ColumnPadding, 5);
            writer.AddItem(ROW_PADDING, RowPadding, 5);
            // If the collection is empty or every entry equals Default, no ColumnStyles element is
            // written, and a reload leaves ColumnStyles empty. For example, two Default columns
            // come back as none.
            if (ColumnStyles.Any(x => x != TableLayoutColumnStyle.Default))
            {
                writer.AddItem(COLUMN_STYLES, ColumnStyles);
            }
            // The same rule as for columns applies here: empty or all-Default row styles are left
            // out.
            if (RowStyles.Any(x => x != TableLayoutRowStyle.Default))
            {
                writer.AddItem(ROW_STYLES, RowStyles);
            }
            writer.AddItem(TABLE_CELLS, TableCells);

            // Base elements follow the table's own. The reader dispatches by name, so loading does
            // not depend on this order.
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case BORDER_STYLE:
                    BorderStyle = reader.ReadElementContentAsEnum<BorderStyle>();
                    break;
                case CELL_BORDER_STYLE:
                    CellBorderStyle = reader.ReadElementContentAsEnum<TableLayoutPanelCellBorderStyle>();
                    break;
                case COLUMN_STYLES:
                    // Styles read here are appended to whatever ColumnStyles already holds; the
                    // collection is not cleared first.
                    foreach (var columnStyle in reader.ReadElementContentAsEnumerable<TableLayoutColumnStyle>())
                    {
                        ColumnStyles.Add(columnStyle);
                    }
                    break;
                case COLUMN_PADDING:
                    ColumnPadding = reader.ReadElementContentAsInt();
                    break;
                case ROW_STYLES:
                    // As with columns, row styles are appended to the existing collection.
                    foreach (var rowStyle in reader.ReadElementContentAsEnumerable<TableLayoutRowStyle>())
                    {
                        RowStyles.Add(rowStyle);
                    }
                    break;
                case ROW_PADDING:
                    RowPadding = reader.ReadElementContentAsInt();
                    break;
                case TABLE_CELLS:
                    // Children is emptied so that it ends up holding exactly the layouts of the
                    // cells read here, in the same order. TableCells, by contrast, is appended to.
                    Children.Clear();
                    foreach (var cell in reader.ReadElementContentAsEnumerable<TableLayoutCell>())
                    {
                        TableCells.Add(cell);
                        // Registering each cell's layout as a child keeps the container's child
                        // list matched to its cells.
                        Children.Add(cell.Layout);
                    }
                    break;
                default:
                    // Unknown names, including the base layout's own elements, go to the base
                    // reader.
                    base.SetValueFromXml(reader);
                    break;
            }
        }

        #endregion Xml Serialization

        #endregion Methods
    }
}
