/*
 * A form that carries a lazily created extension collection and remembers the synchronization
 * context that was current on the thread that constructed it. The collection is built the first
 * time Extensions is read and is disposed together with the form.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleForm : FormCF, ISynchronizable, IExtensibleObject<ExtensibleForm>
    {
        #region FIELDS

        private IExtensionCollection<ExtensibleForm> _Extensions;

        #endregion

        #region CONSTRUCTORS

        public ExtensibleForm()
        {
            // Captured once from the constructing thread; later changes to the current context are
            // not picked up.
            Context = SynchronizationContext.Current;
        }

        #endregion

        #region PROPERTIES

        public IExtensionCollection<ExtensibleForm> Extensions
        {
            get
            {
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
            // This check runs on every read of Extensions, not just the first, before the
            // collection is created or returned.
            this.EnsureNotDisposed();

            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleForm>(this);
            }
        }

        #endregion

        #region FRAMEWORK-CUSTOMIZATION

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Passed by ref so the helper can clear or replace the field, and done only on the
                // managed-dispose path.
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
