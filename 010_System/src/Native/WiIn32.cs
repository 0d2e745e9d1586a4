/*
 * Declares an empty internal class that has no members.
 */
namespace System.Native
{
	internal class WiIn32
	{
	}
}
