namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	/// <summary>
	/// Complex controls encapsulate many controls in an organized interface.
	/// </summary>
	public interface IComplexControl
	{
		/// <summary>
		/// Controls whether the user can edit the encapsulated controls.
		/// </summary>
		bool IsEditable { get; set; }
	}
}
