/*
 * A ButtonCF that records the synchronization context of the thread that constructs it. It also
 * holds an extension collection that is created on the first access to Extensions. Disposing the
 * button with disposing true hands the collection to ExtensionManager.DisposeExtensions before the
 * base disposal runs.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleButton : ButtonCF, ISynchronizable, IExtensibleObject<ExtensibleButton>
    {
        #region Constants and Fields

        private IExtensionCollection<ExtensibleButton> _Extensions;

        #endregion

        #region Construction

        public ExtensibleButton()
        {
            // SynchronizationContext.Current is null on a thread that has no context, so Context
            // stays null for a button built on such a thread.
            Context = SynchronizationContext.Current;
        }

        #endregion

        #region Methods

        private void EnsureExtensions()
        {
            // EnsureNotDisposed runs before any lazy creation, so a disposed button does not get a
            // new collection.
            this.EnsureNotDisposed();

            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleButton>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region IExtensibleObject<ExtensibleButton> Members

        public IExtensionCollection<ExtensibleButton> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        #endregion

        #region ISynchronizable Members

        public SynchronizationContext Context { get; private set; }

        #endregion
    }
}
