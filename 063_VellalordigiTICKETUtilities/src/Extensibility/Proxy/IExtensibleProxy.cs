/*
 * Exposes a Component object, WCF IExtensibleObject extensions and, through ISynchronizable, a
 * SynchronizationContext.
 */
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Utilities.Extensibility.Proxy
{
  public interface IExtensibleProxy : IExtensibleObject<IExtensibleProxy>, ISynchronizable
  {
    object Component { get; }
  }
}
