/*
 * Fixed set of customer time zones, listed from Hawaii eastward to GMT.
 */
namespace Vellalor.digiTICKET.Utilities
{
	internal enum CustomerTimeZone
	{
		Hawaii,
		Pacific,
		Mountain,
		Arizona,
		Central,
		Eastern,
		GMT
	}
}
