/*
 * Extension contract: a name, validity and reuse flags, and a settable host reference.
 */
using Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts;
namespace Vellalor.digiTICKET.Utilities.Extensibility.Extensions
{
	public interface IExtension
	{
		string Name { get; }
		bool IsValid { get; }
		bool IsReusable { get; }
		IExtensibleHost Host { get; set; }
	}
}
