namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Not flags; exactly one platform applies.
	/// </summary>
	public enum Platform
	{
		Laptop = 0,
		Silverlight = 1,
		Server = 2,
	}
}
