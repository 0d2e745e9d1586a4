/*
 * Abstract monitor in which subclasses supply Exit, IsEntered and the two basic TryEnter forms,
 * and every other enter, wait and TimeSpan overload is built on those. The ref lockTaken overloads
 * demand false on entry and then store whether the lock was taken. TimeSpan timeouts are turned
 * into milliseconds and range-checked before delegating.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Vellalor.digiTICKET.Utilities.Annotations;


namespace Vellalor.digiTICKET.Utilities.Synchronization {
    /// <summary>
    /// A basic implementation of the <see cref="ISynchronizationMonitor"/> interface
    /// </summary>
    public abstract class SynchronizationMonitorBase : ISynchronizationMonitor {
        #region Synchronization Methods

        #region Exit
        /// <summary>
        /// Releases the lock on an object.
        /// </summary>
        public abstract void Exit([NotNull] object obj);
        #endregion

        #region IsEntered
        public abstract bool IsEntered(object obj);
        #endregion

        #region TryEnter
        /// <summary>
        /// Attempts to acquire an exclusive lock on the given object.
        /// </summary>
        public abstract bool TryEnter([NotNull] object obj);

        public abstract bool TryEnter(object obj, int millisecondsTimeout);
        #endregion

        #region Synchronized
        public void Enter(object obj) {
            // -1 is the infinite timeout; the result of TryEnter is not passed on.
            TryEnter(obj, -1);
        }

        public void Enter(object obj, ref bool lockTaken) {
            // Following the Monitor pattern, a caller must pass lockTaken as false, so a true
            // value is treated as an argument error before anything is entered.
            if (lockTaken == true) {
                throw new ArgumentException("Value must be false", nameof(lockTaken));
            }

            lockTaken = TryEnter(obj, -1);
        }

        public void TryEnter(object obj, ref bool lockTaken) {
            if (lockTaken == true) {
                throw new ArgumentException("Value must be false", nameof(lockTaken));
            }

            lockTaken = TryEnter(obj);
        }

        public void TryEnter(object obj, int millisecondsTimeout, ref bool lockTaken) {
            if (lockTaken == true) {
                throw new ArgumentException("Value must be false", nameof(lockTaken));
            }

            lockTaken = TryEnter(obj, millisecondsTimeout);
        }

        public bool TryEnter(object obj, TimeSpan timeout) {
            return TryEnter(obj, MillisecondsTimeoutFromTimeSpan(timeout));
        }

        public void TryEnter(object obj, TimeSpan timeout, ref bool lockTaken) {
            if (lockTaken == true) {
                throw new ArgumentException("Value must be false", nameof(lockTaken));
            }

            lockTaken = TryEnter(obj, MillisecondsTimeoutFromTimeSpan(timeout));
        }
        #endregion

        #region Wait
        public bool Wait(object obj) {
            return Wait(obj, -1);
        }

        public bool Wait(object obj, int millisecondsTimeout) {
            // Releases obj and then tries to take it again within the timeout, returning whether
            // that second entry succeeded.
            Exit(obj);

            return TryEnter(obj, millisecondsTimeout);
        }

        public bool Wait(object obj, TimeSpan timeout) {
            return Wait(obj, MillisecondsTimeoutFromTimeSpan(timeout));
        }
        #endregion
        #endregion

        #region Helper Methods
        private static int MillisecondsTimeoutFromTimeSpan(TimeSpan timeout) {
            // The fractional part is cut off: 2.5 s gives 2500, 1.9 ms gives 1, and -1 ms gives -1
            // for infinite; anything below -1 or above Int32.MaxValue throws.
            var ms = (long)timeout.TotalMilliseconds;
            if (ms < -1L || ms > (long)Int32.MaxValue) {
                throw new ArgumentOutOfRangeException(nameof(timeout));
            }

            return (int)ms;
        }
        #endregion
    }
}
