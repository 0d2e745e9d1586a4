using System;
using System.Collections;
using System.Windows.Forms;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Exposes a drop-down button's DropDownItems to the base adapter through a NonInsertingList
    /// wrapper.
    /// </summary>
    internal class ToolStripDropDownButtonItemsAdapter : ItemsAdapterBase<ToolStripDropDownButton>
    {
        #region Fields
        /// <summary>
        /// Null whenever no component is attached. It is rebuilt each time the component changes.
        /// </summary>
        private IList _Items;
        #endregion

        #region Overrides of ItemsAdapterBase<ToolStripDropDownButton>

        /// <summary>
        /// Gets the collection of <see cref="ToolStripItem"/> contained in the associated
        /// <see cref="ToolStripDropDownButton"/>.
        /// </summary>
        /// <param name="control">The <see cref="ToolStripDropDownButton"/> from which to raise.</param>
        /// <returns>An <see cref="IList"/> that represents the collection contained in the
        /// <see cref="ToolStripDropDownButton"/>.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the <paramref name="control"/>
        /// is a <c>null</c> reference (Nothing in Visual Basic).</exception>
        protected override IList GetItems(ToolStripDropDownButton control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // Returns the list for the current component. The control argument is only checked for
            // null, and the result is null before any component is set.
            return _Items;
        }

        /// <summary>
        /// Invoked when the <see cref="IExtensibleProxy.Component"/> has changed.
        /// </summary>
        /// <param name="oldValue">The old <see cref="ToolStripDropDownButton"/>.</param>
        /// <param name="newValue">The new <see cref="ToolStripDropDownButton"/>.</param>
        protected override void OnComponentChanged(ToolStripDropDownButton oldValue, ToolStripDropDownButton newValue)
        {
            if (oldValue != null)
            {
                // Dropped first so that no stale list is returned when the new value is null.
                _Items = null;
            }

            if (newValue != null)
            {
                // Wraps the live DropDownItems collection, so changes made through the adapter
                // reach the button itself.
                _Items = new NonInsertingList(newValue.DropDownItems);
            }

            base.OnComponentChanged(oldValue, newValue);
        }
        #endregion
    }
}
