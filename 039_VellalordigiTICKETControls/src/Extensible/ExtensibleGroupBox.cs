/*
 * A GroupBoxCF carrying a lazily created extension collection and the synchronization context that
 * was current when it was constructed, as ISynchronizable and IExtensibleObject require. The
 * collection is built on the first read of Extensions, after EnsureNotDisposed. On explicit
 * disposal the field is passed by reference to ExtensionManager.DisposeExtensions.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleGroupBox : GroupBoxCF, ISynchronizable, IExtensibleObject<ExtensibleGroupBox>
    {

        #region Construction

        public ExtensibleGroupBox()
        {
            Context = SynchronizationContext.Current;
        }

        #endregion

        #region Methods

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();

            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleGroupBox>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only for explicit disposal. The finalizer path (disposing false) skips the
                // managed extensions and goes straight to the base.
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region IExtensibleObject<ExtensibleGroupBox> Members
        private IExtensionCollection<ExtensibleGroupBox> _Extensions;
        public IExtensionCollection<ExtensibleGroupBox> Extensions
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
