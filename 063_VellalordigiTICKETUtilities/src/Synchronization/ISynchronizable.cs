/*
 * Exposes a SynchronizationContext tied to the implementing object.
 */
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
  public interface ISynchronizable
  {
    SynchronizationContext Context { get; }
  }
}
