/*
 * One element of an SVG page, with bounds, location and size. It can be compared with other
 * commands, cloned, and read from or written to XML, and it belongs to a command collection.
 */
using System;

namespace Vellalor.digiTICKET.Printing.SvgCommands
{
	#region using

	using System.Drawing;
	using System.Xml;
	using Vellalor.digiTICKET.Utilities;

	#endregion

	#region Class : ISvgCommand

	public interface ISvgCommand : IComparable<ISvgCommand>, IChildOf<ISvgCommandCollection>
	{
		RectangleF Bounds { get; set; }

		PointF Location { get; set; }

		SizeF Size { get; set; }

		ISvgCommand Clone();

		void Read( XmlReader reader );

		void Write( XmlWriter writer );
	}

	#endregion
}
