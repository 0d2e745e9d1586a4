using System;
using System.Collections;
using System.ComponentModel;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Base class for adapters that handle selected items.
    /// </summary>
    /// <typeparam name="TComponent">The type of the component to adapt.</typeparam>
    internal abstract class SelectedItemAdapterBase<TComponent> : SelectedAdapterBase<TComponent>, ISelectedItemAdapter where TComponent: IComponent
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the adapter.
        /// </summary>
        protected SelectedItemAdapterBase()
            : base(null)
        {
        }
        #endregion Constructors

        #region ISelectedItemAdapter
        ///<summary>
        ///Raised when an item is selected.
        ///</summary>
        public event EventHandler<ValueChangedEventArgs> SelectedItemChanged
        {
            // Handlers are attached to the base SelectedChanged event, so both names share one
            // subscriber list.
            add { SelectedChanged += value; }
            remove { SelectedChanged -= value; }
        }

        ///<summary>
        ///Gets or sets the equality comparer for items.
        ///</summary>
        public virtual IEqualityComparer ItemComparer
        {
            // A null field falls back to reference equality, so assigning null restores the
            // default comparer rather than leaving none.
            get { return _ItemComparer ?? ReferenceEqualsComparer.Default; }
            set { _ItemComparer = value; }
        }

        ///<summary>
        ///Gets or sets the selected item.
        ///</summary>
        public object SelectedItem
        {
            // Forwards to Selected without separate storage, so both properties always agree.
            get { return Selected; }
            set { Selected = value; }
        }
        #endregion ISelectedItemAdapter

        #region Overrides
        #region SelectedAdapterBase<TComponent>
        ///<summary>
        ///Gets the equality comparer for items.
        ///</summary>
        protected override IEqualityComparer Comparer
        {
            // The base class reads its comparer through this override, so an ItemComparer assigned
            // here or overridden in a derived adapter is used there as well.
            get { return ItemComparer; }
        }
        #endregion SelectedAdapterBase<TComponent>
        #endregion Overrides

        #region Properties
        private IEqualityComparer _ItemComparer;
        #endregion Properties
    }
}
