/*
 * Track bar that can carry extensions and remembers the synchronization context of its
 * constructing thread. The extension collection is built on the first read of Extensions and is
 * tied to this control. Every read first checks that the control is not disposed. Explicit
 * disposal releases the collection through ExtensionManager, and only then disposes the base track
 * bar.
 */
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleTrackBar : TrackBarCF, ISynchronizable, IExtensibleObject<ExtensibleTrackBar>
    {
        #region Fields
        private IExtensionCollection<ExtensibleTrackBar> _Extensions;
        #endregion

        #region Properties
        public IExtensionCollection<ExtensibleTrackBar> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        /// <summary>
        /// Assigned only in the constructor from SynchronizationContext.Current, so it may be null.
        /// </summary>
        public SynchronizationContext Context { get; private set; }
        #endregion

        #region Constructors
        public ExtensibleTrackBar()
        {
            Context = SynchronizationContext.Current;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reading Extensions after disposal fails here rather than creating or returning a
        /// collection.
        /// </summary>
        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleTrackBar>(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Runs only when disposing is true and before base.Dispose; passing by ref lets
                // ExtensionManager handle the field itself.
                ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
