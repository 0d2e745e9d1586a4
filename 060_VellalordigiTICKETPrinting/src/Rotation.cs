/*
 * Quarter-turn rotations, each valued at its angle in degrees.
 */
namespace Vellalor.digiTICKET.Printing
{
	public enum Rotation
	{
		None = 0, Right = 90, Inverted = 180, Left = 270
	}
}
