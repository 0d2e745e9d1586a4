namespace Vellalor.digiTICKET.Utilities.Binding
{
	/// <summary>
	/// Reports through one read-only flag whether the object is currently busy.
	/// </summary>
	public interface IBusy
	{
		bool IsBusy { get; }
	}
}
