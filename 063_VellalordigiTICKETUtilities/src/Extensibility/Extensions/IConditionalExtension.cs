/*
 * Extension that can decide whether it applies to a given host.
 */
namespace Vellalor.digiTICKET.Utilities.Extensibility.Extensions
{
	public interface IConditionalExtension : IExtension
	{
		bool IsValidFor(object host);
	}
}
