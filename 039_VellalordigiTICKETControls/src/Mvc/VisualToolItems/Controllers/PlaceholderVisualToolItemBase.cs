using System;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers {
    /// <summary>
    /// Represents an invisible visual tool item, that acts as a placeholder for a tree of visual tool item controllers/views.
    /// </summary>
    internal abstract class PlaceholderVisualToolItemBase
        : VisualToolItem, IPlaceholderVisualToolItem {
        /// <summary>
        /// A placeholder is never shown, so the getter is fixed at false and any attempt to set
        /// visibility throws, even setting it to false.
        /// </summary>
        public override Boolean Visible {
            get { return false; }
            set { throw new NotSupportedException(); }
        }

        protected PlaceholderVisualToolItemBase() { }
    }
}
