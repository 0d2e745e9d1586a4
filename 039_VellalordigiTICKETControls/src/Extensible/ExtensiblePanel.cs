/*
 * A PanelBase subclass that exposes extensions and a synchronization context in the same way as
 * the other extensible controls. Extensions creates the collection, bound to this panel, on first
 * use. Dispose(true) releases it through ExtensionManager before the base disposal.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensiblePanel : PanelBase, ISynchronizable, IExtensibleObject<ExtensiblePanel>

    {
        #region Constants and Fields

        private IExtensionCollection<ExtensiblePanel> _Extensions;

        #endregion

        #region Construction

        public ExtensiblePanel()
        {
            // Captured once at construction. It stays null when the panel is built on a thread
            // with no current context.
            Context = SynchronizationContext.Current;
        }

        #endregion

        #region Methods

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();

            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensiblePanel>(this);
            }
        }

        /// <summary>
        /// Extensions are disposed first, then the base disposal of the panel itself runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region IExtensibleObject<ExtensiblePanel> Members

        public IExtensionCollection<ExtensiblePanel> Extensions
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
