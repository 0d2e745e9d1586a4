/*
 * Holds the common appearance settings of a layout (colours, font, size limits, margin, visibility
 * and a tag) and raises a property-change notification when a setter changes one of them. Each
 * setting is converted to and from an XML element, and most are written with a type converter and
 * an empty value passed to AddItem. Reading dispatches on element name and throws for any name it
 * does not recognise. This makes it the final handler after every derived SetValueFromXml.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Converters.TypeConverters;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.UserInterface
{
    public class LayoutUi : NotifyPropertyChangedBase
    {
        /// <summary>
        /// The Color.Empty and Padding.Empty defaults are the same empty values that WriteXml
        /// passes to AddItem.
        /// </summary>
        private Color _BackColor = Color.Empty;
        private Color _ForeColor = Color.Empty;
        private Font _Font;
        private Size _MinimumSize;
        private Size _MaximumSize;
        /// <summary>
        /// Visible starts true, while the other settings start empty or null.
        /// </summary>
        private bool _Visible = true;
        private object _Tag;
        private Padding _Margin = Padding.Empty;

        private const string BACK_COLOR = "BackColor";
        private const string FONT = "Font";
        private const string FORE_COLOR = "ForeColor";
        private const string MARGIN = "Margin";
        private const string MAXIMUM_SIZE = "MaximumSize";
        private const string MINIMUM_SIZE = "MinimumSize";
        private const string TAG = "Tag";
        private const string VISIBLE = "Visible";

        /// <summary>
        /// Unlike the other setters, MinimumSize and MaximumSize raise a notification on every
        /// assignment, even of the same size. Nothing ties the two together, so either one may
        /// exceed the other.
        /// </summary>
        public virtual Size MinimumSize
        {
            get
            {
                return _MinimumSize;
            }
            set
            {
                _MinimumSize = value;
                OnPropertyChanged(MINIMUM_SIZE);
            }
        }

        public virtual Size MaximumSize
        {
            get
            {
                return _MaximumSize;
            }
            set
            {
                _MaximumSize = value;
                OnPropertyChanged(MAXIMUM_SIZE);
            }
        }

        public virtual Font Font
        {
            get
            {
                return _Font;
            }
            set
            {
                // Fonts are compared with FontComparer, not by reference, so assigning an equal
                // Font instance raises no notification.
                if (!FontComparer.Default.Equals(_Font, value))
                {
                    _Font = value;
                    OnPropertyChanged(FONT);
                }
            }
        }

        public virtual Color BackColor
        {
            get
            {
                return _BackColor;
            }
            set
            {
                // Color equality compares more than the ARGB value: a named colour and an unnamed
                // colour with the same ARGB differ, so such an assignment still notifies.
                if (_BackColor != value)
                {
                    _BackColor = value;
                    OnPropertyChanged(BACK_COLOR);
                }
            }
        }

        public virtual Color ForeColor
        {
            get
            {
                return _ForeColor;
            }
            set
            {
                if (_ForeColor != value)
                {
                    _ForeColor = value;
                    OnPropertyChanged(FORE_COLOR);
                }
            }
        }

        public virtual bool Visible
        {
            get
            {
                return _Visible;
            }
            set
            {
                if (_Visible != value)
                {
                    _Visible = value;
                    OnPropertyChanged(VISIBLE);
                }
            }
        }

        public object Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                // This is a reference comparison, so an equal but distinct object, such as a
                // separately boxed number, still raises a notification.
                if (_Tag != value)
                {
                    _Tag = value;
                    OnPropertyChanged(TAG);
                }
            }
        }

        public virtual Padding Margin
        {
            get
            {
                return _Margin;
            }
            set
            {
                if (_Margin != value)
                {
                    _Margin = value;
                    OnPropertyChanged(MARGIN);
                }
            }
        }

        /// <summary>
        /// Hook for data context changes. LayoutUi holds no data context itself, and Layout
        /// overrides this hook.
        /// </summary>
        protected virtual void OnDataContextChanged(object oldValue, object newValue)
        {
        }

        protected virtual void WriteXml(XmlWriter writer)
        {
            // Font and Tag are written without an empty value, and Visible with neither a
            // converter nor an empty value.
            writer.AddItem(FONT, Font, FontTypeConverter.Default);
            writer.AddItem(BACK_COLOR, BackColor, ColorTypeConverter.Default, Color.Empty);
            writer.AddItem(FORE_COLOR, ForeColor, ColorTypeConverter.Default, Color.Empty);
            writer.AddItem(MARGIN, Margin, PaddingTypeConverter.Default, Padding.Empty);
            // A new SizeConverter is created for each call, and both sizes use Size.Empty (0 by 0)
            // as the empty value.
            writer.AddItem(MAXIMUM_SIZE, MaximumSize, new SizeConverter(), Size.Empty);
            writer.AddItem(MINIMUM_SIZE, MinimumSize, new SizeConverter(), Size.Empty);
            writer.AddItem(VISIBLE, Visible);
            writer.AddItem(TAG, Tag, ContentMayBeSerializedTypeConverter.Default);
        }

        protected virtual void SetValueFromXml(XmlReader reader)
        {
            // Each element goes through the public setter, so loading raises the same
            // notifications as assigning in code would, and the order of elements does not matter.
            switch (reader.Name)
            {
                case FONT:
                    Font = reader.ReadElementContentAs<Font>(FontTypeConverter.Default);
                    break;
                case BACK_COLOR:
                    BackColor = reader.ReadElementContentAs<Color>(ColorTypeConverter.Default);
                    break;
                case FORE_COLOR:
                    ForeColor = reader.ReadElementContentAs<Color>(ColorTypeConverter.Default);
                    break;
                case MARGIN:
                    Margin = reader.ReadElementContentAs<Padding>(PaddingTypeConverter.Default);
                    break;
                case MAXIMUM_SIZE:
                    MaximumSize = reader.ReadElementContentAs<Size>(new SizeConverter());
                    break;
                case MINIMUM_SIZE:
                    MinimumSize = reader.ReadElementContentAs<Size>(new SizeConverter());
                    break;
                case VISIBLE:
                    Visible = reader.ReadElementContentAsBoolean();
                    break;
                case TAG:
                    Tag = reader.ReadElementContentAs<object>(ContentMayBeSerializedTypeConverter.Default);
                    break;
                default:
                    // Any name that neither a derived class nor this method claims is an error. An
                    // element added to a WriteXml without a matching case in a SetValueFromXml
                    // therefore makes reading fail.
                    throw reader.CreateUnexpectedElementException();
            }
        }
    }
}
