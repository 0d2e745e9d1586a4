/*
 * A check box that carries an extension collection and the synchronization context of the thread
 * that created it. The collection is created lazily on first access of Extensions. It is disposed
 * along with the control only when Dispose is called with disposing set.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;

using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleCheckBox : CheckBoxCF, ISynchronizable, IExtensibleObject<ExtensibleCheckBox>
    {
        private IExtensionCollection<ExtensibleCheckBox> _Extensions;

        public ExtensibleCheckBox()
        {
            // Captured once at construction; null when the creating thread has no synchronization
            // context installed.
            Context = SynchronizationContext.Current;
        }

        public IExtensionCollection<ExtensibleCheckBox> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        public SynchronizationContext Context { get; private set; }

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleCheckBox>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only on explicit disposal; a call with disposing false leaves the collection
                // alone.
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }
    }
}
