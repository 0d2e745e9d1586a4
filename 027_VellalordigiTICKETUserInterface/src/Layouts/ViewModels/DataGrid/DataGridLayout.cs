/*
 * Holds the display settings of a DataGridView as a layout view model, and each setter raises a
 * change notification under its constant name only when the value actually changes. WriteXml
 * writes every setting as an element named by the same constants. SetValueFromXml reads them back
 * one element at a time and passes names it does not know to the base class. Columns is an
 * observable collection whose change handler makes this layout the parent of each added column.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Vellalor.digiTICKET.UserInterface.Layouts.Utils;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;
using System.Windows.Forms;
using System.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.DataGrid
{
    /// <summary>
    /// Represents layout for <see cref="DataGridView"/>.
    /// </summary>
    public class DataGridLayout : ValuedLayout<DataGridView>, IItemsSourceLayout
    {
        #region Property Names
        /// <summary>
        /// Each constant is both the property-change name and the XML element name, so renaming one
        /// changes the element name that is written and the one expected on reading.
        /// </summary>
        private const string BORDER_STYLE = "BorderStyle";
        private const string CELL_BORDER_STYLE = "CellBorderStyle";
        private const string CLIPBOARD_COPY_MODE = "ClipboardCopyMode";
        private const string COLUMN_HEADERS_VISIBLE = "ColumnHeadersVisible";
        private const string COLUMNS = "Columns";
        private const string ITEMS_SOURCE = "ItemsSource";
        private const string SELECTION_MODE = "SelectionMode";

        #endregion

        private BorderStyle _BorderStyle = BorderStyle.FixedSingle;
        public BorderStyle BorderStyle
        {
            get
            {
                return _BorderStyle;
            }
            set
            {
                // The equality check stops redundant assignments, such as loading an unchanged
                // value from XML, from raising a notification.
                if (_BorderStyle != value)
                {
                    _BorderStyle = value;
                    OnPropertyChanged(BORDER_STYLE);
                }
            }
        }

        private DataGridViewClipboardCopyMode _ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithAutoHeaderText;
        public DataGridViewClipboardCopyMode ClipboardCopyMode
        {
            get
            {
                return _ClipboardCopyMode;
            }
            set
            {
                if (_ClipboardCopyMode != value)
                {
                    _ClipboardCopyMode = value;
                    OnPropertyChanged(CLIPBOARD_COPY_MODE);
                }
            }
        }

        private bool _ColumnHeadersVisible = true;
        public bool ColumnHeadersVisible
        {
            get
            {
                return _ColumnHeadersVisible;
            }
            set
            {
                if (_ColumnHeadersVisible != value)
                {
                    _ColumnHeadersVisible = value;
                    OnPropertyChanged(COLUMN_HEADERS_VISIBLE);
                }
            }
        }

        private DataGridViewSelectionMode _SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        public DataGridViewSelectionMode SelectionMode
        {
            get
            {
                return _SelectionMode;
            }
            set
            {
                if (_SelectionMode != value)
                {
                    _SelectionMode = value;
                    OnPropertyChanged(SELECTION_MODE);
                }
            }
        }

        /// <summary>
        /// This field has no initializer, so it starts at the enum's zero value, while the other
        /// settings start at explicit defaults.
        /// </summary>
        private DataGridViewCellBorderStyle _CellBorderStyle;
        public DataGridViewCellBorderStyle CellBorderStyle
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

        private ICollection<DataGridColumnLayout> _Columns;
        public ICollection<DataGridColumnLayout> Columns
        {
            get { return _Columns; }
            // The setter is private and only the constructor uses it, so the same collection
            // instance, with its handler attached, lasts as long as the layout.
            private set { _Columns = value; }
        }

        public DataGridLayout()
        {
            var columns = new ObservableCollection<DataGridColumnLayout>();
            columns.CollectionChanged += (s, e) =>
            {
                // NewItems is null for removals and for Clear, which reports a reset, so removed
                // columns keep their parent. OfType skips items that do not implement ILayout
                // instead of failing on them.
                if (e.NewItems != null)
                {
                    foreach (var newItem in e.NewItems.OfType<ILayout>())
                    {
                        newItem.SetParent(this);
                    }
                }
            };
            Columns = columns;
        }

        #region IItemsSourceLayout Membres

        private IEnumerable _ItemsSource;
        public IEnumerable ItemsSource
        {
            get
            {
                return _ItemsSource;
            }
            set
            {
                // IEnumerable has no overloaded operator, so this compares references. A new list
                // with the same items raises a notification, while edits to the same list do not.
                if (_ItemsSource != value)
                {
                    _ItemsSource = value;
                    OnPropertyChanged(ITEMS_SOURCE);
                }
            }
        }
        #endregion

        protected override void WriteXml(XmlWriter writer)
        {
            writer.AddItem(BORDER_STYLE, BorderStyle);
            writer.AddItem(CLIPBOARD_COPY_MODE, ClipboardCopyMode);
            writer.AddItem(COLUMN_HEADERS_VISIBLE, ColumnHeadersVisible);
            writer.AddItem(SELECTION_MODE, SelectionMode);
            writer.AddItem(CELL_BORDER_STYLE, CellBorderStyle);
            writer.AddItem(ITEMS_SOURCE, _ItemsSource, ItemsSourceTypeConverter.Default);
            writer.AddItem(COLUMNS, Columns);
            // Base settings are written after this class's own elements.
            base.WriteXml(writer);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            // Called once per element, with reader.Name choosing the setting. Each assignment goes
            // through its property, so notifications fire just as they do for assignments made in
            // code.
            switch (reader.Name)
            {
                case BORDER_STYLE: BorderStyle = reader.ReadElementContentAsEnum<BorderStyle>(); break;
                case CLIPBOARD_COPY_MODE: ClipboardCopyMode = reader.ReadElementContentAsEnum<DataGridViewClipboardCopyMode>(); break;
                case COLUMN_HEADERS_VISIBLE: ColumnHeadersVisible = reader.ReadElementContentAsBoolean(); break;
                case SELECTION_MODE: SelectionMode = reader.ReadElementContentAsEnum<DataGridViewSelectionMode>(); break;
                case CELL_BORDER_STYLE: CellBorderStyle = reader.ReadElementContentAsEnum<DataGridViewCellBorderStyle>(); break;
                case ITEMS_SOURCE: ItemsSource = reader.ReadElementContentAs<IEnumerable>(ItemsSourceTypeConverter.Default); break;
                // Clears and re-adds rather than replacing the collection, so the parent-setting
                // handler sees every loaded column.
                case COLUMNS: Columns.Clear(); foreach (var value in reader.ReadElementContentAsEnumerable<DataGridColumnLayout>()) Columns.Add(value); break;
                default: base.SetValueFromXml(reader); break;
            }
        }
    }
}
