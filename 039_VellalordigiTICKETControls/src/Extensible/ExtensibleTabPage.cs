/*
 * A standard TabPage extended with a lazily built extension collection and the
 * SynchronizationContext that was current at construction. The first read of Extensions checks
 * that the page is not disposed and creates a collection bound to this page. Later reads return
 * the same instance until disposal, when ExtensionManager.DisposeExtensions receives the field by
 * reference.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleTabPage : TabPage, ISynchronizable, IExtensibleObject<ExtensibleTabPage>
    {

        #region Construction

        public ExtensibleTabPage()
        {
            Context = SynchronizationContext.Current;
        }

        #endregion

        #region Methods

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();

            // A null field means no extension has been requested yet, so the collection is created
            // only on demand.
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleTabPage>(this);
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

        #region IExtensibleObject<ExtensibleTabPage> Members
        private IExtensionCollection<ExtensibleTabPage> _Extensions;
        public IExtensionCollection<ExtensibleTabPage> Extensions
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
