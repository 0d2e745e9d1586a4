/*
 * Always fails: any code yields a null result and false.
 */
namespace Vellalor.Activity.belsaTro.Decoding.Vin
{
	internal static class VinPortraitLookup
	{
		internal static bool TryGetValue(string portraitCode, out string result)
		{
			result = null;
			return false;
		}
	}
}
