using System;

namespace Vellalor.digiTICKET.Utilities.Threading
{
    /// <summary>
    /// Represents a managed resource (IDisposable) that is shared across several concerns/threads.  
    /// This interface allows the resource to be shared in a safe and predictable manner.  
    /// A temporal coupling issue is mitigated by using this dispoable pattern to ensure that if one concern/thread disposes 
    /// the resource all other unresolved concerns/threads will recieve a <typeparamref name="T"/> with <see cref="IDisposable.Dispose"/> that returns null.
    /// </summary>
    public interface ISharedResource<out T> : IDisposable
    {
        /// <summary>
        /// Per the type summary, consumers should expect this to become unavailable once any holder
        /// disposes the shared resource.
        /// </summary>
        T Value { get; }

        /// <summary>
        /// Identifies the shared resource instance, so holders can tell whether they share the same
        /// one.
        /// </summary>
        Guid Id { get; }
    }
}
