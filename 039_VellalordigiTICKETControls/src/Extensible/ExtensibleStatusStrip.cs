using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    /// <summary>
    /// Status strip that carries a lazily created extension collection and records the
    /// synchronization context of the thread that constructs it. Extensions are disposed before the
    /// base control is.
    /// </summary>
    [ExtensionWatermark]
    public class ExtensibleStatusStrip : StatusStrip, ISynchronizable, IExtensibleObject<ExtensibleStatusStrip>
    {
        #region Constructors

        public ExtensibleStatusStrip()
        {
            // Captured once here; it is null when the strip is built on a thread without a
            // synchronization context.
            Context = SynchronizationContext.Current;
        }

        #endregion
        #region IExtensionCollection

        private IExtensionCollection<ExtensibleStatusStrip> _Extensions;

        public IExtensionCollection<ExtensibleStatusStrip> Extensions
        {
            // The first access builds the collection, after checking that the strip is not
            // disposed.
            get { EnsureExtensions(); return _Extensions; }
        }

        #endregion
        #region ISynchronizationController

        public SynchronizationContext Context { get; private set; }

        #endregion
        #region Private Methods

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleStatusStrip>(this);
            }
        }

        #endregion
        #region Framework Methods

        protected override void Dispose(bool disposing)
        {
            // Disposes extensions through a ref so the helper can update the field, before the
            // base strip is disposed.
            ExtensionManager.DisposeExtensions(ref _Extensions);
            
            // Base Class
            base.Dispose(disposing);
        }

        #endregion
    }
}
