/*
 * Gives multi-capture form views a common surface by forwarding the item provider, items source,
 * selected item and its change event to three adapters that a subclass supplies. Each property
 * accessor checks for disposal before it touches its adapter, so use after dispose fails here
 * rather than inside the adapter.
 */
using System;
using System.Collections;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities.Adapters;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Modules.MultiCapture.Views
{
	public abstract class MultiCaptureViewBase :
		FormViewBase,
		INotifySelectedItemChanged
	{
		#region Abstract Properties

		/// <summary>
		/// These are read on every access rather than cached, so the subclass decides which adapter
		/// instances are used.
		/// </summary>
		protected abstract IItemProviderAdapter ItemProviderAdapter
			{ get; }
		protected abstract IItemsSourceAdapter ItemsSourceAdapter
			{ get; }
		protected abstract ISelectedItemAdapter SelectedItemAdapter
			{ get; }

		#endregion

		#region ItemProvider

		public IAssociatedItemProvider ItemProvider
		{
			get
			{
				this.EnsureNotDisposed();
				return ItemProviderAdapter.ItemProvider;
			}
			set
			{
				this.EnsureNotDisposed();
				ItemProviderAdapter.ItemProvider = value;
			}
		}

		#endregion

		#region ItemsSource

		public IEnumerable ItemsSource
		{
			get
			{
				this.EnsureNotDisposed();
				return ItemsSourceAdapter.ItemsSource;
			}
			set
			{
				this.EnsureNotDisposed();
				ItemsSourceAdapter.ItemsSource = value;
			}
		}

		#endregion

		#region SelectedItem

		public object SelectedItem
		{
			get
			{
				this.EnsureNotDisposed();
				return SelectedItemAdapter.SelectedItem;
			}
			set
			{
				this.EnsureNotDisposed();
				SelectedItemAdapter.SelectedItem = value;
			}
		}

		#endregion

		#region INotifySelectedItemChanged Members

		/// <summary>
		/// Handlers attach to the adapter's own event, with no disposal check. SelectedItemAdapter
		/// must return the same instance on each read, or removing a handler would miss the adapter
		/// it was added to.
		/// </summary>
		public event EventHandler<ValueChangedEventArgs> SelectedItemChanged
		{
			add { SelectedItemAdapter.SelectedItemChanged += value; }
			remove { SelectedItemAdapter.SelectedItemChanged -= value; }
		}

		#endregion

		#region Constructors

		protected MultiCaptureViewBase(
			[NotNull] ViewContext context)
			: base(context)
			{ }

		#endregion
	}
}
