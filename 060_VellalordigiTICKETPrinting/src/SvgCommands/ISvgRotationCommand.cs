/*
 * An internal SVG command that also carries a Rotation, one of four quarter turns, through Rotate.
 */
namespace Vellalor.digiTICKET.Printing.SvgCommands
{
	#region using

	using Vellalor.digiTICKET.Printing;
	using Vellalor.digiTICKET.Printing.SvgCommands;
	using Vellalor.digiTICKET.Data;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Xml;

	#endregion

	#region Class : ISvgRotationCommand

	internal interface ISvgRotationCommand : ISvgCommand, IChildOf<ISvgCommandCollection>
	{
		Rotation Rotate { get; set; }
	}

	#endregion
}
