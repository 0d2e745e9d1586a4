/*
 * Typed conditional extension whose validity check takes the host as its own type T.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts;
namespace Vellalor.digiTICKET.Utilities.Extensibility.Extensions
{
	public interface IConditionalExtension<T> : IConditionalExtension, IExtension<T>, IExtension where T : IExtensibleHost<T>
	{
		bool IsValidFor(T host);
	}
}
