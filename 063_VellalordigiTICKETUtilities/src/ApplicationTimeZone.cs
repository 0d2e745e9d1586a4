namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Names the time zones the application supports, numbered 0 for Hawaii through 6 for GMT.
	/// </summary>
	public enum ApplicationTimeZone
	{
		Hawaii = 0,
		Pacific = 1,
		Mountain = 2,
		Arizona = 3,
		Central = 4,
		Eastern = 5,
		GMT = 6,
	}
}
