namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Ordered from least to most severe.
	/// </summary>
	public enum LogMessageType
	{
		Debug = 0,
		Normal = 1,
		Error = 2,
	}
}
