namespace Vellalor.digiTICKET.Utilities.Binding
{
	/// <summary>
	/// Selects between two binding modes, Normal (0) and Safe (1).
	/// </summary>
	public enum DataBindingType
	{
		Normal = 0,
		Safe = 1,
	}
}
