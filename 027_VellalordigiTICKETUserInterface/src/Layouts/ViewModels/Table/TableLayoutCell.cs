/*
 * View model for one table cell. It holds where the cell sits, where its header goes, and the
 * nested layout it shows, and each of these raises change notification under the same name it uses
 * as an XML element. Writing emits Location, then HeaderPosition, and then, only when a layout is
 * set, a Layout element that wraps the layout under its type name. Reading sends each element back
 * through SetValueFromXml, which rejects any name it does not know.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
    [XmlAlias("TableCell")]
    public class TableLayoutCell : NotifyPropertyChangedBase, IXmlConvertible
    {
        /// <summary>
        /// These constants double as property-change names and XML element names, so renaming one
        /// changes the stored format.
        /// </summary>
        private const String HEADER_POSITION = "HeaderPosition";

        private const String LAYOUT = "Layout";

        private const String LOCATION = "Location";

        /// <summary>
        /// A new cell puts its header on the left until it is told otherwise.
        /// </summary>
        private TableLayoutCellHeaderPosition _HeaderPosition = TableLayoutCellHeaderPosition.Left;

        private TableLayoutCellLocation _Location = TableLayoutCellLocation.Empty;

        private ILayout _Layout;

        public TableLayoutCellHeaderPosition HeaderPosition
        {
            get { return _HeaderPosition; }
            set
            {
                if (_HeaderPosition != value)
                {
                    _HeaderPosition = value;
                    OnPropertyChanged(HEADER_POSITION);
                }
            }
        }

        public TableLayoutCellLocation Location
        {
            get { return _Location; }
            set
            {
                // Equals compares by value and copes with null, so setting an equal location
                // raises no notification.
                if (!Equals(_Location, value))
                {
                    _Location = value;
                    OnPropertyChanged(LOCATION);
                }
            }
        }

        public ILayout Layout
        {
            get { return _Layout; }
            set
            {
                if (_Layout != value)
                {
                    _Layout = value;
                    OnPropertyChanged(LAYOUT);
                }
            }
        }

        public Boolean Visible
        {
            // A cell with no layout counts as visible; otherwise it follows the layout. No change
            // notification is raised for this value.
            get { return _Layout == null || _Layout.Visible; }
        }

        protected TableLayout TableLayout
        {
            get;
            set;
        }

        void IXmlConvertible.ReadXml(XmlReader reader)
        {
            reader.ReadXml(SetValueFromXml);
        }

        void IXmlConvertible.WriteXml(XmlWriter writer)
        {
            writer.AddItem(LOCATION, Location, TableLayoutCellLocationTypeConverter.Default);
            writer.AddItem(HEADER_POSITION, HeaderPosition);
            if (Layout != null)
            {
                // The extra Layout wrapper keeps the element name fixed at "Layout", which the
                // LAYOUT case in SetValueFromXml depends on, while the inner element carries the
                // concrete type name.
                writer.WriteStartElement(LAYOUT);
                writer.AddItem(Layout.GetTypeName(), Layout);
                writer.WriteEndElement();
            }
        }

        private void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case LOCATION:
                    Location = reader.ReadElementContentAs<TableLayoutCellLocation>(TableLayoutCellLocationTypeConverter.Default);
                    break;
                case HEADER_POSITION:
                    HeaderPosition = reader.ReadElementContentAsEnum<TableLayoutCellHeaderPosition>();
                    break;
                case LAYOUT:
                    // The layout is rebuilt from the content of the Layout element, which is the
                    // type-named element written inside it.
                    Layout = reader.ReadElementContentAs<ILayout>();
                    break;
                default:
                    throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
