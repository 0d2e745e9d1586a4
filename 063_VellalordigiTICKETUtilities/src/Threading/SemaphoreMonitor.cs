using System;
using System.Collections.Generic;
using System.Threading;

namespace Vellalor.digiTICKET.Utilities.Threading
{
    /// <summary>Does similar job to the <see cref="System.Threading.Monitor"/> class</summary>
    public static class SemaphoreMonitor
    {
        /// <summary>
        /// Named system-wide semaphore, so every process that opens this name shares the one guard
        /// over the object list.
        /// </summary>
        private const string SEMAPHORE_MONITOR = @"SemaphoreMonitor";

        #region Properties (2)

        /// <summary>
        /// Guards _ObjectSemaphores; take it before calling any of the Unsafe helpers and release
        /// it in a finally.
        /// </summary>
        private static Semaphore _Semaphore = new Semaphore(1, 1, SEMAPHORE_MONITOR);
        /// <summary>
        /// Objects are matched by reference, not Equals, so two equal but distinct objects get
        /// separate locks.
        /// </summary>
        private static volatile IList<KeyValuePair<object, Semaphore>> _ObjectSemaphores = new List<KeyValuePair<object, Semaphore>>();
        /// <summary>
        /// Number of threads holding or waiting on each per-object semaphore; guarded by _Semaphore.
        /// </summary>
        private static readonly Dictionary<Semaphore, int> _SemaphoreUsers = new Dictionary<Semaphore, int>();

        #endregion Properties

        #region Methods (12)

        private static Semaphore GetOrCreate(object obj)
        {
            // The list lookup and the add must happen under one hold of the guard, or two threads
            // could each add a semaphore for the same object.
            _Semaphore.WaitOne();
            Semaphore result;
            try
            {
                if (!TryGetSemaphoreUnsafe(obj, out result))
                {
                    // A fresh Guid as the name keeps each per-object semaphore distinct from every
                    // other one.
                    String name = Guid.NewGuid().ToString("x");
                    // Count 1 with maximum 1 makes the semaphore a binary lock, free until the
                    // first WaitOne.
                    result = new Semaphore(1, 1, name);
                    _ObjectSemaphores.Add(new KeyValuePair<object, Semaphore>(obj, result));
                }
                int users;
                _SemaphoreUsers.TryGetValue(result, out users);
                _SemaphoreUsers[result] = users + 1;
            }
            finally
            {
                _Semaphore.Release();
            }
            // The wait on the returned semaphore happens after the guard is released, so a long
            // wait never blocks other objects.
            return result;
        }

        /// <summary>Assumes you have locked objSemaphores from other threads</summary>
        private static Boolean TryGetSemaphoreUnsafe(object obj, out Semaphore result)
        {
            result = null;
            int index;
            if (TryGetSemaphoreIndexUnsafe(obj, out index))
            {
                // Get the semaphore from our list
                result = _ObjectSemaphores[index].Value;
            }
            // False when the object has no entry; result is then null.
            return !(result == null);
        }

        /// <summary>Assumes you have locked objSemaphores from other threads</summary>
        private static void RemoveUserUnsafe(object obj, Semaphore semaphore)
        {
            if (--_SemaphoreUsers[semaphore] == 0)
            {
                int index;
                if (TryGetSemaphoreIndexUnsafe(obj, out index)) _ObjectSemaphores.RemoveAt(index);
                _SemaphoreUsers.Remove(semaphore);
                semaphore.Close();
            }
        }

        /// <summary>Assumes you have locked objSemaphores from other threads</summary>
        private static Boolean TryGetSemaphoreIndexUnsafe(object obj, out int result)
        {
            // -1 means not found and is what the caller tests for.
            result = -1;
            for (int i = 0; i < _ObjectSemaphores.Count; i++)
            {
                // Reference comparison only; see the note on the list.
                if (Object.ReferenceEquals(obj, _ObjectSemaphores[i].Key))
                {
                    result = i;
                    break;
                }
            }
            return !(result == -1);
        }

        /// <summary>Acquires the lock on the specified object</summary>
        public static void Enter(object obj)
        {
            bool lockTaken = false;
            Enter(obj, ref lockTaken);
        }

        /// <summary>Acquires the lock on the specified object</summary>
        public static void Enter(object obj, ref bool lockTaken)
        {
            if (lockTaken) throw new ArgumentException(@"Value must be false", "lockTaken");
            // Waits with no timeout, so this blocks until the lock is free.
            lockTaken = GetOrCreate(obj).WaitOne();
        }

        /// <summary>Releases the lock on an object</summary>
        public static void Exit(object obj)
        {
            // Lock our list
            _Semaphore.WaitOne();
            try
            {
                // Get our object
                int index;
                // Exiting an object that has no entry is an error, not a no-op.
                if (!TryGetSemaphoreIndexUnsafe(obj, out index)) throw new InvalidOperationException(@"Semaphore does not exist");
                // Release the semaphor
                Semaphore semaphore = _ObjectSemaphores[index].Value;
                semaphore.Release();
                // Remove the semaphor from the list once no thread holds or waits on it
                RemoveUserUnsafe(obj, semaphore);
            }
            finally
            {
                // Unlock our list
                _Semaphore.Release();
            }
        }

