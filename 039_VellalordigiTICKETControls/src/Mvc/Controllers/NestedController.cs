/*
 * Base for viewless controllers owned by another controller. The owner comes from the constructor
 * or from IChildOf<IController>.SetParent, and both go through the virtual SetParent. Disposal
 * clears the owner in the same way unless the instance is an extension.
 */
using System;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Extensibility;

namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
    /// <summary>
    /// A controller without a view that belongs to an owning controller.
    /// </summary>
    public abstract class NestedController : ControllerBase, INestedController
    {
        /// <summary>
        /// Leaves Owner null until SetParent supplies one.
        /// </summary>
        protected NestedController()
        {
        }

        protected NestedController([NotNull] IController parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            SetParent(parent);
        }

        public IController Owner { get; private set; }

        void IChildOf<IController>.SetParent(IController parent)
        {
            SetParent(parent);
        }

        protected virtual void SetParent(IController parent)
        {
            Owner = parent;
        }

        protected override void Dispose(bool disposing)
        {
            // Clearing goes through the virtual SetParent, so overrides see null last; instances
            // ExtensionManager reports as extensions keep their owner.
            if (disposing && !ExtensionManager.IsExtension(this))
            {
                SetParent(null);
            }

            base.Dispose(disposing);
        }
    }
}
