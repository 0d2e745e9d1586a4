using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    internal class ToolStripItemsAdapter<TToolStrip> : ItemsAdapterBase<TToolStrip>
        where TToolStrip : ToolStrip
    {
        #region private Fields

        /// <summary>
        /// Holds a wrapper over the current tool strip's Items; it is null while no tool strip is
        /// attached.
        /// </summary>
        private System.Collections.IList _Items;

        #endregion

        /// <summary>
        /// Gets the ist of items for the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>
        /// The items.
        /// </returns>

        protected override System.Collections.IList GetItems(TToolStrip control)
        {
            if (control == null) throw new System.ArgumentNullException("control");

            // Returns the wrapper built for the attached tool strip, not the control argument's
            // own Items, and may be null if no tool strip has been attached.
            return _Items;
        }

        /// <summary>
        /// Called when current control or view changes.
        /// </summary>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>

        protected override void OnComponentChanged(TToolStrip oldValue, TToolStrip newValue)
        {
            if (oldValue != null)
            {
                _Items = null;
            }

            if (newValue != null)
            {
                // Wrapped because the adapter inserts items by index; the wrapper turns each
                // insert into removes and appends on the tool strip collection.
                _Items = new NonInsertingList(newValue.Items);
            }

            // The items list is swapped before the base runs, so base logic for the new tool strip
            // already sees the new list.
            base.OnComponentChanged(oldValue, newValue);
        }
    }
}
