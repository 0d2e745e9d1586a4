/*
 * Declares an empty internal interface with no members of its own.
 */
namespace Vellalor.digiTICKET.Printing.SvgRendering
{
	internal interface IDrawingPen
	{
	}
}
