/*
 * Defines a text command, a group of commands that is itself a command, and a page that serialises
 * as an svg element. A group keeps its children in a ChildCollection created with the group as
 * owner. A child with a parent takes its scale from Parent.Scale, and a nested group forwards its
 * Scale to its own parent, so the value set on the root group applies throughout. Reading walks
 * the XML element by element: it creates a command for each element name and lets that command
 * read its own attributes and content. Writing emits the children in order, and the page wraps
 * them in an svg element with its size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Xml;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Printing.SvgCommands {
   /// <summary>
   /// The size of a text command comes from measuring Value in its font. The font size is stored
   /// unscaled and scaled by the vertical scale only.
   /// </summary>
   public class SvgText : SvgCommandBase, ISvgRotationCommand {

      #region Fields (8)

      private const String FONT_FAMILY = "font-family";
      private const String FONT_OBLIQUE = "font-oblique";
      private const String FONT_SIZE = "font-size";
      private const String FONT_WEIGHT = "font-weight";
      private const String ROTATE = "rotate";
      private const String TEXT = "text";
      private String _FontFamily;
      private Boolean _FontOblique;
      private String _FontWeight;
      private Color _Stroke;
      private float _UnscaledFontSize;
      private String _Value;
      private Rotation _Rotate;

      #endregion Fields
      #region Properties (8)

      public String FontFamily {
         get { return this._FontFamily; }
         set { this._FontFamily = value; }
      }

      public Boolean FontOblique {
         get { return this._FontOblique; }
         set { this._FontOblique = value; }
      }

      /// <summary>
      /// Only Scale.Height is applied, so with a scale of (2, 3) an unscaled size of 10 reads as
      /// 30. A zero height scale makes the setter store infinity.
      /// </summary>
      public float FontSize {
         get {
            return this.UnscaledFontSize * this.Scale.Height;
         }
         set {
            this.UnscaledFontSize = value / this.Scale.Height;
         }
      }

      public String FontWeight {
         get { return this._FontWeight; }
         set { this._FontWeight = value; }
      }

      /// <summary>
      /// True only when FontWeight equals "Bold" ignoring case; any other weight text, such as
      /// "700", counts as regular.
      /// </summary>
      public Boolean IsBold {
         get {
            return String.Equals("Bold", this.FontWeight, StringComparison.OrdinalIgnoreCase);
         }
      }

      public Color Stroke {
         get { return this._Stroke; }
         set { this._Stroke = value; }
      }

      private float UnscaledFontSize {
         [DebuggerStepThrough]
         get { return this._UnscaledFontSize; }
         [DebuggerStepThrough]
         set { this._UnscaledFontSize = value; }
      }

      /// <summary>
      /// Text has no stored size, so both accessors throw. Base members that read UnscaledSize,
      /// such as CopyToClone, cannot be used for text.
      /// </summary>
      protected override SizeF UnscaledSize {
         get {
            throw new NotSupportedException();
         }
         set {
            throw new NotSupportedException();
         }
      }

      public String Value {
         get { return this._Value; }
         set { this._Value = value; }
      }

      #endregion Properties

      public SvgText() {
         this.Value = String.Empty;
      }

      /// <summary>
      /// The font size is taken as unscaled. The base constructor writes the size field directly,
      /// so passing a size does not reach the throwing override.
      /// </summary>
      internal SvgText(PointF location, SizeF size, String fontFamily, String fontWeight, float fontSize, Rotation rotate, String value)
         : base(location, size) {
         this.FontFamily = fontFamily;
         this.FontWeight = fontWeight;
         this.Rotate = rotate;
         this.UnscaledFontSize = fontSize;
         this.Value = value;
      }

      #region Properties (1)

      /// <summary>
      /// Recomputed on every read. A font is obtained for the family, the scaled FontSize and the
      /// style in pixel units, Value is measured with it, and the font is disposed. Scale therefore
      /// reaches the size only through FontSize.
      /// </summary>
      public override SizeF Size {
         get {
            using (Font font = new SvgTextFontProvider().GetItem(this.FontFamily, this.FontSize, this.GetFontStyle(), GraphicsUnit.Pixel)) {
               return font.GetTextSize(this.Value).ToSizeF();
            }
         }
         set {
            throw new NotSupportedException();
         }
      }

      #endregion Properties

      #region Methods (3)

      // Public Methods (3) 

      public override ISvgCommand Clone() {
         // The clone takes the current scaled font size and scaled relative location as its
         // unscaled values, so without a parent it renders at the same size. Geometry is copied
         // here because CopyToClone would read UnscaledSize.
         var retVal = new SvgText {
            Rotate = this.Rotate,
            UnscaledFontSize = this.FontSize,
            FontWeight = this.FontWeight,
            FontFamily = this.FontFamily,
            FontOblique = this.FontOblique,
            Value = this.Value
         };
         retVal.UnscaledRelativeLocation = this.UnscaledRelativeLocation.Multiply(this.Scale);

         return retVal;
      }

      public override void Read(XmlReader reader) {
         // Captured before any attribute is read, because reading attributes moves the reader onto
         // an attribute node, where IsEmptyElement no longer describes the element.
         Boolean isEmptyElement = reader.IsEmptyElement;

         // Load the properties.
         this.UnscaledRelativeLocation = ReadLocation(reader);
         this.FontFamily = ReadAttribute(reader, FONT_FAMILY, null);
         this.FontWeight = ReadAttribute(reader, FONT_WEIGHT, null);
         // Values are stored as read into the unscaled fields. A missing font-size gives 0, and a
         // missing rotate gives the Rotation value for 0.
         this.UnscaledFontSize = ReadAttributeAs<float>(reader, FONT_SIZE, 0);
         this.FontOblique = ReadAttributeAs<Boolean>(reader, FONT_OBLIQUE, false);
         this.Rotate = (Rotation)ReadAttributeAs<int>(reader, ROTATE, 0);

         // The next node becomes the text only when it is a Text node, so whitespace or CDATA
         // nodes leave Value unchanged. The enclosing collection's loop later skips this element's
         // end tag because it is deeper than the collection's own.
         if (isEmptyElement == false) {
            // Load the text.
            if (reader.Read() && reader.NodeType == XmlNodeType.Text)
               this.Value = reader.Value;
         }
      }

      /// <summary>
      /// Writes the absolute scaled Location and the scaled FontSize, while Read stores the values
      /// it reads as unscaled and relative. Empty or default values are left out.
      /// </summary>
      public override void Write(XmlWriter writer) {
         writer.WriteStartElement(TEXT);

         // We do not store this size since it is determined by the FontSize and Value.

         SvgText.WriteLocation(writer, this.Location);
         if (String.IsNullOrEmpty(this.FontFamily) == false)
            SvgText.WriteAttribute(writer, FONT_FAMILY, this.FontFamily);
         if (String.IsNullOrEmpty(this.FontWeight) == false)
            SvgText.WriteAttribute(writer, FONT_WEIGHT, this.FontWeight);
         if (this.FontSize > 0)
            SvgText.WriteAttribute(writer, FONT_SIZE, this.FontSize);
         if (this.FontOblique)
            SvgText.WriteAttribute(writer, FONT_OBLIQUE, this.FontOblique);
         // Only rotations that compare greater than Rotation.None are written; Read supplies 0
         // when the attribute is absent.
         if (this.Rotate > Rotation.None)
            SvgText.WriteAttribute(writer, ROTATE, this.Rotate);
         if (String.IsNullOrEmpty(this.Value) == false)
            writer.WriteString(this.Value);

         writer.WriteEndElement();
      }

      #endregion Methods

      #region Properties (1)

      public Rotation Rotate {
         get { return this._Rotate; }
         set { this._Rotate = value; }
      }

      #endregion Properties

      #region Methods (1)

      // Internal Methods (1) 

      internal FontStyle GetFontStyle() {
         // FontStyle.Regular is zero, so the OR keeps only the flags that apply; bold oblique text
         // gives Bold | Italic.
         return (this.IsBold ? FontStyle.Bold : FontStyle.Regular)
              | (this.FontOblique ? FontStyle.Italic : FontStyle.Regular);
      }

      #endregion Methods
   }

   /// <summary>
   /// A group that is itself a command: it has its own location and size, it holds child commands,
   /// and when it is the root it holds the scale that its descendants use.
   /// </summary>
   public class SvgCommandCollection : SvgCommandBase, ISvgCommandCollection {

      #region Fields (8)

      private const String IMAGE = "image";
      private const String LINE = "line";
      private const String RECT = "rect";
      private const String SVG = "svg";
      private const String SYMBOL = "symbol";
      private const String TEXT = "text";
      private readonly IList<ISvgCommand> _InternalCollection;
      /// <summary>
      /// Used only while the group has no parent.
      /// </summary>
      private SizeF _Scale = new SizeF(1.0f, 1.0f);

      #endregion Fields
      #region Properties (6)

      public Int32 Count {
         get {
            return this._InternalCollection.Count;
         }
      }

      public Boolean IsReadOnly {
         get {
            return this._InternalCollection.IsReadOnly;
         }
      }

      /// <summary>
      /// Setting Scale on a nested group walks up to the root and stores the value there. The root
      /// rejects (0, 0) and any negative component but accepts a single zero such as (0, 1).
      /// Assigning the current value returns before validation.
      /// </summary>
      public new SizeF Scale {
         get {
            return this.Parent != null ? this.Parent.Scale : this._Scale;
         }
         set {
            if (this.Parent != null) {
               this.Parent.Scale = value;
            } else {
               if (this._Scale != value) {
                  if (value == SizeF.Empty || value.Width < 0 || value.Height < 0)
                     throw new ArgumentOutOfRangeException("value", "Invalid scale");

                  this._Scale = value;
               }
            }
         }
      }

      #endregion Properties

      #region Constructor (6)

      /// <summary>
      /// Every other constructor chains to this one or to the located one, so the child list exists
      /// before AddRange runs.
      /// </summary>
      public SvgCommandCollection() {
         this._InternalCollection = new ChildCollection<ISvgCommandCollection, ISvgCommand>(this);
      }

      public SvgCommandCollection(PointF location, SizeF size)
         : base(location, size) {
         this._InternalCollection = new ChildCollection<ISvgCommandCollection, ISvgCommand>(this);
      }

      public SvgCommandCollection(IEnumerable<ISvgCommand> commands)
         : this() {
         this.AddRange(commands);
      }

      public SvgCommandCollection(PointF location, SizeF size, IEnumerable<ISvgCommand> commands)
         : this(location, size) {
         this.AddRange(commands);
      }

      /// <summary>
      /// Flattens the given groups: their children are added directly to this group, and the groups
      /// themselves are not added.
      /// </summary>
      public SvgCommandCollection(IEnumerable<ISvgCommandCollection> commandCollections)
         : this() {
         foreach (var commandCollection in commandCollections)
            this.AddRange(commandCollection);
      }

      public SvgCommandCollection(PointF location, SizeF size, IEnumerable<ISvgCommandCollection> commandCollections)
         : this(location, size) {
         foreach (var commandCollection in commandCollections)
            this.AddRange(commandCollection);
      }
      #endregion Constructor

      #region Methods (16)

      // Public Methods (7) 

      public void Add(ISvgCommand item) {
         this._InternalCollection.Add(item);
      }

      public void Clear() {
         this._InternalCollection.Clear();
      }

      public Boolean Contains(ISvgCommand item) {
         return this._InternalCollection.Contains(item);
      }

      public void CopyTo(ISvgCommand[] array, Int32 arrayIndex) {
         this._InternalCollection.CopyTo(array, arrayIndex);
      }

      IEnumerator IEnumerable.GetEnumerator() {
         return this.GetEnumerator();
      }

      public IEnumerator<ISvgCommand> GetEnumerator() {
         return this._InternalCollection.GetEnumerator();
      }

      public Boolean Remove(ISvgCommand item) {
         return this._InternalCollection.Remove(item);
      }

      // Public Methods (8) 

      public override ISvgCommand Clone() {
         // Overload resolution picks the SvgCommandCollection overload of CopyToClone, so the
         // children are copied as well as the geometry.
         var retVal = new SvgCommandCollection();
         this.CopyToClone(retVal);

         return retVal;
      }

      /// <summary>
      /// Each command goes through Add. A null sequence throws from the foreach.
      /// </summary>
      public void AddRange(IEnumerable<ISvgCommand> commands) {
         foreach (var command in commands)
            this.Add(command);
      }

      /// <summary>
      /// Makes a deep copy. Each child's clone already carries this group's scale, so the new
      /// group's scale is reset to 1 to avoid applying it twice. The base call then bakes the same
      /// scale into the group's location and size.
      /// </summary>
      protected void CopyToClone(SvgCommandCollection commands) {
         commands._Scale = new SizeF(1.0f, 1.0f);
         foreach (var command in this)
            commands.Add(command.Clone());

         base.CopyToClone(commands);
      }

      public override void Read(XmlReader reader) {
         // Every Element node below the current position is read as a child. When positioned on an
         // element, reading stops at that element's closing tag; otherwise it runs until the reader
         // is exhausted.
         reader.MoveToElement();
         // The preceding MoveToElement takes the reader off any attribute a subclass has just
         // read, such as SvgPage reading its size, so NodeType and Depth describe the element
         // itself.
         Boolean isElement = reader.NodeType == XmlNodeType.Element;
         if (isElement && reader.IsEmptyElement)
            return;
         // The group's matching end tag has this depth, while the end tags of its children are
         // deeper, so only the group's own closing tag stops the loop. A nested page stops on its
         // own end tag, and the next Read here moves past that tag.
         Int32 depth = reader.Depth;
         while (reader.Read()) {
            if (isElement && reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
               break;
            // Each child element is read by its own command, which may move the reader inside that
            // element. An unsupported element name throws and ends the whole read.
            if (reader.NodeType == XmlNodeType.Element)
               this.Add(ReadCommand(reader));
         }
      }

      /// <summary>
      /// Emits only the children, with no wrapping element.
      /// </summary>
      public override void Write(XmlWriter writer) {
         foreach (var command in this)
            command.Write(writer);
      }

      #endregion Methods

      #region Methods (2)

      // Public Methods (2) 

      public ISvgCommand this[Int32 index] {
         get {
            return this._InternalCollection[index];
         }
         set {
            this._InternalCollection[index] = value;
         }
      }

      public Int32 IndexOf(ISvgCommand item) {
         return this._InternalCollection.IndexOf(item);
      }

      public void Insert(Int32 index, ISvgCommand item) {
         this._InternalCollection.Insert(index, item);
      }

      public void RemoveAt(Int32 index) {
         this._InternalCollection.RemoveAt(index);
      }

      #endregion Methods

      #region Methods (3)

      // Private Methods (3) 

      private static ISvgCommand ReadCommand(XmlReader reader) {
         ISvgCommand command;

         // Maps each element name to a command type: "symbol" gives a barcode and "svg" a nested
         // page. The new command reads while the reader is on its start element.
         switch (reader.Name) {
            case IMAGE:
               command = new SvgImage();
               break;
            case LINE:
               command = new SvgLine();
               break;
            case RECT:
               command = new SvgRectangle();
               break;
            case SVG:
               command = new SvgPage();
               break;
            case SYMBOL:
               command = new SvgBarcode();
               break;
            case TEXT:
               command = new SvgText();
               break;
            default:
               throw new NotSupportedException();
         }

         command.Read(reader);

         return command;
      }

      #endregion Methods

   }

   /// <summary>
   /// A group that serialises as an svg element and records its size as width and height
   /// attributes.
   /// </summary>
   public class SvgPage : SvgCommandCollection, ISvgPage {

      #region Fields (2)

      internal const String ELEMENT_NAME = "svg";
      private const String SVG = "svg";

      #endregion Fields

      #region Constructor (6)

      public SvgPage() { }

      public SvgPage(PointF location, SizeF size)
         : base(location, size) { }

      public SvgPage(IEnumerable<ISvgCommand> commands)
         : base(commands) { }

      public SvgPage(PointF location, SizeF size, IEnumerable<ISvgCommand> commands)
         : base(location, size, commands) { }

      public SvgPage(IEnumerable<ISvgCommandCollection> commandCollections)
         : base(commandCollections) { }

      public SvgPage(PointF location, SizeF size, IEnumerable<ISvgCommandCollection> commandCollections)
         : base(location, size, commandCollections) { }
      #endregion Constructor

      #region Methods (3)

      // Public Methods (3) 

      public override ISvgCommand Clone() {
         var retVal = new SvgPage();
         this.CopyToClone(retVal);

         return retVal;
      }

      public override void Read(XmlReader reader) {
         // The size is read while the reader is still on the element, before base.Read moves
         // through the content, and it is stored unscaled.
         this.UnscaledSize = ReadSize(reader);
         base.Read(reader);
      }

      public override void Write(XmlWriter writer) {
         writer.WriteStartElement(SVG);
         // We do not store this size since we want this to be variable.
         SvgPage.WriteSize(writer, this.Size);

         // The children are written inside the svg element before it is closed; no location is
         // written for the page itself.
         base.Write(writer);
         writer.WriteEndElement();
      }

      #endregion Methods
   }
}
