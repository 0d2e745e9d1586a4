/*
 * A MenuStrip that can carry extensions and records the synchronization context of the thread that
 * built it. The extension collection is created on the first read of Extensions, owned by this
 * strip, and handed to ExtensionManager before the base control is disposed.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleMenuStrip : MenuStrip, ISynchronizable, IExtensibleObject<ExtensibleMenuStrip>
    {
        private IExtensionCollection<ExtensibleMenuStrip> _Extensions;

        private SynchronizationContext _Context;

        public ExtensibleMenuStrip()
        {
            // SynchronizationContext.Current is null when the constructing thread has none, and
            // Context then stays null.
            Context = SynchronizationContext.Current;
        }

        // Properties
        public IExtensionCollection<ExtensibleMenuStrip> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        public SynchronizationContext Context
        {
            get
            {
                return _Context;
            }
            private set
            {
                _Context = value;
            }
        }

        // Methods
        private void EnsureExtensions()
        {
            ControlExtends.EnsureNotDisposed(this);
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleMenuStrip>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // This runs whatever the value of disposing. The field is passed by ref so the helper
            // can replace it.
            Vellalor.digiTICKET.Utilities.Extensibility.ExtensionManager.DisposeExtensions(ref _Extensions);
            base.Dispose(disposing);
        }
    }
}
