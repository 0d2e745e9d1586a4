/*
 * Runs a small state machine over a caller-owned field and an int status, both passed by ref, so
 * that a value can be computed once on first read, set, or cleared. CompareExchange moves the
 * status from NONE (0) to WORKING (1) while the field is written, and then to DONE (2). The same
 * field and status must always be passed together. Every get, set or reset that finds the status
 * at WORKING throws LockRecursionException instead of waiting, whether the call is re-entrant from
 * a callback or comes from another thread at that moment. A status outside the three values throws
 * InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Vellalor.digiTICKET.Controls.Metro.Themes.Internal
{
    // ReSharper disable InconsistentNaming
    internal static class InterlockedHelper
    // ReSharper restore InconsistentNaming
    {
        #region Constants

        public const int STATUS_NONE = 0;
        public const int STATUS_WORKING = 1;
        public const int STATUS_DONE = 2;

        #endregion

        #region Static methods

        /// <summary>
        /// Only the caller whose CompareExchange finds NONE runs the getter, and a call that finds
        /// DONE just returns the stored field. For example, the first call moves 0 to 1, runs the
        /// getter and moves 1 to 2; the second call sees 2 and returns the same value.
        /// </summary>
        public static T GetInterlocked<T>(ref T localVariable, ref int status, Func<T> getValueMethod)
        {
            switch (Interlocked.CompareExchange(ref status, STATUS_WORKING, STATUS_NONE))
            {
                case STATUS_NONE:
                    // If the getter throws, status goes back to none, so a later call can run the
                    // getter again.
                    try
                    {
                        localVariable = getValueMethod();
                    }
                    catch
                    {
                        Interlocked.Exchange(ref status, STATUS_NONE);
                        throw;
                    }

                    Interlocked.Exchange(ref status, STATUS_DONE);
                    break;
                case STATUS_WORKING:
                    throw new LockRecursionException();
                case STATUS_DONE:
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return localVariable;
        }

        /// <summary>
        /// Status is set to DONE before postGetInitialValueMethod runs, so that callback can read
        /// the value through GetInterlocked without hitting the WORKING check. If the callback
        /// throws, the value stays stored and the status stays DONE.
        /// </summary>
        public static T GetInterlocked<T>(ref T localVariable, ref int status, Func<T> getInitialValueMethod, Action<T> postGetInitialValueMethod)
        {
            switch (Interlocked.CompareExchange(ref status, STATUS_WORKING, STATUS_NONE))
            {
                case STATUS_NONE:
                    try
                    {
                        localVariable = getInitialValueMethod();
                    }
                    catch
                    {
                        Interlocked.Exchange(ref status, STATUS_NONE);
                        throw;
                    }

                    Interlocked.Exchange(ref status, STATUS_DONE);
                    postGetInitialValueMethod(localVariable);
                    break;
                case STATUS_WORKING:
                    throw new LockRecursionException();
                case STATUS_DONE:
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return localVariable;
        }

        public static bool GotValue(ref int status)
        {
            // Using DONE as both the new value and the comparand never changes the status, so this
            // works as an atomic read. A status of WORKING counts as not yet having a value.
            return Interlocked.CompareExchange(ref status, STATUS_DONE, STATUS_DONE) == STATUS_DONE;
        }

        /// <summary>
        /// Only a DONE value is cleared: the status goes from DONE to WORKING, the field is set to
        /// default(T), and the status goes back to NONE so the next get recomputes. Resetting while
        /// the status is NONE does nothing.
        /// </summary>
        public static void ResetValue<T>(ref T localVariable, ref int status)
        {
            switch (Interlocked.CompareExchange(ref status, STATUS_WORKING, STATUS_DONE))
            {
                case STATUS_NONE:
                    break;
                case STATUS_WORKING:
                    throw new LockRecursionException();
                case STATUS_DONE:
                    localVariable = default(T);
                    Interlocked.Exchange(ref status, STATUS_NONE);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Follows the same status transitions as the two-argument ResetValue.
        /// </summary>
        public static void ResetValue<T>(ref T localVariable, ref int status, Action onResettingValue)
        {
            switch (Interlocked.CompareExchange(ref status, STATUS_WORKING, STATUS_DONE))
            {
                case STATUS_NONE:
                    break;
                case STATUS_WORKING:
                    throw new LockRecursionException();
                case STATUS_DONE:
                    localVariable = default(T);
                    Interlocked.Exchange(ref status, STATUS_NONE);
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        public static void SetInterlocked<T>(IEnumerable<T> value, ref T[] localVariable, ref int status)
        {
            // The sequence is copied into a new array with ToArray, and null stays null. The array
            // is then passed to the single-value overload, with the array type as T.
            var valueArray = (value != null) ? value.ToArray() : null;

            SetInterlocked(valueArray, ref localVariable, ref status);
        }

        /// <summary>
        /// From NONE, the field is written while the status is WORKING and then marked DONE. From
        /// DONE, the field is overwritten directly without touching the status.
        /// </summary>
        public static void SetInterlocked<T>(T value, ref T localVariable, ref int status)
        {
            switch (Interlocked.CompareExchange(ref status, STATUS_WORKING, STATUS_NONE))
            {
                case STATUS_NONE:
                    localVariable = value;
                    Interlocked.Exchange(ref status, STATUS_DONE);
                    break;
                case STATUS_WORKING:
                    throw new LockRecursionException();
                case STATUS_DONE:
                    localVariable = value;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// On the NONE path, the field is written before onSettingValue runs, and the status is
        /// still WORKING during the callback, so a call back into this helper for the same status
        /// throws. On the DONE path, the callback runs first and still sees the old field value.
        /// </summary>
        public static void SetInterlocked<T>(T value, ref T localVariable, ref int status, Action<T> onSettingValue)
        {
            switch (Interlocked.CompareExchange(ref status, STATUS_WORKING, STATUS_NONE))
            {
                case STATUS_NONE:
                    localVariable = value;
                    onSettingValue(value);

                    Interlocked.Exchange(ref status, STATUS_DONE);
                    break;
                case STATUS_WORKING:
                    throw new LockRecursionException();
                case STATUS_DONE:
                    onSettingValue(value);
                    localVariable = value;
                    break;
                default:
                    throw new InvalidOperationException();
            }
        }

        #endregion
    }
}
