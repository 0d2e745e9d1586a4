/*
 * Exposes a SynchronizationContext through its Context property.
 */
using System.Threading;

namespace Vellalor.Activity.digiTICKET.Utilities.Synchronization
{
    public interface ISynchronizable
    {
        SynchronizationContext Context { get; }
    }
}
