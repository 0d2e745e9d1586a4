/*
 * Looks up a replacement for a named value, returning whether one was found.
 */
namespace Vellalor.digiTICKET.Modules.Modules.InputInfos
{
	public interface IReplaceableValueContext<T>
	{
		bool TryGetReplacementValue(string name, T value, out T result);
	}
}
