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
		// Used by the data layer (048): the store's table platforms and the handheld device model.
		Unknown,
		Client,
		Parent,
		Sql,
		_990,
		All,
		Launcher,
	}
}
