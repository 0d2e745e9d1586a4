using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Adapters
{
    /// <summary>
    /// Provides static helper methods for adding and removing <see cref="IListViewColumnsAdapter"/> 
    /// extensions to <see cref="ListView"/> components.
    /// </summary>
    public static class ListViewColumnsAdapter
    {
        /// <summary>
        /// Adds an <see cref="IListViewColumnsAdapter"/> extension to the specified
        /// <see cref="ListView"/> component.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> associated with this operation.</param>
        /// <returns>The <see cref="IListViewColumnsAdapter"/> extension which has been added to the <see cref="ListView"/>.</returns>
        public static IListViewColumnsAdapter AddColumnsAdapter(this ListView source)
        {
            return ExtensibleProxyManager.Add<ListViewColumnsAdapter<ListView>>(source);
        }
        /// <summary>
        /// Adds an <see cref="IListViewColumnsAdapter"/> extension to the specified
        /// <see cref="ListView"/> component.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> associate with this operation.</param>
        /// <param name="columns">An <see cref="IEnumerable{T}"/> of <see cref="IListViewColumn"/> to initialize the new 
        /// extension's <see cref="IListViewColumnsAdapter.Columns"/> property to be initialized to.</param>
        /// <returns>The <see cref="IListViewColumnsAdapter"/> extension which has been added to the <see cref="ListView"/>.</returns>
        public static IListViewColumnsAdapter AddColumnsAdapter(this ListView source, IEnumerable<IListViewColumn> columns)
        {
            IListViewColumnsAdapter result = AddColumnsAdapter(source);
            result.Columns = columns;
            return result;
        }
        /// <summary>
        /// Determines whether the specified list view has an <see cref="IListViewColumnsAdapter"/> extension.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> to check for the extension.</param>
        /// <returns>
        /// A value indicating whether the <see cref="ListView"/> has the extension
        /// </returns>
        public static bool ContainsColumnsAdapter(this ListView source)
        {
            return ExtensibleProxyManager.Contains<ListViewColumnsAdapter<ListView>>(source);
        }

        /// <summary>
        /// Removes the <see cref="IListViewColumnsAdapter"/> extension from the specified list view.
        /// </summary>
        /// <param name="source">The <see cref="ListView"/> with the extension to remove.</param>
        /// <returns>
        /// A value indicating whether the extension has been removed.
        /// </returns>
        public static bool RemoveColumnsAdapter(this ListView source)
        {
            return ExtensibleProxyManager.Remove<ListViewColumnsAdapter<ListView>>(source);
        }
    }
    /// <summary>
    /// Replaces the list view's column headers with headers built from Columns whenever the list or
    /// the attached control changes.
    /// </summary>
    internal class ListViewColumnsAdapter<TListView>
        : ProxyBehavior<TListView>,
        IListViewColumnsAdapter
        where TListView : ListView
    {
        private IEnumerable<IListViewColumn> _Columns;
        public IEnumerable<IListViewColumn> Columns
        {
            get
            {
                return _Columns;
            }
            set
            {
                // Only a new reference triggers a rebuild; changing the contents of the same
                // collection goes unnoticed.
                if (!ReferenceEquals(_Columns, value))
                {
                    var oldValue = _Columns;
                    _Columns = value;
                    OnColumnsChanged(oldValue, value);
                }
            }
        }
        protected virtual void OnColumnsChanged(IEnumerable<IListViewColumn> oldValue, IEnumerable<IListViewColumn> newValue)
        {
            // With no attached control there is nothing to rebuild; the columns are applied later
            // when a control is attached.
            if (AssociatedObject != null)
            {
                // Existing columns are always cleared, so setting Columns to null leaves the list
                // view with no columns.
                UnassignColumns(Component);

                if (newValue != null)
                {
                    AssignColumns(Component, newValue);
                }
            }
        }
        protected override void OnComponentChanged(TListView oldValue, TListView newValue)
        {
            base.OnComponentChanged(oldValue, newValue);

            // The control being detached loses every column this adapter added, including any
            // columns added by other code.
            if (oldValue != null)
            {
                UnassignColumns(oldValue);
            }

            if (newValue != null
                && Columns != null)
            {
                // The new control is cleared before the columns are added so that it never shows
                // duplicate headers.
                UnassignColumns(newValue);
                AssignColumns(newValue, Columns);
            }
        }
        private static void AssignColumns(TListView control, IEnumerable<IListViewColumn> columns)
        {
            foreach (var column in columns)
            {
                control.Columns.Add(GetColumnHeader(column));
            }
        }
        private static ColumnHeader GetColumnHeader(IListViewColumn value)
        {
            // Headers are created through the component provider rather than with new, and each
            // call produces a fresh header.
            var result = ComponentProvider.Default.CreateComponent<ColumnHeader>();
            result.ImageIndex = value.ImageIndex;
            result.Text = value.Text;
            result.TextAlign = value.TextAlign;
            result.Width = value.Width;
            return result;
        }



        private static void UnassignColumns(TListView control)
        {
            // Clear removes every header, not only those this adapter added.
            control.Columns.Clear();
        }
    }
}
