#region Namespaces

// Other namespaces
using System;

#endregion

namespace Vellalor.digiTICKET.Utilities
{
    #region public class WeakAction

    /// <summary>
    /// Allows for creation of WeakActions
    /// </summary>
    public class WeakAction : WeakDelegate
    {
        /// <summary>Gets a delegate for this WeakAction.</summary>
        public Action Value => this.Invoke;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public WeakAction(Action method)
            : base(method)
        {
        }

        /// <summary>Invokes this WeakAction.</summary>
        public void Invoke()
        {
            // Forwards to the WeakDelegate base with no arguments, so whatever the base does when
            // the wrapped target is no longer alive also applies here.
            base.Invoke();
        }
    }

    /// <summary>
    /// Allows for creation of WeakActions
    /// </summary>
    public class WeakAction<T> : WeakDelegate
    {
        /// <summary>Gets a delegate for this WeakAction.</summary>
        public Action<T> Value => this.Invoke;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction{T}" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public WeakAction(Action<T> method)
            : base(method)
        {
        }

        /// <summary>Invokes this WeakAction.</summary>
        /// <param name="value">The value.</param>
        public void Invoke(T value)
        {
            // The value goes to the base call as a single argument. Nothing here checks it against
            // T, so any type checking is left to the base.
            base.Invoke(value);
        }
    }

    /// <summary>
    /// Allows for creation of WeakActions
    /// </summary>
    public class WeakAction<TIn1, TIn2> : WeakDelegate
    {
        /// <summary>Gets a delegate for this WeakAction.</summary>
        public Action<TIn1, TIn2> Value => this.Invoke;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction{TIn1, TIn2}" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public WeakAction(Action<TIn1, TIn2> method)
            : base(method)
        {
        }

        /// <summary>Invokes this WeakAction.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        public void Invoke(TIn1 value1, TIn2 value2)
        {
            // The arguments are passed to the base in declared order. Reordering them here would
            // silently swap values on the wrapped callback.
            base.Invoke(value1, value2);
        }
    }

    /// <summary>
    /// Allows for creation of WeakActions
    /// </summary>
    public class WeakAction<TIn1, TIn2, TIn3> : WeakDelegate
    {
        /// <summary>Gets a delegate for this WeakAction.</summary>
        public Action<TIn1, TIn2, TIn3> Value => this.Invoke;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction{TIn1, TIn2, TIn3}" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public WeakAction(Action<TIn1, TIn2, TIn3> method)
            : base(method)
        {
        }

        /// <summary>Invokes this WeakAction.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        public void Invoke(TIn1 value1, TIn2 value2, TIn3 value3)
        {
            // The arguments are passed positionally in declared order, just as in the smaller
            // overloads. This keeps every WeakAction variant behaving the same way.
            base.Invoke(value1, value2, value3);
        }
    }

    /// <summary>
    /// Allows for creation of WeakActions
    /// </summary>
    public class WeakAction<TIn1, TIn2, TIn3, TIn4> : WeakDelegate
    {
        /// <summary>Gets a delegate for this WeakAction.</summary>
        public Action<TIn1, TIn2, TIn3, TIn4> Value => this.Invoke;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction{TIn1, TIn2, TIn3, TIn4}" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public WeakAction(Action<TIn1, TIn2, TIn3, TIn4> method)
            : base(method)
        {
        }

        /// <summary>Invokes this WeakAction.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        public void Invoke(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4)
        {
            // The four values are passed to the base unchanged and in order. This class adds no
            // behaviour beyond giving the call a typed signature.
            base.Invoke(value1, value2, value3, value4);
        }
    }

    /// <summary>
    /// Allows for creation of WeakActions
    /// </summary>
    public class WeakAction<TIn1, TIn2, TIn3, TIn4, TIn5> : WeakDelegate
    {
        /// <summary>Gets a delegate for this WeakAction.</summary>
        public Action<TIn1, TIn2, TIn3, TIn4, TIn5> Value => this.Invoke;

        /// <summary>
        /// Initializes a new instance of the <see cref="WeakAction{TIn1, TIn2, TIn3, TIn4, TIn5}" /> class.
        /// </summary>
        /// <param name="method">The method.</param>
        public WeakAction(Action<TIn1, TIn2, TIn3, TIn4, TIn5> method)
            : base(method)
        {
        }

        /// <summary>Invokes this WeakAction.</summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        /// <param name="value3">The value3.</param>
        /// <param name="value4">The value4.</param>
        /// <param name="value5">The value5.</param>
        public void Invoke(TIn1 value1, TIn2 value2, TIn3 value3, TIn4 value4, TIn5 value5)
        {
            // The five values go to the base in declared order. Value wraps this method, so
            // callers holding Value reach the base through this call as well.
            base.Invoke(value1, value2, value3, value4, value5);
        }
    }

    #endregion // public class WeakAction
}
