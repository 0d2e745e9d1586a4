using System;

namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers {
    /// <summary>
    /// Represents an invisible extension visual tool item, that acts as a placeholder for a tree of extension visual tool item
    /// controllers/views.
    /// </summary>
    internal class ExtensionPlaceholderVisualToolItem
        : PlaceholderVisualToolItemBase {
        /// <summary>
        /// Repeats the base rule: always hidden, and any visibility assignment throws
        /// NotSupportedException.
        /// </summary>
        public override Boolean Visible {
            get { return false; }
            set { throw new NotSupportedException(); }
        }

        public ExtensionPlaceholderVisualToolItem() { }
    }
}
