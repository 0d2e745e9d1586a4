/*
 * A SplitContainer that carries extensions and keeps the synchronization context that was current
 * at construction. Extensions are created on first access with this container as owner. They are
 * disposed only when disposing is true, before the base class releases its own resources.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleSplitContainer : SplitContainer, ISynchronizable, IExtensibleObject<ExtensibleSplitContainer>
    {
        private IExtensionCollection<ExtensibleSplitContainer> _Extensions;

        private SynchronizationContext _Context;

        public ExtensibleSplitContainer()
        {
            Context = SynchronizationContext.Current;
        }

        // Properties
        public IExtensionCollection<ExtensibleSplitContainer> Extensions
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
            // The check runs on every read of Extensions, not only the first, so it also precedes
            // returning the cached collection.
            ControlExtends.EnsureNotDisposed(this);
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleSplitContainer>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Vellalor.digiTICKET.Utilities.Extensibility.ExtensionManager.DisposeExtensions(ref _Extensions);
            }
            base.Dispose(disposing);
        }
    }
}
