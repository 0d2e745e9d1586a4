/*
 * Declares void Invoke overloads taking an action, optionally one argument, and optionally wait
 * and timeout spans. No result comes back to the caller.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Threading.Dispatchers
{
  interface IAsynchronousInvoke
  {
    void Invoke([NotNull] Action action);
    void Invoke([NotNull] Action action, TimeSpan wait, TimeSpan timeout);
    void Invoke<T>([NotNull] Action<T> action, [CanBeNull] T value);
    void Invoke<T>([NotNull] Action<T> action, [CanBeNull] T value, TimeSpan wait, TimeSpan timeout);
  }
}
