/*
 * Typed host contract whose self-referencing THost constraint types its Extensions to the host's
 * own type.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
namespace Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts
{
	public interface IExtensibleHost<THost> : IExtensibleHost where THost : IExtensibleHost<THost>
	{
		new IEnumerable<IExtension<THost>> Extensions { get; }
	}
}
