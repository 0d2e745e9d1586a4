/*
 * Holds one value and saves it after a delay, so that a burst of writes ends in one save. Write
 * stores the value under SyncRoot through OnWrite, then StartTimer marks the object dirty and arms
 * a one-shot timer. The timer callback calls OnSave with the latest Value and clears the dirty
 * flag. Flush forces that save early, and Dispose disposes the timer and saves any pending value.
 */
#region Namespaces

using System;
using System.Threading;

using Vellalor.digiTICKET.Utilities.Threading;

#endregion

namespace Vellalor.digiTICKET.Utilities.IO
{
    public abstract class DelayedObjectSave : Disposable
    {
        #region Fields

        private static readonly TimeSpan _DefaultDuration = TimeSpan.FromSeconds(5);
        private SafeTimer _SaveTimer;

        #endregion

        #region Properties

        /// <summary>
        /// When true, every write re-arms the timer, so the save comes only after SaveDelay passes
        /// with no further writes.
        /// </summary>
        protected abstract bool ResetTimerAfterEachWrite { get; }

        #endregion

        #region Methods

        protected abstract void OnSave(object value);

        #endregion

        #region Members

        private bool _IsDirty;
        public bool IsDirty
        {
            get { return _IsDirty; }
            private set { _IsDirty = value; }
        }

        private TimeSpan _SaveDelay;
        public TimeSpan SaveDelay
        {
            get { return _SaveDelay; }
            set { _SaveDelay = value; }
        }

        private object _SyncRoot;
        public object SyncRoot
        {
            get { return _SyncRoot; }
            private set { _SyncRoot = value; }
        }

        private object _Value;
        public object Value
        {
            get { return _Value; }
            protected set { _Value = value; }
        }

        #endregion

        #region Constructor

        protected DelayedObjectSave(TimeSpan saveDelay)
        {
            SaveDelay = saveDelay;
            SyncRoot = new object();
            _SaveTimer = new SafeTimer(OnTimerAlert, null);
        }

        /// <summary>
        /// A null syncRoot keeps the private lock object created by the chained constructor.
        /// </summary>
        protected DelayedObjectSave(TimeSpan saveDelay, object syncRoot)
            : this(saveDelay)
        {
            if (syncRoot != null)
            {
                SyncRoot = syncRoot;
            }
        }

        protected DelayedObjectSave()
            : this(_DefaultDuration)
        {
        }

        #endregion

        #region Methods

        #region Timer Functions

        protected void StartTimer()
        {
            if (SaveDelay > TimeSpan.Zero)
            {
                // While already dirty, the running timer is left alone unless the subclass asks
                // for resets: with a 5 second delay and writes at 0s and 3s, the save fires at 5s,
                // or at 8s when resetting.
                if (!IsDirty || ResetTimerAfterEachWrite)
                {
                    IsDirty = true;
                    _SaveTimer.StartSingle(SaveDelay);
                }
            }
            else
            {
                // A zero or negative delay saves at once on the caller's thread.
                OnTimerAlert(null);
            }
        }

        protected void StopTimer()
        {
            IsDirty = false;
            _SaveTimer.Stop();
        }

        #endregion

        #region Save Functions

        private void OnTimerAlert(object state)
        {
            if (!IsDisposed)
            {
                _SaveTimer.Stop();
                // Saving under SyncRoot keeps a concurrent Write from replacing Value during
                // OnSave.
                lock (SyncRoot)
                {
                    OnSave(Value);
                    IsDirty = false;
                }
            }
        }

        public void Flush()
        {
            if (IsDirty)
            {
                OnTimerAlert(null);
            }
        }

        #endregion

        #region Write Wrappers

        public virtual void Write(object value)
        {
            lock (SyncRoot)
            {
                OnWrite(value);
            }
            // StartTimer is called outside the lock.
            StartTimer();
        }

        protected virtual void OnWrite(object value)
        {
            Value = value;
        }

        #endregion

        #endregion

        #region IDisposable

        /// <summary>
        /// Preform cleanup specific to the deriving class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _SaveTimer.Dispose();
            _SaveTimer = null;

            // A value written but not yet saved is saved once during disposal; IsDirty is not
            // cleared here.
            if (IsDirty)
            {
                lock (SyncRoot)
                {
                    OnSave(Value);
                }
            }
        }

        #endregion
    }
}