        /// <summary>Atempts to acquire the lock on the specified object</summary>
        /// <returns>True if the lock was acquired. False otherwise</returns>
        public static bool TryEnter(object obj)
        {
            bool lockTaken = false;
            // A zero timeout probes once without blocking.
            OnTryEnter(obj, 0, ref lockTaken);
            return lockTaken;
        }

        /// <summary>Atempts to acquire the lock on the specified object</summary>
        /// <returns>True if the lock was acquired. False otherwise</returns>
        public static void TryEnter(object obj, ref bool lockTaken)
        {
            // Same precondition as Enter: the flag must come in false so a true result always
            // means this call took the lock.
            if (lockTaken) throw new ArgumentException(@"Value must be false", "lockTaken");
            OnTryEnter(obj, 0, ref lockTaken);
        }

        /// <summary>Atempts to acquire the lock on the specified object within the specified time</summary>
        /// <param name="millisecondsTimeout">The time to wait for lock acquisition</param>
        /// <returns>True if the lock was acquired. False otherwise</returns>
        public static bool TryEnter(object obj, int millisecondsTimeout)
        {
            bool lockTaken = false;
            OnTryEnter(obj, millisecondsTimeout, ref lockTaken);
            return lockTaken;
        }

        /// <summary>Atempts to acquire the lock on the specified object within the specified time</summary>
        /// <param name="timeout">The time to wait for lock acquisition</param>
        /// <returns>True if the lock was acquired. False otherwise</returns>
        public static bool TryEnter(object obj, TimeSpan timeout)
        {
            // The TimeSpan is first checked and reduced to whole milliseconds; see
            // MillisecondsTimeoutFromTimeSpan.
            return TryEnter(obj, MillisecondsTimeoutFromTimeSpan(timeout));
        }

        /// <summary>Atempts to acquire the lock on the specified object within the specified time</summary>
        /// <param name="timeout">The time to wait for lock acquisition</param>
        /// <returns>True if the lock was acquired. False otherwise</returns>
        public static void TryEnter(object obj, TimeSpan timeout, ref bool lockTaken)
        {
            if (lockTaken) throw new ArgumentException(@"Value must be false", "lockTaken");
            OnTryEnter(obj, MillisecondsTimeoutFromTimeSpan(timeout), ref lockTaken);
        }

        /// <summary>Atempts to acquire the lock on the specified object within the specified time</summary>
        /// <param name="millisecondsTimeout">The time to wait for lock acquisition</param>
        /// <returns>True if the lock was acquired. False otherwise</returns>
        public static void TryEnter(object obj, int millisecondsTimeout, ref bool lockTaken)
        {
            if (lockTaken) throw new ArgumentException(@"Value must be false", "lockTaken");
            OnTryEnter(obj, millisecondsTimeout, ref lockTaken);
        }

        /// <summary>Atempts to acquire the lock on the specified object within the specified time</summary>
        /// <param name="millisecondsTimeout">The time to wait for lock acquisition</param>
        /// <returns>True if the lock was acquired. False otherwise</returns>
        public static void OnTryEnter(object obj, int millisecondsTimeout, ref bool lockTaken)
        {
            // Null is rejected here because a null key could never be matched by reference later.
            if (obj == null) throw new ArgumentNullException(@"obj");
            // A negative or out-of-range timeout is left to WaitOne to reject; -1 waits forever.
            Semaphore semaphore = GetOrCreate(obj);
            lockTaken = semaphore.WaitOne(millisecondsTimeout);
            if (!lockTaken)
            {
                _Semaphore.WaitOne();
                try
                {
                    RemoveUserUnsafe(obj, semaphore);
                }
                finally
                {
                    _Semaphore.Release();
                }
            }
        }

        /// <summary>Gets a value indicating if another thread holds the lock on the specified object</summary>
        public static bool IsEntered(object obj)
        {
            if (obj == null) throw new ArgumentNullException(@"obj");
            bool result;
            _Semaphore.WaitOne();
            try
            {
                Semaphore temp;
                if (TryGetSemaphoreUnsafe(obj, out temp))
                {
                    // Probes with a zero wait: failing to take the semaphore means someone holds
                    // it.
                    result = !temp.WaitOne(0);
                    // If the probe took the semaphore it must be handed back at once, or the probe
                    // itself would leave the object locked.
                    if (!result) temp.Release();
                }
                else
                {
                    // No entry means nobody has entered the object.
                    result = false;
                }
            }
            finally
            {
                _Semaphore.Release();
            }
            return result;
        }

        private static int MillisecondsTimeoutFromTimeSpan(System.TimeSpan timeout)
        {
            // The cast truncates toward zero, so 1.9 ms becomes 1 ms.
            long ms = (long)timeout.TotalMilliseconds;
            // The accepted range is -1 (infinite) up to Int32.MaxValue, the range WaitOne takes.
            if (ms < -1 || ms > 2147483647) throw new ArgumentOutOfRangeException("timeout");
            return (int)ms;
        }

        #endregion Methods
    }
}
