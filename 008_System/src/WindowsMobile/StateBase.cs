/*
 * Defines the shared surface of a watchable state. Subclasses supply the comparison settings, the
 * current value, the application-launch operations and the hooks run when Changed handlers are
 * added or removed.
 */
namespace System.WindowsMobile
{
    using System;

    public abstract class StateBase : IDisposable, IApplicationLauncher
    {
        public abstract int BitMask { get; set; }

        public abstract StatusComparisonType ComparisonType { get; set; }

        public abstract object ComparisonValue { get; set; }

        public abstract object CurrentValue { get; set; }

        private event EventHandler<ChangeEventArgs> _Changed;

        /// <summary>
        /// The add accessor calls OnFirstChangedAdded before attaching the handler. The remove
        /// accessor calls OnLastChangedRemoved after detaching it.
        /// </summary>
        public event EventHandler<ChangeEventArgs> Changed
        {
            add
            {
                this.OnFirstChangedAdded();
                this._Changed += value;
            }
            remove
            {
                this._Changed -= value;
                this.OnLastChangedRemoved();
            }
        }

        protected StateBase()
        {
        }

        public abstract void DisableApplicationLauncher();
        /// <summary>
        /// Runs the subclass cleanup with disposing true and suppresses the finalizer, which
        /// otherwise calls it with false.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected abstract void Dispose(bool disposing);
        public abstract void EnableApplicationLauncher(string applicationLaunchId);
        public abstract void EnableApplicationLauncher(string applicationLaunchId, string applicationFileName);
        public abstract void EnableApplicationLauncher(string applicationLaunchId, string applicationFileName, string arguments);
        ~StateBase()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// Raises Changed with this object as sender; does nothing when no handler is attached.
        /// </summary>
        protected void OnChanged(ChangeEventArgs args)
        {
            if (this._Changed != null)
            {
                this._Changed(this, args);
            }
        }

        protected abstract void OnFirstChangedAdded();
        protected abstract void OnLastChangedRemoved();

        public abstract string ApplicationArguments { get; }

        public abstract string ApplicationLaunchId { get; }

        public abstract string ApplicationToLaunch { get; }
    }
}
