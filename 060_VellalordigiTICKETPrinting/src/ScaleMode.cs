/*
 * Scaling choices for a section's content: UniformFill, Fill or None.
 */
namespace Vellalor.digiTICKET.Printing
{
	public enum ScaleMode
	{
		UniformFill, Fill, None
	}
}
