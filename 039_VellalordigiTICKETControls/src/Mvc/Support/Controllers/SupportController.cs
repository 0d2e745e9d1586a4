/*
 * Shows support pages in a form. When attached to an app, the controller makes that app its
 * parent. It builds a SupportView whose items are the support-page controllers found in its own
 * extension collection, which is created on first use. On close it destroys the view, and on
 * dispose it releases the extensions. It reports no header, status-strip or toolbar items, so the
 * view is created with nothing around it.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Support.Views;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Utilities.Attributes;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
	[IsValidIfExtensionsExist(typeof(ISupportController))]
	public class SupportController : FormControllerBase<SupportView>, ISupportController, IExtension<IApp>
    {
        #region Extensions

        /// <summary>
        /// Stays null until Extensions is first read, and is set back to null by Dispose.
        /// </summary>
        private IExtensionCollection<ISupportController> _Extensions;

        #endregion

        #region IExtensible<ISupportController> Members

        public IExtensionCollection<ISupportController> Extensions
        {
            get
            {
                EnsureExtensions();
                return _Extensions;
            }
        }

        #endregion

        #region IExtension<IApp> Members

        void IExtension<IApp>.Attach(IApp owner)
        {
            Attach(owner);
        }

        void IExtension<IApp>.Detach(IApp owner)
        {
            Detach(owner);
        }

        #endregion

        #region Pages

        public IEnumerable<ISupportPageController> Pages
        {
            // Keeps only those extensions that implement ISupportPageController. Reading this
            // creates the extension collection if it does not exist yet.
            get { return Extensions.FindAll<ISupportPageController>(); }
        }

        #endregion

        #region Virtuals

        protected virtual void Attach(IApp owner)
        {
            SetParent(owner);
        }

        protected override void OnClosed()
        {
            TryDestroyView();
            base.OnClosed();
        }

        protected override void DestroyView(SupportView value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // The view is unhooked from Pages and from its provider before the base class destroys
            // it.
            value.ItemsSource = null;
            value.ItemProvider = null;
            base.DestroyView(value);
        }

        protected virtual void Detach(IApp owner)
        {
            // The parent is cleared whatever owner is passed in.
            SetParent(null);
        }

        #endregion

        #region Methods

        private void EnsureExtensions()
        {
            // The disposed check runs on every read. The disposing check runs only when creating,
            // so during Dispose an existing collection can still be read but no new one is made.
            EnsureNotDisposed();
            if (_Extensions == null)
            {
                EnsureNotDisposing();
                _Extensions = ExtensionManager.CreateExtensions<ISupportController>(this);
            }
        }

        protected override bool TryCreateHeader(ViewContext context, out Control result)
        {
            result = null;
            return false;
        }

        protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            result = null;
            return false;
        }

        protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
        {
            result = null;
            return false;
        }

        protected override bool TryCreateView(ViewContext context, out SupportView result)
        {
            // Assigning Pages here creates the extensions while the view is being built.
            result = new SupportView(context)
                         {
                             ItemProvider = new SupportPageItemProvider(context),
                             ItemsSource = Pages
                         };
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The exchange takes the collection and clears the field in one step, so a second
                // Dispose finds null and the extensions are released only once.
                var extensions = Interlocked.Exchange(ref _Extensions, null);
                if (extensions != null)
                    ExtensionManager.DisposeExtensions(ref extensions);
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
