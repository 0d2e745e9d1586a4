/*
 * A vertical scroll bar that acts as an extensible object. The extension collection is created
 * lazily on first read, torn down during disposal, and paired with the synchronization context
 * captured at construction.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleVScrollBar : VScrollBar, ISynchronizable, IExtensibleObject<ExtensibleVScrollBar>
    {
        #region FIELDS

        private IExtensionCollection<ExtensibleVScrollBar> _Extensions;

        #endregion

        #region CONSTRUCTORS

        public ExtensibleVScrollBar()
        {
            // Only the context current on the constructing thread at this point is kept; nothing
            // refreshes it later.
            Context = SynchronizationContext.Current;
        }

        #endregion

        #region PROPERTIES

        public IExtensionCollection<ExtensibleVScrollBar> Extensions
        {
            get
            {
                // Creation is deferred to the first read, and every read repeats the disposed
                // check inside EnsureExtensions.
                EnsureExtensions();

                return _Extensions;
            }
        }

        #endregion

        #region NESTED-CLASSES

        #endregion

        #region INTRINSIC-FUNCTIONS

        private void EnsureExtensions()
        {
            this.EnsureNotDisposed();

            // Once created, the same collection is returned on every later read.
            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleVScrollBar>(this);
            }
        }

        #endregion

        #region FRAMEWORK-CUSTOMIZATION

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // By-ref passing lets the helper alter the field itself; finalizer-path calls with
                // disposing false skip this.
                Utilities.Extensibility.ExtensionManager.DisposeExtensions(ref _Extensions);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region INTERFACE-IMPLEMENTATIONS

        public SynchronizationContext Context { get; private set; }

        #endregion
    }
}
