/*
 * Exposes a component object together with System.ServiceModel extensions and a
 * SynchronizationContext.
 */
using Vellalor.Activity.digiTICKET.Utilities.Synchronization;
using System.ServiceModel;

namespace Vellalor.Activity.digiTICKET.Utilities.Extensibility.Proxy
{
    public interface IExtensibleProxy : IExtensibleObject<IExtensibleProxy>, ISynchronizable
    {
        object Component { get; }
    }
}
