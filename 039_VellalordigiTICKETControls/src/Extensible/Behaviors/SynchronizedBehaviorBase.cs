namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors {
    using System;
    using System.ComponentModel;
    using System.Threading;

    /// <summary>Provides interfaces for thread synchronized behaviors.</summary>
    /// <typeparam name="TComponent">The type of component.</typeparam>
    public abstract class SynchronizedBehaviorBase<TComponent> : ProxyBehavior<TComponent> where TComponent : IComponent
    {
        #region Private Fields

        /// <summary>
        /// Every posted or sent callback runs on this context, so all access to the component from
        /// the helpers below happens on the thread that owns it, typically the interface thread.
        /// </summary>
        private SynchronizationContext _Context;

        #endregion

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="SynchronizedBehaviorBase{TComponent}"/> class.</summary>
        /// <param name="synchronizationContext">A <see cref="SynchronizationContext"/>.</param>
        protected SynchronizedBehaviorBase(SynchronizationContext synchronizationContext)
        {
            // The context is stored as given, with no null check; a null context fails only when
            // the first Post or Send is attempted.
            _Context = synchronizationContext;
        }

        #endregion

        #region Methods

        /// <summary>Posts the specified callback asynchronously.</summary>
        /// <param name="callback">A <see cref="SendOrPostCallback"/>.</param>
        /// <param name="state">The state to post to the synchronization context.</param>
        protected void PostAsync(SendOrPostCallback callback, object state)
        {
            // Post queues the callback and returns at once, so the caller must not rely on any
            // effect of the callback having happened yet.
            _Context.Post(callback, state);
        }

        /// <summary>Posts the specified callback.</summary>
        /// <param name="callback">An <see cref="Action"/> callback.</param>
        protected void PostAsync(Action callback)
        {
            _Context.Post(x => callback(), null);
        }

        /// <summary>Posts the specified callback.</summary>
        /// <typeparam name="T">The type of object to pass to the callback as state.</typeparam>
        /// <param name="callback">An <see cref="Action{T}"/> callback.</param>
        /// <param name="value">A value of type <see cref="T"/>.</param>
        protected void PostAsync<T>(Action<T> callback, T value)
        {
            // The value travels as the context's state object and is cast back on the target
            // thread; for a value type it is boxed on the way.
            _Context.Post(x => callback((T)x), value);
        }

        /// <summary>Posts the specified callback.</summary>
        /// <typeparam name="T1">The type of object to pass to the callback as state.</typeparam>
        /// <typeparam name="T2">The type of object to pass to the callback as state.</typeparam>
        /// <param name="callback">An <see cref="Action{T1, T2}"/> callback.</param>
        /// <param name="value1">A value of type <see cref="T1"/>.</param>
        /// <param name="value2">A value of type <see cref="T2"/>.</param>
        protected void PostAsync<T1, T2>(Action<T1, T2> callback, T1 value1, T2 value2)
        {
            // With more than one value, the values are captured by the lambda instead of being
            // passed as state, which is why the state is null here.
            _Context.Post(x => callback(value1, value2), null);
        }

        /// <summary>Posts the specified callback.</summary>
        /// <typeparam name="T1">The type of object to pass to the callback as state.</typeparam>
        /// <typeparam name="T2">The type of object to pass to the callback as state.</typeparam>
        /// <typeparam name="T3">The type of object to pass to the callback as state.</typeparam>
        /// <param name="callback">An <see cref="Action{T1, T2, T3}"/> callback.</param>
        /// <param name="value1">A value of type <see cref="T1"/>.</param>
        /// <param name="value2">A value of type <see cref="T2"/>.</param>
        /// <param name="value3">A value of type <see cref="T3"/>.</param>
        protected void PostAsync<T1, T2, T3>(Action<T1, T2, T3> callback, T1 value1, T2 value2, T3 value3)
        {
            _Context.Post(x => callback(value1, value2, value3), null);
        }

        /// <summary>Posts the specified callback synchronously.</summary>
        /// <param name="callback">An <see cref="Action"/> callback.</param>
        protected void PostSync(Action callback)
        {
            // Despite the name, this uses Send, so the caller blocks until the callback has run on
            // the context's thread; calling it from a thread that waits on the interface thread
            // can deadlock.
            _Context.Send(x => callback(), null);
        }

        /// <summary>Posts the specified callback synchronously.</summary>
        /// <typeparam name="T">The type of object to pass to the callback as state.</typeparam>
        /// <param name="callback">An <see cref="Action{T}"/> callback.</param>
        /// <param name="value">A value of type <see cref="T"/>.</param>
        protected void PostSync<T>(Action<T> callback, T value)
        {
            _Context.Send(x => callback((T)x), value);
        }

        /// <summary>Posts the specified callback synchronously.</summary>
        /// <typeparam name="T1">The type of object to pass to the callback as state.</typeparam>
        /// <typeparam name="T2">The type of object to pass to the callback as state.</typeparam>
        /// <param name="callback">An <see cref="Action{T1, T2}"/> callback.</param>
        /// <param name="value1">A value of type <see cref="T1"/>.</param>
        /// <param name="value2">A value of type <see cref="T2"/>.</param>
        protected void PostSync<T1, T2>(Action<T1, T2> callback, T1 value1, T2 value2)
        {
            _Context.Send(x => callback(value1, value2), null);
        }

        /// <summary>Posts the specified callback synchronously.</summary>
        /// <typeparam name="T1">The type of object to pass to the callback as state.</typeparam>
        /// <typeparam name="T2">The type of object to pass to the callback as state.</typeparam>
        /// <typeparam name="T3">The type of object to pass to the callback as state.</typeparam>
        /// <param name="callback">An <see cref="Action{T1, T2, T3}"/> callback.</param>
        /// <param name="value1">A value of type <see cref="T1"/>.</param>
        /// <param name="value2">A value of type <see cref="T2"/>.</param>
        /// <param name="value3">A value of type <see cref="T3"/>.</param>
        protected void PostSync<T1, T2, T3>(Action<T1, T2, T3> callback, T1 value1, T2 value2, T3 value3)
        {
            _Context.Send(x => callback(value1, value2, value3), null);
        }

        /// <summary>Sends the specified callback.</summary>
        /// <param name="callback">A <see cref="SendOrPostCallback"/>.</param>
        /// <param name="state">The state to send to the synchronization context.</param>
        protected void Send(SendOrPostCallback callback, object state)
        {
            // Send blocks until the callback completes; an exception thrown by the callback is
            // expected to surface to the caller rather than being lost as with Post.
            _Context.Send(callback, state);
        }

        /// <summary>Sends the specified callback.</summary>
        /// <typeparam name="TOut">The type of object returned by the callback.</typeparam>
        /// <param name="callback">A <see cref="Func{TOut}"/>.</param>
        /// <returns>An instance of <see cref="TOut"/>.</returns>
        protected TOut Send<TOut>(Func<TOut> callback)
        {
            // The result is written from inside the callback; because Send waits for completion,
            // the variable holds the callback's value when it is read below.
            var retVal = default(TOut);
            _Context.Send(x => retVal = callback(), null);
            return retVal;
        }

        /// <summary>Sends the specified callback.</summary>
        /// <typeparam name="TIn">The type of object passed to the callback.</typeparam>
        /// <typeparam name="TOut">The type of object returned by the callback.</typeparam>
        /// <param name="value">A value of type <see cref="TIn"/>.</param>
        /// <param name="callback">A <see cref="Func{T, TOut}"/>.</param>
        /// <returns>An instance of <see cref="TOut"/>.</returns>
        protected TOut Send<TIn, TOut>(Func<TIn, TOut> callback, TIn value)
        {
            var retVal = default(TOut);
            // The input value goes through the state object and is cast back, the same way as the
            // single-value PostAsync.
            _Context.Send(x => retVal = callback((TIn)x), value);
            return retVal;
        }

        /// <summary>Sends the specified callback.</summary>
        /// <typeparam name="TIn1">The type of object passed to the callback.</typeparam>
        /// <typeparam name="TIn2">The type of object passed to the callback.</typeparam>
        /// <typeparam name="TOut">The type of object returned by the callback.</typeparam>
        /// <param name="callback">A <see cref="Func{TIn1, TIn2, TOut}"/>.</param>
        /// <param name="value1">A value of type <see cref="TIn1"/>.</param>
        /// <param name="value2">A value of type <see cref="TIn2"/>.</param>
        /// <returns>An instance of <see cref="TOut"/>.</returns>
        protected TOut Send<TIn1, TIn2, TOut>(Func<TIn1, TIn2, TOut> callback, TIn1 value1, TIn2 value2)
        {
            var retVal = default(TOut);
            // Reading retVal after Send is correct only because Send is synchronous; switching
            // this to Post would return default(TOut).
            _Context.Send(x => retVal = callback(value1, value2), null);
            return retVal;
        }

        /// <summary>Sends the specified callback.</summary>
        /// <typeparam name="TIn1">The type of object passed to the callback.</typeparam>
        /// <typeparam name="TIn2">The type of object passed to the callback.</typeparam>
        /// <typeparam name="TIn3">The type of object passed to the callback.</typeparam>
        /// <typeparam name="TOut">The type of object returned by the callback.</typeparam>
        /// <param name="callback">A <see cref="Func{TIn1, TIn2, TIn3, TOut}"/>.</param>
        /// <param name="value1">A value of type <see cref="TIn1"/>.</param>
        /// <param name="value2">A value of type <see cref="TIn2"/>.</param>
        /// <param name="value3">A value of type <see cref="TIn3"/>.</param>
        /// <returns>An instance of <see cref="TOut"/>.</returns>
        protected TOut Send<TIn1, TIn2, TIn3, TOut>(Func<TIn1, TIn2, TIn3, TOut> callback, TIn1 value1, TIn2 value2, TIn3 value3)
        {
            var retVal = default(TOut);
            _Context.Send(x => retVal = callback(value1, value2, value3), null);
            return retVal;
        }

        #endregion
    }
}
