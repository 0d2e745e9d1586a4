/*
 * Host contract that exposes the untyped extensions attached to it.
 */
using System.Collections.Generic;
using Vellalor.digiTICKET.Utilities.Extensibility.Extensions;
namespace Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts
{
	public interface IExtensibleHost
	{
		IEnumerable<IExtension> Extensions { get; }
	}
}
