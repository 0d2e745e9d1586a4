/*
 * Holds a settable Value and is IDisposable, so dispose it when done.
 */
using System;

namespace Vellalor.digiTICKET.Utilities.Synchronization
{
  public interface ISynchronizedContext<T> : IDisposable
  {
    T Value { get; set; }
  }
}
