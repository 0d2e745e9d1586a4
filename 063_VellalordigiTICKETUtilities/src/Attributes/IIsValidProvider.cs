namespace Vellalor.digiTICKET.Utilities.Attributes
{
	/// <summary>
	/// Reports through one read-only flag whether the implementing object is valid.
	/// </summary>
	public interface IIsValidProvider
	{
		bool IsValid { get; }
	}
}
