/*
 * Adds list-binding settings (display member, value member and items source) to a headered valued
 * layout, with change notifications and XML persistence. The control type argument only supplies
 * the layout type name through ValuedLayout<T>. The three new elements are written after all
 * inherited ones and read by name.
 */
using System.Collections;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Xml;
using Vellalor.digiTICKET.UserInterface.Layouts.Utils;

namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels
{
    public abstract class ListControlLayout<TControl> : HeaderedValuedLayout<TControl>, IItemsSourceLayout
    {
        private const string DISPLAY_MEMBER = "DisplayMember";
        private const string ITEMS_SOURCE = "ItemsSource";
        private const string VALUE_MEMBER = "ValueMember";

        private string _DisplayMember;
        private string _ValueMember;
        /// <summary>
        /// The setter compares this by reference, so assigning a different collection that holds
        /// the same items still notifies.
        /// </summary>
        private IEnumerable _ItemsSource;

        public string DisplayMember
        {
            get
            {
                return _DisplayMember;
            }
            set
            {
                // The string != operator compares by value, so reassigning the same member name
                // raises no notification.
                if (_DisplayMember != value)
                {
                    _DisplayMember = value;
                    OnPropertyChanged(DISPLAY_MEMBER);
                }
            }
        }

        public string ValueMember
        {
            get
            {
                return _ValueMember;
            }
            set
            {
                if (_ValueMember != value)
                {
                    _ValueMember = value;
                    OnPropertyChanged(VALUE_MEMBER);
                }
            }
        }

        public IEnumerable ItemsSource
        {
            get
            {
                return _ItemsSource;
            }
            set
            {
                if (_ItemsSource != value)
                {
                    _ItemsSource = value;
                    OnPropertyChanged(ITEMS_SOURCE);
                }
            }
        }

        protected override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            // The backing fields are written directly, and they hold the same values the
            // properties return.
            writer.AddItem(DISPLAY_MEMBER, _DisplayMember);
            writer.AddItem(VALUE_MEMBER, _ValueMember);
            // ItemsSource is written through ItemsSourceTypeConverter, and the same converter
            // turns the element back into an IEnumerable when reading.
            writer.AddItem(ITEMS_SOURCE, _ItemsSource, ItemsSourceTypeConverter.Default);
        }

        protected override void SetValueFromXml(XmlReader reader)
        {
            switch (reader.Name)
            {
                case DISPLAY_MEMBER:
                    DisplayMember = reader.ReadElementContentAsString();
                    break;
                case VALUE_MEMBER:
                    ValueMember = reader.ReadElementContentAsString();
                    break;
                case ITEMS_SOURCE:
                    // Reading goes through the public setter, so a loaded items source raises an
                    // "ItemsSource" notification like any other assignment.
                    ItemsSource = reader.ReadElementContentAs<IEnumerable>(
                        ItemsSourceTypeConverter.Default);
                    break;
                default:
                    base.SetValueFromXml(reader);
                    break;
            }
        }
    }
}
