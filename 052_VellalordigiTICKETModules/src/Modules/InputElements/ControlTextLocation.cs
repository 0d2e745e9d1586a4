namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	/// <summary>
	/// Indicates a direction from a control where its text can be placed.
	/// </summary>
	public enum ControlTextLocation
	{
		/// <summary>
		/// Indicates that the text should be placed above a control.
		/// </summary>
		Above,
		/// <summary>
		/// Indicates that the text should be placed to the left of a control.
		/// </summary>
		Left
	}
}
