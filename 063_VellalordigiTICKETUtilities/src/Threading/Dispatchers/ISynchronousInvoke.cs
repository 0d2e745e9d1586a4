/*
 * Invokes a delegate and returns its result: untyped with params arguments, or typed for a Func
 * with zero or one input.
 */
using System;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Utilities.Threading.Dispatchers
{
  interface ISynchronousInvoke
  {
    Object Invoke([NotNull] Delegate method, [CanBeNull] params object[] args);
    TOut Invoke<TOut>([NotNull] Func<TOut> function);
    TOut Invoke<TIn, TOut>([NotNull] Func<TIn, TOut> function, [CanBeNull] TIn value);
  }
}
