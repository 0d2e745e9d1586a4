namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    /// <summary>
    /// Represents an adapter that wraps a TabControl instance and provides it 
    /// with the proxy items interface.
    /// </summary>
    internal class TabControlItemsAdapter<TTabControl> : ItemsAdapterBase<TTabControl>
        where TTabControl : TabControl
    {
        #region Member Variables

        /// <summary>
        /// Holds the tab page collection of the current component, or null while none is attached.
        /// </summary>
        private IList _Items;

        #endregion

        #region Methods

        /// <summary>
        /// Gets the items of the component that is being adapted
        /// </summary>
        /// <param name="component">The component being extended with this adapter</param>
        /// <returns>The items associated with the component</returns>
        protected override IList GetItems( TTabControl component )
        {
            // Returns the cached list, not the argument's own pages, so it is only correct for the
            // component last passed to OnComponentChanged.
            if ( component == null ) throw new ArgumentNullException( "component" );
            return _Items;
        }

        /// <summary>
        /// The cache is updated before the base call so anything the base raises already sees the
        /// new component's items.
        /// </summary>
        protected override void OnComponentChanged( TTabControl oldValue, TTabControl newValue )
        {
            if ( oldValue != null )
            {
                _Items = null;
            }

            if ( newValue != null )
            {
                _Items = GetComponentItems( newValue );
            }

            base.OnComponentChanged( oldValue, newValue );
        }

        private static IList GetComponentItems( TTabControl component )
        {
            return component.TabPages;
        }

        #endregion
    }
}
