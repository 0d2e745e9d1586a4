/*
 * Positions for a table cell's header: none, left, top, right or bottom.
 */
namespace Vellalor.digiTICKET.UserInterface.Layouts.ViewModels.Table
{
	public enum TableLayoutCellHeaderPosition
	{
		None,
		Left,
		Top,
		Right,
		Bottom,
	}
}
