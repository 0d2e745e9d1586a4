/*
 * Chooses whether a section collection arranges its child sections horizontally or vertically.
 */
namespace Vellalor.digiTICKET.Printing
{
	public enum LayoutType
	{
		Horizontal, Vertical
	}
}
