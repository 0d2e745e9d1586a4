/*
 * A header presenter that also serves as an extensible object. It builds its extension collection
 * on first access, disposes that collection when it is disposed, and exposes the synchronization
 * context captured when it was constructed.
 */
using System;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Controls.Extensible
{
    public class ExtensibleHeaderPresenter : HeaderPresenter, ISynchronizable, IExtensibleObject<ExtensibleHeaderPresenter>
    {
        #region FIELDS

        private IExtensionCollection<ExtensibleHeaderPresenter> _Extensions;

        #endregion

        #region CONSTRUCTORS

        public ExtensibleHeaderPresenter()
        {
            // Whatever context the constructing thread has at this moment is kept for the object's
            // lifetime.
            Context = SynchronizationContext.Current;
        }

        #endregion

        #region PROPERTIES

        public IExtensionCollection<ExtensibleHeaderPresenter> Extensions
        {
            get
            {
                // Every read goes through EnsureExtensions, so callers never see the uninitialised
                // null field.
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
            // The disposed check runs first, before any collection is created or returned.
            this.EnsureNotDisposed();

            if (_Extensions == null)
            {
                _Extensions = new ExtensionCollection<ExtensibleHeaderPresenter>(this);
            }
        }

        #endregion

        #region FRAMEWORK-CUSTOMIZATION

        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // The field is handed over by ref so the helper may reset it, and only when
                // disposing is true.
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
