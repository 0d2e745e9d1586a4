/*
 * A drawing command for a barcode, stored in XML as a "symbol" element. Its attributes carry
 * location, size, symbology ("id") and an optional rotation, and its text content is the encoded
 * value. Read and Write are the two directions of that mapping. Clone copies the three barcode
 * fields before applying the base state.
 */
using System;
using System.Drawing;
using System.Xml;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public class SvgBarcode : SvgCommandBase, ISvgRotationCommand
    {
        #region Constants
        private const string ID = "id";
        private const string ROTATE = "rotate";
        private const string SYMBOL = "symbol";
        #endregion Constants

        public string Value { get; set; }

        public BarcodeSymbology Symbology { get; set; }

        #region Construction
        public SvgBarcode() { }

        internal SvgBarcode(PointF location, SizeF size, BarcodeSymbology symbology,
            Rotation rotate, string value)
            : base(location, size)
        {
            Symbology = symbology;
            this.Rotate = rotate;
            Value = value;
        }
        #endregion Construction

        #region IPrintCommand
        public override ISvgCommand Clone()
        {
            SvgBarcode clone = new SvgBarcode()
            {
                Symbology = this.Symbology,
                Rotate = this.Rotate,
                Value = this.Value
            };

            CopyToClone(clone);

            return clone;
        }
        #endregion IPrintCommand

        #region IXmlConvertible Members
        public override void Read(XmlReader reader)
        {
            // The id attribute is required, and without it the read stops before any property
            // changes.
            if (!reader.MoveToAttribute(ID))
            { throw new InvalidOperationException("Symbology not set"); }

            UnscaledRelativeLocation = ReadLocation(reader);

            UnscaledSize = ReadSize(reader);

            Symbology = ReadAttributeAsEnum<BarcodeSymbology>(reader, ID);

            string rotate;
            // A missing, empty or unparsable rotate attribute leaves Rotate unchanged.
            // Enum.TryParse here is case-sensitive and also accepts numeric strings.
            if (TryReadAttribute(reader, ROTATE, out rotate))
            {
                if (!string.IsNullOrEmpty(rotate))
                {
                    Rotation rotation;
                    if (Enum.TryParse(rotate, out rotation))
                    {
                        Rotate = rotation;
                    }
                }
            }

            // Moves back from the attributes to the element so IsEmptyElement can be tested. Only
            // a text node directly inside the element becomes Value.
            reader.MoveToElement();
            if (!reader.IsEmptyElement)
            {
                const XmlNodeType TEXT_TYPE = XmlNodeType.Text;

                //Make sure the next element is text
                if (reader.Read() && reader.NodeType == TEXT_TYPE)
                {
                    Value = reader.Value;
                }
            }
        }

        public override void Write(XmlWriter writer)
        {
            writer.WriteStartElement(SYMBOL);

            WriteLocation(writer, Location);
            WriteSize(writer, Size);
            WriteAttribute(writer, ID, Symbology.ToString());
            // The rotate attribute is written only for values ordered above None, and text only
            // for a non-empty value. A barcode without a value therefore writes an empty element,
            // and Read then leaves Value unchanged.
            if (Rotate > Rotation.None)
            { WriteAttribute(writer, ROTATE, Rotate.ToString()); }

            if (!string.IsNullOrEmpty(Value))
            { writer.WriteString(Value); }

            writer.WriteEndElement();
        }
        #endregion IXmlConvertible Members

        public Rotation Rotate { get; set; }
    }
}
