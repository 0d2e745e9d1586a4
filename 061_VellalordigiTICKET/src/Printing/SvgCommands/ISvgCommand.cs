/*
 * Contracts for SVG drawing commands. Each command has bounds, a location and a size, can be
 * cloned, compared, and read from or written to XML, and is a child of an ISvgCommandCollection.
 * ISvgRotationCommand adds a rotation.
 */
using Vellalor.digiTICKET.Utilities;
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
    public interface ISvgCommand : IComparable<ISvgCommand>, IChildOf<ISvgCommandCollection>
    {
        RectangleF Bounds { get; set; }

        PointF Location { get; set; }

        SizeF Size { get; set; }

        ISvgCommand Clone();

        void Read(XmlReader reader);

        void Write(XmlWriter writer);
    }

    internal interface ISvgRotationCommand : ISvgCommand
    {
        Rotation Rotate { get; set; }
    }
}
