namespace Vellalor.digiTICKET.Utilities
{
	/// <summary>
	/// Exposes a read-only name.
	/// </summary>
	public interface INamed
	{
		string Name { get; }
	}
}
