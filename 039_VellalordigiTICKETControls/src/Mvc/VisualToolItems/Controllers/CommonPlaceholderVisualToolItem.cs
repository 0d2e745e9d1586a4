namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers
{
    using System;

    ///<summary>Represents a light toolStrip controller.</summary>
    internal class CommonPlaceholderVisualToolItem : PlaceholderVisualToolItemBase
    {
        #region Public Properties

        /// <summary>Gets or sets a value indicating whether this item is visible in the toolstrip.</summary>
        /// <returns>true if the item is visible to the user; otherwise, false.</returns>
        public override bool Visible
        {
            get
            {
                // This placeholder is never shown; setting Visible always throws, so callers must
                // not try to toggle it.
                return false;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion
    }
}
