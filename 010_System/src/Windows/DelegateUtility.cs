namespace System.Windows
{
    using System;

    /// <summary>
    /// A set of utility methods related to delegates.
    /// </summary>
    internal static class DelegateUtility
    {
        #region Methods

        /// <summary>
        /// Casts a delegate to a certain type and returns it as that type.
        /// </summary>
        /// <typeparam name="T">The type of how we want to cast the source to.</typeparam>
        /// <param name="source">The delegate source.</param>
        /// <returns>The casted delegate or null if this is not possible.</returns>
        public static T Cast<T>(Delegate source)
        {
            // T must be a delegate type; any other T fails when CreateDelegate is handed
            // typeof(T).
            return (T)(object)Cast(source, typeof(T));
        }

        /// <summary>
        /// Casts a delegate to a certain type and returns it as that type.
        /// </summary>
        /// <param name="source">The delegate source.</param>
        /// <param name="type">The type to cast the source to.</param>
        /// <returns>The casted delegate or null if this is not possible.</returns>
        internal static Delegate Cast(Delegate source, Type type)
        {
            if (source == null)
            {
                return null;
            }

            // Each target of a multicast delegate must be rebound separately because
            // CreateDelegate takes only one target and method.
            var delegates = source.GetInvocationList();
            if (delegates.Length == 1)
            {
                // A single-target delegate is converted directly, avoiding the array and Combine
                // step.
                return Delegate.CreateDelegate(type, delegates[0].Target, delegates[0].Method);
            }

            var delegates2 = new Delegate[delegates.Length];
            for (var i = 0; i < delegates.Length; i++)
            {
                // CreateDelegate throws if a method's signature does not fit the target delegate
                // type; the method does not return null in that case.
                delegates2[i] = Delegate.CreateDelegate(type, delegates[i].Target, delegates[i].Method);
            }

            // Combine keeps the original invocation order, so the result calls the handlers in the
            // same sequence as the source.
            return Delegate.Combine(delegates2);
        }

        #endregion
    }
}
