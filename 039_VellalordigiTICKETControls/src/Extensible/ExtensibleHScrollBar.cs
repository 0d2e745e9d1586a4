/*
 * Horizontal scroll bar that can carry extensions and keeps the synchronization context of the
 * thread that constructed it. The extension collection is created on the first read of Extensions
 * and is bound to this control. Each read first checks that the control is not disposed. When the
 * control is disposed with disposing true, the collection goes to ExtensionManager before the base
 * control is disposed.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleHScrollBar : HScrollBar, ISynchronizable, IExtensibleObject<ExtensibleHScrollBar>
    {
        #region Fields
        private IExtensionCollection<ExtensibleHScrollBar> _Extensions;

        public IExtensionCollection<ExtensibleHScrollBar> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        /// <summary>
        /// Read once from SynchronizationContext.Current in the constructor and never reassigned,
        /// so it reflects the constructing thread and can be null.
        /// </summary>
        public SynchronizationContext Context { get; private set; }
        #endregion

        #region Constructors
        public ExtensibleHScrollBar()
        {
            Context = SynchronizationContext.Current;
        }
        #endregion

        #region Methods
        /// <summary>
        /// EnsureNotDisposed runs on every read, before the null test, so reading Extensions after
        /// disposal fails even if the collection already exists.
        /// </summary>
        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleHScrollBar>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only for explicit disposal and before base.Dispose, so extensions are
                // released while the control itself is not yet disposed. The field is passed by
                // ref, so ExtensionManager can act on the field itself.
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
