/*
 * Ties an extension to a host type that is itself an extensible host of that same type.
 */
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Extensibility.ExtensibleHosts;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Extensions
{
    public interface IExtension<THost> : IExtension
        where THost : IExtensibleHost<THost>
    {
        /// <summary>
        /// The setter lets the host be assigned after the extension is created.
        /// </summary>
        THost Host { get; set;}
    }
}
