/*
 * A section is a print object owned by a section collection that carries its own layout settings:
 * border color and thickness, margin, alignment on both axes, length, rotation and scale mode. Its
 * CreateSvg returns a single SVG page for a data-object stream and bounds, whereas collections
 * yield a sequence.
 */
using System.Drawing;
using Vellalor.digiTICKET.Printing.SvgCommands;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Drawing;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Printing.PrintJobs
{
	#region using

	using System.IO;

	#endregion

	#region Class : ISection

	public interface ISection : IPrintObject, IChildOf<ISectionCollection>
	{
		Color BorderColor { get; set; }

		PaddingF BorderThickness { get; set; }

		StringAlignment HorizontalAlignment { get; set; }

		VariableLength Length { get; set; }

		PaddingF Margin { get; set; }

		Rotation Rotation { get; set; }

		ScaleMode ScaleMode { get; set; }

		StringAlignment VerticalAlignment { get; set; }

		ISvgPage CreateSvg( Stream dataObjectStream, RectangleF bounds );
	}

	#endregion
}
