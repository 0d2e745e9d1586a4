/*
 * Progress bar that can carry extensions and records the synchronization context current when it
 * was constructed. The extension collection is not built until Extensions is first read, and each
 * read refuses access once the control is disposed. Explicit disposal releases the collection
 * through ExtensionManager before the base progress bar disposes itself.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleProgressBar : ProgressBarCF, ISynchronizable, IExtensibleObject<ExtensibleProgressBar>
    {
        #region Fields
        private IExtensionCollection<ExtensibleProgressBar> _Extensions;
        #endregion

        #region Properties
        public IExtensionCollection<ExtensibleProgressBar> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        /// <summary>
        /// Set only in the constructor from SynchronizationContext.Current; it stays null if that
        /// thread had no context.
        /// </summary>
        public SynchronizationContext Context { get; private set; }
        #endregion

        #region Constructors
        public ExtensibleProgressBar()
        {
            Context = SynchronizationContext.Current;
        }
        #endregion

        #region Methods
        /// <summary>
        /// The control is checked for disposal on every call, and the collection is created only on
        /// the first call; later calls reuse it.
        /// </summary>
        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleProgressBar>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Skipped when disposing is false, so this code never touches the collection from
                // the finalizer path. The field is passed by ref so that ExtensionManager can act
                // on it.
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
