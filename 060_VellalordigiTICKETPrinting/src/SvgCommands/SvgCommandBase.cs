/*
 * Gives drawing commands a shared geometry model and shared XML attribute helpers. Position and
 * size are stored unscaled, and the position is an offset from the parent collection. Location,
 * Size and Bounds convert to absolute scaled values on every read and convert back on every write,
 * using the parent's Scale and Location. A command gets its parent only through the explicit
 * SetParent call, so until then it acts as a root with unit scale. The static helpers let
 * subclasses read typed attributes, throwing InvalidOperationException for missing or unparseable
 * required values, and write numbers with the invariant culture.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Exceptions;
using Vellalor.digiTICKET.Utilities.Parsing;

namespace Vellalor.digiTICKET.Printing.SvgCommands {
   public abstract class SvgCommandBase : ISvgCommand {

      #region Fields (6)

      /// <summary>
      /// Custom numeric format with at most two decimals and no trailing zeros, so 2.5f is written
      /// as "2.5" and 3f as "3".
      /// </summary>
      private const String FLOAT_FORMAT = "0.##";
      private const String INT_FORMAT = "0";
      private const String HEIGHT = "height";
      /// <summary>
      /// Unit scale for a command without a parent, so its unscaled and scaled values are then the
      /// same.
      /// </summary>
      protected static readonly SizeF NoScale = new SizeF(1.0f, 1.0f);
      private const String WIDTH = "width";
      private const String X_ELEMENT = "x";
      private const String Y_ELEMENT = "y";
      /// <summary>
      /// Both stored values are in the parent's unscaled space, and the location is an offset from
      /// the parent rather than an absolute point.
      /// </summary>
      private SizeF _UnscaledSize;
      private ISvgCommandCollection _Parent;
      private PointF _UnscaledRelativeLocation;

      #endregion Fields

      protected SvgCommandBase() {}

      /// <summary>
      /// Both arguments are taken as unscaled and parent-relative, because no parent can be set
      /// during construction.
      /// </summary>
      protected SvgCommandBase(PointF location, SizeF size) {
         this.UnscaledRelativeLocation = location;
         this._UnscaledSize = size;
      }

      protected SvgCommandBase(RectangleF bounds) {
         this.UnscaledRelativeLocation = bounds.GetLocation();
         this._UnscaledSize = bounds.GetSize();
      }

      #region Properties (7)

      /// <summary>
      /// Combines the scaled absolute Location and Size. The setter assigns Location and then Size,
      /// so a type whose Size setter throws, such as SvgText, cannot take Bounds.
      /// </summary>
      public RectangleF Bounds {
         get {
            PointF location = this.Location;
            SizeF size = this.Size;

            return new RectangleF(location.X, location.Y, size.Width, size.Height);
         }
         set {
            this.Location = value.GetLocation();
            this.Size = value.GetSize();
         }
      }

      public float Height {
         get {
            return this.Size.Height;
         }
      }

      /// <summary>
      /// The stored offset is scaled first and then the parent's Location, which is itself
      /// absolute, is added, so the position resolves through every ancestor. The setter reverses
      /// the steps by subtracting the parent's Location and then dividing by Scale, so reading
      /// Location back returns the assigned point apart from float rounding.
      /// </summary>
      public PointF Location {
         get {
            return this.Parent == null
               ? this.UnscaledRelativeLocation.Multiply(this.Scale)
               : this.UnscaledRelativeLocation.Multiply(this.Scale).Add(this.Parent.Location);
         }
         set {
            this.UnscaledRelativeLocation = this.Parent == null
               ? value.Divide(this.Scale)
               : value.Subtract(this.Parent.Location).Divide(this.Scale);
         }
      }

      protected ISvgCommandCollection Parent {
         [DebuggerStepThrough]
         get { return this._Parent; }
         [DebuggerStepThrough]
         private set { this._Parent = value; }
      }

      /// <summary>
      /// Inside this class, this.Scale binds to this non-virtual property. The Scale that
      /// SvgCommandCollection declares with new is therefore reached through Parent, but it does
      /// not affect a root collection's own Location and Size.
      /// </summary>
      public SizeF Scale {
         get {
            return this.Parent == null ? NoScale : this.Parent.Scale;
         }
      }

      /// <summary>
      /// Virtual so that a subclass can compute its size; SvgText measures its text instead of
      /// using UnscaledSize.
      /// </summary>
      public virtual SizeF Size {
         get {
            return this.UnscaledSize.Multiply(this.Scale);
         }
         set {
            this.UnscaledSize = value.Divide(this.Scale);
         }
      }

      protected PointF UnscaledRelativeLocation {
         [DebuggerStepThrough]
         get { return this._UnscaledRelativeLocation; }
         [DebuggerStepThrough]
         set { this._UnscaledRelativeLocation = value; }
      }

      protected virtual SizeF UnscaledSize {
         [DebuggerStepThrough]
         get { return this._UnscaledSize; }
         [DebuggerStepThrough]
         set { this._UnscaledSize = value; }
      }

      public float Width {
         get {
            return this.Size.Width;
         }
      }

      public float X {
         get {
            return this.Location.X;
         }
      }

      public float Y {
         get {
            return this.Location.Y;
         }
      }

      #endregion Properties

      #region Methods (28)

      // Public Methods (17) 

      public abstract ISvgCommand Clone();

      /// <summary>
      /// Parent is assigned only here, through the interface, so neither subclasses nor the public
      /// members of the class can change it.
      /// </summary>
      void IChildOf<ISvgCommandCollection>.SetParent(ISvgCommandCollection parent) {
         this.Parent = parent;
      }

      /// <summary>
      /// Sorts in reading order by absolute Location: a smaller Y comes first, and on equal Y a
      /// smaller X comes first. For example, (50, 10) sorts before (5, 20), (5, 20) sorts before
      /// (50, 20), and equal points give 0.
      /// </summary>
      int IComparable<ISvgCommand>.CompareTo(ISvgCommand other) {
         if (other == null)
            throw new ArgumentNullException("other");

         PointF thisLocation = this.Location;
         PointF otherLocation = other.Location;

         return thisLocation.Y < otherLocation.Y ? -1 :
                thisLocation.Y > otherLocation.Y ? 1 :
                thisLocation.X < otherLocation.X ? -1 :
                thisLocation.X > otherLocation.X ? 1 : 0;
      }

      public abstract void Read(XmlReader reader);

      public abstract void Write(XmlWriter writer);

      // Protected Methods (5) 

      protected void CopyToClone(SvgCommandBase value) {
         // Bakes the current Scale into the clone's unscaled values, so a clone without a parent
         // keeps this command's scaled size and parent-relative offset; the parent's Location is
         // not added. UnscaledSize is read here.
         value.UnscaledRelativeLocation = this.UnscaledRelativeLocation.Multiply(this.Scale);
         value.UnscaledSize = this.UnscaledSize.Multiply(this.Scale);
      }

      /// <summary>
      /// Reads a required attribute. MoveToAttribute leaves the reader on that attribute, so a
      /// caller that later needs the element must call MoveToElement.
      /// </summary>
      protected static String ReadAttribute([NotNull] XmlReader reader, [NotNull] String name) {
         if (reader == null)
            throw new ArgumentNullException("reader");
         if (name == null)
            throw new ArgumentNullException("name");
         if (name == String.Empty)
            throw new ArgumentEmptyException("name");

         if (reader.MoveToAttribute(name) == false)
            throw new InvalidOperationException(String.Format("Attribute '{0}' does not exist", name));

         return reader.Value;
      }

      /// <summary>
      /// An absent attribute returns defaultValue, which may be null. An attribute that is present
      /// but empty returns the empty string, not the default.
      /// </summary>
      protected static String ReadAttribute([NotNull] XmlReader reader, [NotNull] String name, [CanBeNull] String defaultValue) {
         if (reader == null)
            throw new ArgumentNullException("reader");
         if (name == null)
            throw new ArgumentNullException("name");
         if (name == String.Empty)
            throw new ArgumentEmptyException("name");

         return reader.MoveToAttribute(name) ? reader.Value : defaultValue;
      }

      protected static T ReadAttributeAs<T>(XmlReader reader, String name) {
         T value;
         String text = ReadAttribute(reader, name);

         if (Parse.TryParse<T>(text, out value) == false)
            throw new InvalidOperationException(String.Format("Value '{0}' is not assignable to {1}", text, typeof(T).Name));

         return value;
      }

      /// <summary>
      /// An absent attribute yields defaultValue, but present text that does not parse throws
      /// instead of falling back. A null reader or an empty name also yields the default, because
      /// TryReadAttribute returns false for them.
      /// </summary>
      protected static T ReadAttributeAs<T>(XmlReader reader, String name, T defaultValue) {
         T value = defaultValue;
         String text;

         if (TryReadAttribute(reader, name, out text)) {
            if (Parse.TryParse<T>(text, out value) == false)
               throw new InvalidOperationException(String.Format("Value '{0}' is not assignable to {1}", text, typeof(T).Name));
         }

         return value;
      }

      protected static T ReadAttributeAs<T>(XmlReader reader, String name, [NotNull] TypeConverter converter) {
         if (converter == null)
            throw new ArgumentNullException("converter");

         T value = default(T);
         String text = ReadAttribute(reader, name);
         Object result = converter.ConvertFromInvariantString(text);

         // A null conversion result is accepted only when CanBeNull reports true for T, and it
         // then gives default(T). Any other result must pass TryCast to T or the method throws.
         if (result == null && typeof(T).CanBeNull() == false)
            throw new InvalidOperationException(String.Format("Null value is not assignable to {0}", typeof(T).Name));

         if (result != null) {
            if (result.GetType().TryCast<T>(result, ref value) == false)
               throw new InvalidOperationException(String.Format("Value '{0}' is not assignable to {1}", text, typeof(T).Name));
         } else {
            value = default(T);
         }

         return value;
      }

      /// <summary>
      /// Behaves like the required converter overload, except that an absent attribute returns
      /// defaultValue without calling the converter.
      /// </summary>
      protected static T ReadAttributeAs<T>(XmlReader reader, String name, T defaultValue, [NotNull] TypeConverter converter) {
         if (converter == null)
            throw new ArgumentNullException("converter");

         T value = defaultValue;
         String text;

         if (TryReadAttribute(reader, name, out text)) {
            Object result = converter.ConvertFromInvariantString(text);

            if (result == null && typeof(T).CanBeNull() == false)
               throw new InvalidOperationException(String.Format("Null value is not assignable to {0}", typeof(T).Name));

            if (result != null) {
               if (result.GetType().TryCast<T>(result, ref value) == false)
                  throw new InvalidOperationException(String.Format("Value '{0}' is not assignable to {1}", text, typeof(T).Name));
            } else {
               value = default(T);
            }
         }

         return value;
      }

      protected static T ReadAttributeAsEnum<T>(XmlReader reader, String name)
         where T : struct, IConvertible {
         T value;
         String text = ReadAttribute(reader, name);

         if (EnumHelper.TryParse(text, out value) == false)
            throw new InvalidOperationException(String.Format("Enum value '{0}' is not assignable to {1}", text, typeof(T).Name));

         return value;
      }

      /// <summary>
      /// Both coordinates are required, so an element missing x or y fails.
      /// </summary>
      protected static PointF ReadLocation(XmlReader reader) {
         Single x = ReadAttributeAs<float>(reader, X_ELEMENT);
         Single y = ReadAttributeAs<float>(reader, Y_ELEMENT);

         return new PointF(x, y);
      }

      /// <summary>
      /// Width and height default to 0, which matches WriteSize leaving out dimensions that are not
      /// positive.
      /// </summary>
      protected static SizeF ReadSize(XmlReader reader) {
         Single width = ReadAttributeAs<float>(reader, WIDTH, 0);
         Single height = ReadAttributeAs<float>(reader, HEIGHT, 0);

         return new SizeF(width, height);
      }

      /// <summary>
      /// A null reader, a null or empty name, or a missing attribute returns false and sets result
      /// to null.
      /// </summary>
      protected static Boolean TryReadAttribute(XmlReader reader, String name, out String result) {
         bool retVal = (reader == null) == false && String.IsNullOrEmpty(name) == false && reader.MoveToAttribute(name);
         result = retVal ? reader.Value : null;

         return retVal;
      }

      protected static void WriteAttribute(XmlWriter writer, String name, String value) {
         writer.WriteAttributeString(name, value);
      }

      protected static void WriteAttribute(XmlWriter writer, String name, float value) {
         SvgCommandBase.WriteAttribute(writer, name, FLOAT_FORMAT, value);
      }

      protected static void WriteAttribute(XmlWriter writer, String name, int value) {
         SvgCommandBase.WriteAttribute(writer, name, INT_FORMAT, value);
      }

      protected static void WriteAttribute(XmlWriter writer, String name, Boolean value) {
         writer.WriteAttributeString(name, value.ToString().ToLower());
      }

      /// <summary>
      /// Writes the rotation as its underlying integer.
      /// </summary>
      protected static void WriteAttribute(XmlWriter writer, String name, Rotation value) {
         SvgCommandBase.WriteAttribute(writer, name, (int)value);
      }

      protected static void WriteAttribute(XmlWriter writer, String name, [NotNull] TypeConverter converter, Object value) {
         if (converter == null)
            throw new ArgumentNullException("converter");

         String text = converter.ConvertToInvariantString(value);
         SvgCommandBase.WriteAttribute(writer, name, text);
      }

      protected static void WriteAttribute(XmlWriter writer, String name, String format, Object value) {
         // The format is spliced into the composite format and formatted with the invariant culture.
         // For example, 1.5f with "0.##" gives "1.5" regardless of the current culture.
         SvgCommandBase.WriteAttribute(writer, name, String.Format(CultureInfo.InvariantCulture, "{0:" + format + "}", value));
      }

      protected static void WriteLocation(XmlWriter writer, PointF value) {
         SvgCommandBase.WriteAttribute(writer, X_ELEMENT, value.X);
         SvgCommandBase.WriteAttribute(writer, Y_ELEMENT, value.Y);
      }

      /// <summary>
      /// Dimensions of zero or less are left out; ReadSize reads them back as 0.
      /// </summary>
      protected static void WriteSize(XmlWriter writer, SizeF value) {
         if (value.Width > 0.0f)
            SvgCommandBase.WriteAttribute(writer, WIDTH, value.Width);
         if (value.Height > 0.0f)
            SvgCommandBase.WriteAttribute(writer, HEIGHT, value.Height);
      }

      #endregion Methods

   }
}
