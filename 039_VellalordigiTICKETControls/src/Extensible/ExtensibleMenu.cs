/*
 * A Windows Forms Menu that can hold WCF-style extensions and marshal calls to the UI thread. The
 * extension collection is created lazily on first access and owned by the menu. Dispose empties
 * it, and after that any access to Extensions throws ObjectDisposedException. InvokeRequired asks
 * the owning form when the menu sits in a MainMenu attached to a form, and otherwise falls back to
 * UiThread. Invoke always runs through UiThread's synchronization context.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Controls.Extensible {
    public class ExtensibleMenu : System.Windows.Forms.Menu, ISynchronizable, System.ServiceModel.IExtensibleObject<ExtensibleMenu> {
        private System.ServiceModel.IExtensionCollection<ExtensibleMenu> _Extensions;
        private bool _IsDisposed;
        private SynchronizationContext _Context;

        public bool InvokeRequired { get { return GetInvokeRequired(this); } }

        protected bool IsDisposed { get { return _IsDisposed; } set { _IsDisposed = value; } }

        public ExtensibleMenu() 
			: base(new MenuItem[0]) {
            // Captures the constructing thread's context; this is null when that thread has none
            // installed.
            Context = SynchronizationContext.Current;
        }

        public System.ServiceModel.IExtensionCollection<ExtensibleMenu> Extensions {
            get {
                EnsureExtensions();
                return _Extensions;
            }
        }

        public SynchronizationContext Context { get { return _Context; } private set { _Context = value; } }

        /// <summary>
        /// Guards against disposed use first, then creates the collection once, with this menu as
        /// its owner.
        /// </summary>
        private void EnsureExtensions() {
            EnsureNotDisposed();
            if (_Extensions == null) {
                _Extensions = new System.ServiceModel.ExtensionCollection<ExtensibleMenu>(this);
            }
        }

        public object Invoke(Delegate method, params object[] args) {
            return Invoke(this, method, args);
        }

        protected void EnsureNotDisposed() {
            if (IsDisposed) {
                throw new ObjectDisposedException(GetType().FriendlyName());
            }
        }

        protected override void Dispose(bool disposing) {
            // Extensions are emptied before the base dispose runs, while the menu is still intact.
            if (_Extensions != null) {
                _Extensions.Clear();
                _Extensions = null;
            }
            base.Dispose(disposing);
            // Set only after the base dispose, so any later Extensions access goes through
            // EnsureNotDisposed and throws.
            IsDisposed = true;
        }

        #region Statics
        internal static bool GetInvokeRequired(Menu source) {
            if (source == null) { throw new ArgumentNullException("source"); }
            bool result;
            Form sourceForm;
            if (TryGetOwnerForm(source, out sourceForm)) {
				result = sourceForm.InvokeRequired;
            } else {
                result = UiThread.InvokeRequired;
            }
            return result;
        }

        internal static object Invoke(Menu source, Delegate method, params object[] args) {
            // The source argument plays no part; the delegate always runs synchronously on
            // UiThread's context.
            return UiThread.SynchronizationContext.InvokeSync(method, args);
        }

        /// <summary>
        /// Returns false when the menu belongs to no MainMenu, for example a context menu, or when
        /// the MainMenu is not on a form.
        /// </summary>
        internal static bool TryGetOwnerForm(Menu menu, out Form result) {
			result = null;
			var mainMenu = menu.GetMainMenu();
			if (mainMenu != null) {
				result = mainMenu.GetForm();
			}
			return result != null;
        }
    	#endregion
    }
}
