#if netMobile
using Vellalor.digiTICKET.Utilities.Barcodeable;
#endif

namespace Vellalor.digiTICKET.Decoding.Vin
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
