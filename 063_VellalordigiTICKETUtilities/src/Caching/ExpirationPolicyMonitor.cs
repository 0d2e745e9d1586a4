/*
 * Watches an ExpirationPolicy with timers on SharedTimer.Default and raises the policy's callbacks
 * when its sliding or absolute time runs out. The constructor registers one timer for each kind of
 * expiration the policy sets and keeps its Guid id, where Guid.Empty marks a kind that is not
 * watched. Callers keep the sliding timer alive through ResetSlidingExpiration. Both timer
 * handlers and the reset run under SyncObject, so they never overlap. An absolute expiry disposes
 * the monitor before the policy's callback runs.
 */
using System;

using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Utilities.Caching
{
    public class ExpirationPolicyMonitor : Disposable
    {
        #region Private Fields

        /// <summary>
        /// Shared with subclasses so that their overridden timeout handlers run under the same lock
        /// as the reset.
        /// </summary>
        protected readonly object SyncObject = new object();

        private readonly ExpirationPolicy _Policy; 
        private Guid _AbsoluteExpirationTimerId = Guid.Empty;
        private Guid _SlidingExpirationTimerId = Guid.Empty;

        #endregion


        #region Construction

        /// <exception cref="System.ArgumentNullException"/>
        public ExpirationPolicyMonitor(ExpirationPolicy policy)
        {
            if (policy == null)
            {
                throw new ArgumentNullException("policy");
            }

            _Policy = policy;

            // A sliding timer is registered only when the policy sets one. Otherwise the id stays
            // Guid.Empty and ResetSlidingExpiration throws.
            if (policy.SlidingExpiration != ExpirationPolicy.NoSlidingExpiration)
            {
                _SlidingExpirationTimerId = SharedTimer.Default.Add(OnSlidingExpirationTimeoutInternal, null, policy.SlidingExpiration, SafeTimer.Infinite);
            }

            if (policy.AbsoluteExpiration != ExpirationPolicy.InfiniteAbsoluteExpiration)
            {
                // The due time is the distance from now to the absolute point in UTC. For example,
                // expiring at 12:05 UTC when it is 12:00 UTC gives five minutes.
                _AbsoluteExpirationTimerId = SharedTimer.Default.Add(OnAbsoluteExpirationTimeoutInternal, null, policy.AbsoluteExpiration.UtcDateTime.Subtract(DateTime.UtcNow), SafeTimer.Infinite);
            }
        }

        #endregion


        #region Public Methods

        /// <exception cref="System.InvalidOperationException"/>
        public void ResetSlidingExpiration()
        {
            EnsureNotDisposed();

            lock (SyncObject)
            {
                if (_SlidingExpirationTimerId == Guid.Empty)
                {
                    throw new InvalidOperationException("SlidingExpiration not specified");
                }

                // Restarts the sliding countdown at the full SlidingExpiration, measured from now.
                SharedTimer.Default.Change(_SlidingExpirationTimerId, _Policy.SlidingExpiration, SafeTimer.Infinite);
            }
        }

        #endregion


        #region Protected Methods

        private void OnSlidingExpirationTimeoutInternal(object state)
        {
            lock (SyncObject)
            {
                OnSlidingExpirationTimeout(state);
            }
        }

        protected virtual void OnSlidingExpirationTimeout(object state)
        {
            if (_Policy.SlidingExpirationCallback != null)
            {
                _Policy.SlidingExpirationCallback(_Policy);
            }
        }

        private void OnAbsoluteExpirationTimeoutInternal(object state)
        {
            lock (SyncObject)
            {
                OnAbsoluteExpirationTimeout(state);
            }
        }

        protected virtual void OnAbsoluteExpirationTimeout(object state)
        {
            Dispose();

            if (_Policy.AbsoluteExpirationCallback != null)
            {
                _Policy.AbsoluteExpirationCallback(_Policy);
            }
        }

        #endregion


        #region Disposable Implementation

        protected override void Dispose(bool disposing)
        {
            // Ids are not cleared after removal. The Guid.Empty checks only skip the kinds that
            // were never registered.
            if (_SlidingExpirationTimerId != Guid.Empty)
            {
                SharedTimer.Default.Remove(_SlidingExpirationTimerId);
            }

            if (_AbsoluteExpirationTimerId != Guid.Empty)
            {
                SharedTimer.Default.Remove(_AbsoluteExpirationTimerId);
            }
        }

        #endregion
    }
}
