namespace Vellalor.digiTICKET.Utilities
{
    using System;
    using System.Threading;
    using Annotations;

    /// <summary>
    /// Utility class that invokes a delegate when being disposed of.  This is useful if you have a delegate you wish
    /// to hold on to to invoke later.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This enables new developers to easily invoke a method when the object is disposed. It is not uncommon that
    /// developers need to invoke a method when everything is complete (e.g. ending something).  This serves as a 
    /// very simple class to utilize that feature.
    /// </para>
    /// </remarks>
    public class DelegateInvokeOnDispose : Disposable
    {
        /// <summary>
        /// The delegate.
        /// </summary>
        [CanBeNull]
        private Action _ActionMethod;

        /// <summary>
        /// The arguments to pass to the delegate.
        /// </summary>
        [CanBeNull]
        private object[] _Args;

        /// <summary>
        /// The delegate.
        /// </summary>
        [CanBeNull]
        private Delegate _DelegateMethod;
        
        /// <summary>
        /// Indicates if the dispose principle has been called.
        /// </summary>
        private int _DisposeStarted;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateInvokeOnDispose"/> class.
        /// </summary>
        /// <param name="method">The method to call.</param>
        private DelegateInvokeOnDispose([NotNull] Action method)
        {
            // Constructors are private, so instances come only from the Create methods.
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            _ActionMethod = method;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateInvokeOnDispose"/> class.
        /// </summary>
        /// <param name="method">The method to call.</param>
        /// <param name="args">The arguments to pass.</param>
        private DelegateInvokeOnDispose([NotNull] Delegate method, [CanBeNull] params object[] args)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }

            _DelegateMethod = method;
            // A null args array is kept as is; DynamicInvoke treats null as no arguments.
            _Args = args;
        }
        
        /// <summary>
        /// Override dispose that does the actual work. Assure that base.Dispose(disposing) is called if
        /// the inherited class has its own destructor.
        /// </summary>
        /// <param name="disposing">A <see cref="Boolean"/> specifying disposal state.</param>
        protected override void Dispose(bool disposing)
        {
            // The delegate runs at most once, even when Dispose is called again or from several
            // threads at once. base.Dispose still runs on every call.
            if (Interlocked.CompareExchange(ref _DisposeStarted, 1, 0) == 0)
            {
                // Each constructor sets only one of the two delegates, so at most one branch
                // applies. The delegate runs whatever the value of disposing.
                if (_ActionMethod != null)
                {
                    var delegateMethod = _ActionMethod;
                    // The fields are cleared before the call, so the instance no longer holds the
                    // delegate or its arguments. An exception from the delegate propagates and
                    // skips base.Dispose.
                    _ActionMethod = null;
                    delegateMethod();
                }
                else if (_DelegateMethod != null)
                {
                    var delegateMethod = _DelegateMethod;
                    _DelegateMethod = null;

                    var args = _Args;
                    _Args = null;
                    // Argument count and types are checked only now, at disposal, not at Create,
                    // so a mismatch throws here. Exceptions from the target arrive wrapped in
                    // TargetInvocationException.
                    delegateMethod.DynamicInvoke(args);
                }
            }

            base.Dispose(disposing);
        }

        #region Factory Methods

        /// <summary>
        /// Instantiates a new instance of the <see cref="DelegateInvokeOnDispose"/> class.
        /// </summary>
        /// <param name="method">The method to call.</param>
        /// <returns>A new instance of the <see cref="DelegateInvokeOnDispose"/> class.</returns>
        public static DelegateInvokeOnDispose Create([NotNull] Action method)
        {
            return new DelegateInvokeOnDispose(method);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="DelegateInvokeOnDispose"/> class.
        /// </summary>
        /// <param name="method">The method to call (must match the delegate signature passed in).</param>
        /// <param name="args">The arguments to pass.</param>
        /// <returns>A new instance of the <see cref="DelegateInvokeOnDispose"/> class.</returns>
        public static DelegateInvokeOnDispose Create(
            [NotNull] Delegate method, [CanBeNull] params object[] args)
        {
            return new DelegateInvokeOnDispose(method, args);
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="DelegateInvokeOnDispose"/> class.
        /// </summary>
        /// <param name="method">The method to call.</param>
        /// <param name="value">The value to pass as an argument to the method.</param>
        /// <typeparam name="T">The type of value to pass as an argument.</typeparam>
        /// <returns>A new instance of the <see cref="DelegateInvokeOnDispose"/> class.</returns>
        public static DelegateInvokeOnDispose Create<T>([NotNull] Action<T> method, T value)
        {
            // value becomes the single element of the params array, so a null value passes one
            // null argument rather than none.
            return new DelegateInvokeOnDispose(method, value);
        }

        #endregion
    }
}
