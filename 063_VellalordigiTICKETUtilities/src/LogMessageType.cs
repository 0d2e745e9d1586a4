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
		Fatal = 3,
		// The names below are the ones the modules log with; they rank beside Normal (Warning between Normal and Error).
		Information = 4,
		Info = 5,
		Message = 6,
		Warning = 7,
	}
}
