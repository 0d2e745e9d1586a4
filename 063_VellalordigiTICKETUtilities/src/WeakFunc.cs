using System;

namespace Vellalor.digiTICKET.Utilities
{
    /// <summary>
    /// A function held like WeakAction: once its target is collected, Invoke returns the default value.
    /// </summary>
    public class WeakFunc<TResult> : WeakDelegate
    {
        public WeakFunc(Func<TResult> method)
            : base(method)
        {
        }

        public TResult Invoke()
        {
            var result = base.Invoke();
            return result == null ? default(TResult) : (TResult)result;
        }
    }
}
