/*
 * Groups five text style sets, ordered by size from Small to ExtraLarge.
 */
namespace Vellalor.digiTICKET.Utilities.Drawing
{
	public interface IFontGroup
	{
		ITextStyles Small { get; }
		ITextStyles Normal { get; }
		ITextStyles Large { get; }
		ITextStyles Larger { get; }
		ITextStyles ExtraLarge { get; }
	}
}
