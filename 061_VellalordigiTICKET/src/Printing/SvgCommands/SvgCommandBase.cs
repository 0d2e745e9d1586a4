namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    using Vellalor.digiTICKET.Utilities;
    using Vellalor.digiTICKET.Utilities.Annotations;
    using Vellalor.digiTICKET.Utilities.Drawing;
    using Vellalor.digiTICKET.Utilities.Exceptions;
    using Vellalor.digiTICKET.Utilities.Parsing;

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Xml;

    /// <summary>
    /// Base class for svg commands.
    /// </summary>
    /// <since>1.0</since>
    public abstract class SvgCommandBase : ISvgCommand, IComparable<ISvgCommand>, IChildOf<ISvgCommandCollection>
    {
        #region Constants and Readonly variables

        /// <summary>
        /// A <see cref="SizeF"/> that represents no scale.
        /// </summary>
        protected static readonly SizeF NoScale = new SizeF(1f, 1f);

        /// <summary>
        /// Floats are written with at most two decimals, so 12.345 is written as "12.35" and 3.0 as
        /// "3". Positions and sizes therefore round-trip only to two decimal places.
        /// </summary>
        private const string FLOAT_FORMAT = "0.##";

        private const string INT_FORMAT = "0";

        private const string HEIGHT = "height";

        private const string WIDTH = "width";

        private const string X_ELEMENT = "x";

        private const string Y_ELEMENT = "y";

        #endregion

        #region Fields

        /// <summary>
        /// Holds the size in the parent's unscaled units. Size multiplies it by Scale on every
        /// read.
        /// </summary>
        private SizeF _UnscaledSize;

        #endregion

        #region  Properties

        /// <summary>
        /// Gets the bounds of a <see cref="ISvgCommand"/>.
        /// </summary>
        /// <value>The <see cref="RectangleF"/>.</value>
        /// <since>1.0</since>
        public RectangleF Bounds
        {
            get
            {
                // Location and Size each walk the parent chain, so each is read only once here.
                var location = Location;
                var size = Size;
                return new RectangleF(location.X, location.Y, size.Width, size.Height);
            }

            set
            {
                // Both halves are divided by the current Scale. Setting Bounds before the command
                // has a parent stores them as given, because the scale is then NoScale.
                Location = value.GetLocation();
                Size = value.GetSize();
            }
        }

        /// <summary>
        /// Gets the absolute <see cref="PointF"/>.
        /// </summary>
        /// <value>The absolute <see cref="PointF"/>.</value>
        /// <since>1.0</since>
        public PointF Location
        {
            get
            {
                // The relative offset is scaled first, then the parent's absolute location is
                // added. Example: unscaled (10, 20), scale (2, 0.5) and parent at (100, 100) give
                // (120, 110).
                return Parent == null
                           ? UnscaledRelativeLocation.Multiply(Scale)
                           : UnscaledRelativeLocation.Multiply(Scale).Add(Parent.Location);
            }

            set
            {
                // This is the inverse of the getter: (120, 110) with the same parent and scale
                // stores (10, 20) again. A zero scale component makes the float division yield
                // infinity or NaN.
                UnscaledRelativeLocation = Parent == null
                                               ? value.Divide(Scale)
                                               : value.Subtract(Parent.Location).Divide(Scale);
            }
        }

        /// <summary>
        /// Gets the <see cref="SizeF"/> of a the <see cref="ISvgCommand"/>.
        /// </summary>
        /// <value>The <see cref="SizeF"/>.</value>
        /// <since>1.0</since>
        public virtual SizeF Size
        {
            get
            {
                // Example: an unscaled size of 50 x 40 at scale (2, 0.5) reads as 100 x 20.
                return UnscaledSize.Multiply(Scale);
            }

            set
            {
                UnscaledSize = value.Divide(Scale);
            }
        }

        /// <summary>
        /// Gets the height of the <see cref="ISvgCommand"/>.
        /// </summary>
        /// <value>The height of the <see cref="ISvgCommand"/>.</value>
        /// <since>1.0</since>
        public float Height
        {
            get
            {
                return Size.Height;
            }
        }

        /// <summary>
        /// Gets the width of the <see cref="ISvgCommand"/>.
        /// </summary>
        /// <value>The width of the <see cref="ISvgCommand"/>.</value>
        /// <since>1.0</since>
        public float Width
        {
            get
            {
                return Size.Width;
            }
        }

        /// <summary>
        /// Gets the x <see cref="ISvgCommand"/>.
        /// </summary>
        /// <value>The x <see cref="ISvgCommand"/>.</value>
        /// <since>1.0</since>
        public float X
        {
            get
            {
                return Location.X;
            }
        }

        /// <summary>
        /// Gets the y of the <see cref="ISvgCommand"/>.
        /// </summary>
        /// <value>The y <see cref="ISvgCommand"/>.</value>
        /// <since>1.0</since>
        public float Y
        {
            get
            {
                return Location.Y;
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgCommandBase" /> class.
        /// </summary>
        /// <since>1.0</since>
        protected SvgCommandBase()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgCommandBase" /> class.
        /// </summary>
        /// <param name="location">The <see cref="Location"/> of the <see cref="ISvgCommand"/>.</param>
        /// <param name="size">The <see cref="Size"/> of the <see cref="ISvgCommand"/>.</param>
        /// <since>1.0</since>
        protected SvgCommandBase(PointF location, SizeF size)
        {
            // Values are stored unconverted. At construction there is no parent, so Scale is
            // NoScale and the stored values equal Location and Size.
            UnscaledRelativeLocation = location;

            _UnscaledSize = size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SvgCommandBase" /> class.
        /// </summary>
        /// <param name="bounds">The <see cref="Bounds"/> of the <see cref="ISvgCommand"/>.</param>
        /// <since>1.0</since>
        protected SvgCommandBase(RectangleF bounds)
        {
            UnscaledRelativeLocation = bounds.GetLocation();

            _UnscaledSize = bounds.GetSize();
        }

        #endregion

        #region IComparable<ISvgCommand> Members

        /// <summary>
        /// Compares the current <see cref="ISvgCommand"/> with another and returns an integer that indicates
        ///  whether the current <see cref="ISvgCommand"/> precedes, follows, or occurs in the same position in the sort order as the other <see cref="ISvgCommand" />.
        /// </summary>
        /// <param name="other">A <see cref="ISvgCommand"/> to compare with this instance.</param>
        /// <returns>
        /// A value that indicates the relative order of the Bounds being compared.The return value has these meanings:
        /// Value Meaning Less than zero This instance precedes other in the sort order.Zero This instance occurs in the same position in the sort order as other. Greater than zero This instance follows other in the sort order.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when other is a null reference.</exception>
        /// <since>1.0</since>
        int IComparable<ISvgCommand>.CompareTo(ISvgCommand other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            var x = Location;
            var y = other.Location;
            // Orders top to bottom by Y, then left to right by X on equal Y. Commands at the same
            // absolute location compare as 0.
            return x.Y < y.Y ? -1
                   : (x.Y > y.Y ? 1
                      : (x.X < y.X ? -1
                         : (x.X > y.X ? 1 : 0)));
        }

        #endregion

        #region IChildOf<ISvgCommandCollection> Members

        /// <summary>
        /// Sets the parent of this instance.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <since>1.0</since>
        void IChildOf<ISvgCommandCollection>.SetParent(ISvgCommandCollection parent)
        {
            // Changing the parent changes Scale, Location and Size, because all three are derived
            // from it. The stored unscaled values stay the same.
            Parent = parent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the parent.
        /// </summary>
        /// <value>The parent.</value>
        /// <since>1.0</since>
        protected ISvgCommandCollection Parent { get; private set; }

        /// <summary>
        /// Gets the scale.
        /// </summary>
        /// <value>The scale.</value>
        /// <since>1.0</since>
        public SizeF Scale
        {
            get
            {
                // A command without a parent is unscaled. Otherwise it takes its scale from its
                // collection.
                return Parent == null ? NoScale : Parent.Scale;
            }
        }

        /// <summary>
        /// Gets or sets the unscaled relative location. All <see cref="ISvgCommand"/> objects allow another command to contain it.
        /// If no parent is set an unscaled relative location is an absolute location. To get a scaled location, call Location.
        /// </summary>
        /// <value>The unscaled relative location.</value>
        /// <since>1.0</since>
        protected PointF UnscaledRelativeLocation { get; set; }

        /// <summary>
        /// Gets or sets the size of the unscaled.
        /// </summary>
        /// <value>The size of the unscaled.</value>
        /// <since>1.0</since>
        protected virtual SizeF UnscaledSize
        {
            get
            {
                return _UnscaledSize;
            }

            set
            {
                _UnscaledSize = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        /// <since>1.0</since>
        public abstract ISvgCommand Clone();

        /// <summary>
        /// Reads the ISvgCommand element from the current position of the specified <see cref="XmlReader"/> if it is positioned on a element.
        /// </summary>
        /// <param name="reader"><see cref="XmlReader"/> that reads from the serialized form of the printingInstruction.</param>
        /// <exception cref="ArgumentNullException">Thrown when reader is a null reference.</exception>
        /// <since>1.0</since>
        public abstract void Read(XmlReader reader);

        /// <summary>
        /// Writes the printing instruction to the current position of the specified <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer"><see cref="XmlWriter" /> that reads from the serialized form of the printing instruction.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.</exception>
        /// <since>1.0</since>
        public abstract void Write(XmlWriter writer);

        /// <summary>
        /// Copies to clone.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <since>2.0</since>
        protected void CopyToClone(SvgCommandBase value)
        {
            // The clone receives this command's values multiplied by Scale, and the clone has no
            // parent yet. Example: unscaled 50 x 40 at scale 2 gives the clone 100 x 40 x... as
            // its own unscaled size, i.e. 100 x 80, so with no parent the clone's Size matches
            // this Size.
            value.UnscaledRelativeLocation = UnscaledRelativeLocation.Multiply(Scale);
            value.UnscaledSize = UnscaledSize.Multiply(Scale);
        }

        /// <summary>
        /// Reads as attribute from xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when reader or name is a null reference.
        /// </exception>
        /// <exception cref="InvalidOperationException">Attribute does not exist.
        /// </exception>
        /// <since>1.0</since>
        protected static string ReadAttribute([NotNull] XmlReader reader, [NotNull] string name)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (name == string.Empty)
            {
                throw new ArgumentEmptyException("name");
            }

            // On success the reader is left positioned on the attribute, not on the element.
            if (!reader.MoveToAttribute(name))
            {
                // Unlike the overload with a default value, a missing attribute is an error here.
                throw new InvalidOperationException(string.Format("Attribute '{0}' does not exist", name));
            }

            return reader.Value;
        }

        /// <summary>
        /// Reads as attribute from xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when reader or name is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static string ReadAttribute([NotNull] XmlReader reader, [NotNull] string name, [CanBeNull] string defaultValue)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            if (name == null)
            {
                throw new ArgumentNullException("name");
            }

            if (name == string.Empty)
            {
                throw new ArgumentEmptyException("name");
            }

            // A missing attribute yields defaultValue, which may be null.
            return reader.MoveToAttribute(name) ? reader.Value : defaultValue;
        }

        /// <summary>
        /// Reads as attribute from xml.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when reader or name is a null reference.
        /// </exception>
        /// <exception cref="InvalidOperationException">Attribute does not exist.
        /// </exception>
        /// <since>1.0</since>
        protected static T ReadAttributeAs<T>(XmlReader reader, string name)
        {
            var value = ReadAttribute(reader, name);

            T result;

            // The attribute must exist and parse. Either failure throws InvalidOperationException.
            if (!Parse.TryParse(value, out result))
            {
                throw new InvalidOperationException(string.Format("Value '{0}' is not assignable to {1}", value, typeof(T).Name));
            }

            return result;
        }

        /// <summary>
        /// Reads as attribute from xml.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        /// <since>1.0</since>
        protected static T ReadAttributeAs<T>(XmlReader reader, string name, T defaultValue)
        {
            var result = defaultValue;

            string value;

            // An absent attribute, a null reader or an empty name all yield defaultValue without
            // throwing. An attribute that is present but unparsable still throws.
            if (TryReadAttribute(reader, name, out value))
            {
                if (!Parse.TryParse(value, out result))
                {
                    throw new InvalidOperationException(string.Format("Value '{0}' is not assignable to {1}", value, typeof(T).Name));
                }
            }

            return result;
        }

        /// <summary>
        /// Reads as attribute from xml.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <param name="converter">The converter.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when reader, name, or type converter is a null reference.
        /// </exception>
        /// <exception cref="InvalidOperationException">Attribute does not exist.
        /// </exception>
        /// <exception cref="InvalidOperationException">Value is not assignable to type.
        /// </exception>
        /// <since>1.0</since>
        protected static T ReadAttributeAs<T>(XmlReader reader, string name, [NotNull] TypeConverter converter)
        {
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            var value = ReadAttribute(reader, name);

            // Conversion uses the invariant culture, so the text does not depend on the device
            // culture.
            var temp = converter.ConvertFromInvariantString(value);

            // A null conversion result is accepted only if T can hold null, and it then becomes
            // default(T).
            if (temp == null && !typeof(T).CanBeNull())
            {
                throw new InvalidOperationException(string.Format("Null value is not assignable to {0}", typeof(T).Name));
            }

            T result;

            if (temp != null)
            {
                // The cast starts from the runtime type of the converted object, not from T.
                if (!temp.GetType().TryCast(temp, out result))
                {
                    throw new InvalidOperationException(string.Format("Value '{0}' is not assignable to {1}", value, typeof(T).Name));
                }
            }
            else
            {
                result = default(T);
            }
            return result;
        }

        /// <summary>
        /// Reads as attribute from xml.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="converter">The converter.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when type converter is a null reference.
        /// </exception>
        /// <exception cref="InvalidOperationException">Value is not assignable to type.
        /// </exception>
        /// <since>1.0</since>
        protected static T ReadAttributeAs<T>(XmlReader reader, string name, T defaultValue, [NotNull] TypeConverter converter)
        {
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            var result = defaultValue;

            string value;

            if (TryReadAttribute(reader, name, out value))
            {
                var temp = converter.ConvertFromInvariantString(value);

                if (temp == null && !typeof(T).CanBeNull())
                {
                    throw new InvalidOperationException(string.Format("Null value is not assignable to {0}", typeof(T).Name));
                }

                if (temp != null)
                {
                    // The same rules apply as in the required overload, but only when the
                    // attribute is present. Otherwise defaultValue is kept.
                    if (!temp.GetType().TryCast(temp, out result))
                    {
                        throw new InvalidOperationException(string.Format("Value '{0}' is not assignable to {1}", value, typeof(T).Name));
                    }
                }
                else
                {
                    result = default(T);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads as enum value from xml.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when reader or name is a null reference.
        /// </exception>
        /// <exception cref="InvalidOperationException">Attribute does not exist.
        /// </exception>
        /// <exception cref="InvalidOperationException">Value is not a member of the enum.
        /// </exception>
        /// <since>1.0</since>
        protected static T ReadAttributeAsEnum<T>(XmlReader reader, string name) where T : struct, IConvertible
        {
            var value = ReadAttribute(reader, name);

            T result;

            // A text that is not a member of T throws instead of falling back to a default.
            if (!EnumHelper.TryParse(value, out result))
            {
                throw new InvalidOperationException(
                    string.Format("Enum value '{0}' is not assignable to {1}", value, typeof(T).Name));
            }

            return result;
        }

        /// <summary>
        /// Reads the location.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">Thrown when reader is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static PointF ReadLocation(XmlReader reader)
        {
            // x and y are required, and a missing one throws. Width and height are optional.
            var x = ReadAttributeAs<float>(reader, X_ELEMENT);
            var y = ReadAttributeAs<float>(reader, Y_ELEMENT);
            return new PointF(x, y);
        }

        /// <summary>
        /// Reads the size.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        /// <since>1.0</since>
        protected static SizeF ReadSize(XmlReader reader)
        {
            // A missing width or height reads as 0. This matches WriteSize, which leaves out
            // values that are not positive.
            var width = ReadAttributeAs(reader, WIDTH, 0F);
            var height = ReadAttributeAs(reader, HEIGHT, 0F);
            return new SizeF(width, height);
        }

        /// <summary>
        /// Trys to read as attribute from xml.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The name.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        /// <since>1.0</since>
        protected static bool TryReadAttribute(XmlReader reader, string name, out string result)
        {
            bool found;
            // A null reader or an empty name is reported as "not found" instead of throwing.
            if (reader != null && !string.IsNullOrEmpty(name) && reader.MoveToAttribute(name))
            {
                result = reader.Value;
                found = true;
            }
            else
            {
                result = null;
                found = false;
            }

            return found;
        }

        /// <summary>
        /// Writes as attribute from to xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteAttribute(XmlWriter writer, string name, string value)
        {
            writer.WriteAttributeString(name, value);
        }

        /// <summary>
        /// Writes as attribute from to xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteAttribute(XmlWriter writer, string name, float value)
        {
            WriteAttribute(writer, name, FLOAT_FORMAT, value);
        }

        /// <summary>
        /// Writes as attribute from to xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteAttribute(XmlWriter writer, string name, int value)
        {
            WriteAttribute(writer, name, INT_FORMAT, value);
        }

        /// <summary>
        /// Writes as attribute from to xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteAttribute(XmlWriter writer, string name, bool value)
        {
            // bool.ToString gives "True" or "False". It is lowercased to the "true" and "false"
            // form used in XML.
            writer.WriteAttributeString(name, value.ToString().ToLower());
        }

        /// <summary>
        /// Writes as attribute from to xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteAttribute(XmlWriter writer, string name, Rotation value)
        {
            // Rotation is written as its underlying integer value.
            WriteAttribute(writer, name, (int)value);
        }

        /// <summary>
        /// Writes as attribute from to xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="converter">The converter.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer or converter is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteAttribute(XmlWriter writer, string name, [NotNull] TypeConverter converter, object value)
        {
            if (converter == null)
            {
                throw new ArgumentNullException("converter");
            }

            var result = converter.ConvertToInvariantString(value);

            WriteAttribute(writer, name, result);
        }

        /// <summary>
        /// Writes as attribute from to xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="name">The name.</param>
        /// <param name="format">The format.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteAttribute(XmlWriter writer, string name, string format, object value)
        {
            // Builds a composite format such as "{0:0.##}" from the given format string.
            WriteAttribute(writer, name, string.Format(CultureInfo.InvariantCulture, "{0:" + format + "}", value));
        }

        /// <summary>
        /// Writes the location.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteLocation(XmlWriter writer, PointF value)
        {
            WriteAttribute(writer, X_ELEMENT, value.X);
            WriteAttribute(writer, Y_ELEMENT, value.Y);
        }

        /// <summary>
        /// Writes the size.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="ArgumentNullException">Thrown when writer is a null reference.
        /// </exception>
        /// <since>1.0</since>
        protected static void WriteSize(XmlWriter writer, SizeF value)
        {
            // A zero or negative width or height is omitted. ReadSize then returns 0 for it, so a
            // negative size reads back as 0.
            if (value.Width > 0F)
            {
                WriteAttribute(writer, WIDTH, value.Width);
            }

            if (value.Height > 0F)
            {
                WriteAttribute(writer, HEIGHT, value.Height);
            }
        }
        #endregion
    }
}
