/*
 * Keeps the pages of an input-elements controller in one collection and sums up their change
 * tracking, lock state and page events. The controller is held only weakly. Each page added
 * through OnCollectionChanged gets handlers that re-raise its IsChangedChanged and VisibleChanged
 * events as PageIsChangedChanged and PageVisibleChanged, with the page as the value. Bulk work
 * such as loading bound values, applying defaults or changing membership first calls
 * PreventExternalChanges on every page and ends with AllowExternalChanges. Disposal clears the
 * collection and resets every remaining page's binding source to null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	public class PageCollection : ChildCollection<PageCollection, Page>, IChangeTracking, IDisposable
	{
		private bool _IsDisposed;
		private bool _IsDisposing;
		private WeakValue<IInputElementsController> _WeakController;

		public event EventHandler<ValueChangedEventArgs<Page>> PageIsChangedChanged;
		public event EventHandler<ValueChangedEventArgs<Page>> PageVisibleChanged;

		internal IInputElementsController Controller { get { return _WeakController.Value; } }

		/// <summary>
		/// Reads true or false when every page agrees, null when pages differ, and false when there
		/// are no pages. Setting null leaves all pages unchanged.
		/// </summary>
		public bool? IsLocked
		{
			get { return GetSummaryValue(this.Select(x => x.IsLocked)); }
			set
			{
				if (value.HasValue)
				{
					this.ForEach(x => x.IsLocked = value.Value);
				}
			}
		}

		/// <summary>
		/// Both arguments are checked before anything is stored, so a null argument leaves no
		/// partly built collection.
		/// </summary>
		public PageCollection([NotNull] IInputElementsController controller, [NotNull] IEnumerable<Page> items)
		{
			if (controller == null)
			{
				throw new ArgumentNullException("controller");
			}
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}

			SetParent(this);
			_WeakController = new WeakValue<IInputElementsController>(controller);

			PagesAdd(items);
		}

		/// <summary>
		/// True as soon as any single page reports a change.
		/// </summary>
		public bool IsChanged
		{
			get { return this.Any(x => x.IsChanged); }
		}

		public void AcceptChanges()
		{
			foreach (Page page in this)
			{
				page.AcceptChanges();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal void AllowExternalChanges()
		{
			foreach (Page page in this)
			{
				page.AllowExternalChanges();
			}
		}

		/// <summary>
		/// Three separate passes make sure no page allows external changes again until every page
		/// has applied its default.
		/// </summary>
		internal void ApplyDefaultValue()
		{
			foreach (Page page in this)
			{
				page.PreventExternalChanges();
			}

			foreach (Page page in this)
			{
				page.ApplyDefaultValue();
			}

			foreach (Page page in this)
			{
				page.AllowExternalChanges();
			}
		}

		protected void EnsureNotDisposing()
		{
			if (_IsDisposing)
			{
				throw new InvalidOperationException(string.Format("Object '{0}' is in the process of being disposed", GetType().FriendlyName()));
			}
		}

		/// <summary>
		/// Uses the same three passes as ApplyDefaultValue, so every page has loaded its bound
		/// value before any page allows external changes.
		/// </summary>
		internal void LoadBoundValue()
		{
			foreach (Page page in this)
			{
				page.PreventExternalChanges();
			}

			foreach (Page page in this)
			{
				page.LoadBoundValue();
			}

			foreach (Page page in this)
			{
				page.AllowExternalChanges();
			}
		}

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			// Events that carry no item lists skip the blocking and hooking steps, but the base
			// handler still runs.
			if (eventArgs.OldItems != null || eventArgs.NewItems != null)
			{
				foreach (Page page in this)
				{
					page.PreventExternalChanges();
				}

				if (eventArgs.OldItems != null)
				{
					foreach (Page page in eventArgs.OldItems.Cast<Page>())
					{
						OnItemRemoved(page);
					}
				}

				if (eventArgs.NewItems != null)
				{
					foreach (Page page in eventArgs.NewItems.Cast<Page>())
					{
						OnItemAdded(page);
					}
				}

				foreach (Page page in this)
				{
					page.AllowExternalChanges();
				}
			}

			base.OnCollectionChanged(eventArgs);
		}

		private void OnItemAdded([NotNull] Page page)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}

			page.IsChangedChanged += OnPageIsChangedChanged;
			page.VisibleChanged += OnPageVisibleChanged;
		}

		private void OnItemRemoved([NotNull] Page page)
		{
			if (page == null)
			{
				throw new ArgumentNullException("page");
			}

			// The finally block makes sure the page allows external changes again even if
			// detaching it throws.
			page.PreventExternalChanges();
			try
			{
				page.IsChangedChanged -= OnPageIsChangedChanged;
				page.VisibleChanged -= OnPageVisibleChanged;
				page.SetBindingSource(null);
			}
			finally
			{
				page.AllowExternalChanges();
			}
		}

		private void OnPageIsChangedChanged(object sender, EventArgs e)
		{
			// The sender is cast to Page, so these handlers expect to be attached only to pages.
			OnPageIsChangedChanged(new ValueChangedEventArgs<Page>((Page)sender));
		}

		protected virtual void OnPageIsChangedChanged(ValueChangedEventArgs<Page> e)
		{
			EventHandler<ValueChangedEventArgs<Page>> eh = PageIsChangedChanged;
			if (eh != null)
			{
				eh(this, e);
			}
		}

		private void OnPageVisibleChanged(object sender, EventArgs e)
		{
			OnPageVisibleChanged(new ValueChangedEventArgs<Page>((Page)sender));
		}

		protected virtual void OnPageVisibleChanged(ValueChangedEventArgs<Page> e)
		{
			EventHandler<ValueChangedEventArgs<Page>> eh = PageVisibleChanged;
			if (eh != null)
			{
				eh(this, e);
			}
		}

		private void PagesAdd(IEnumerable<Page> items)
		{
			this.AddRange(items);
		}

		internal void PreventExternalChanges()
		{
			foreach (Page page in this)
			{
				page.PreventExternalChanges();
			}
		}

		internal void SetBindingSource(IModuleDataObject value)
		{
			foreach (Page page in this)
			{
				page.SetBindingSource(value);
			}
		}

		/// <summary>
		/// Pages are detached here, dropping their handlers and binding sources, before the base
		/// clears the items.
		/// </summary>
		protected override bool TryClearItems(out IEnumerable<Page> result)
		{
			if (ItemCount > 0)
			{
				foreach (Page page in this)
				{
					OnItemRemoved(page);
				}
			}
			return base.TryClearItems(out result);
		}

		/// <summary>
		/// The finalizer passes false, so it only sets the flags and does not touch the pages.
		/// </summary>
		~PageCollection()
		{
			Dispose(false);
		}

		protected void EnsureNotDisposed()
		{
			if (_IsDisposed)
			{
				throw new ObjectDisposedException(GetType().FriendlyName());
			}
		}

		/// <summary>
		/// The _IsDisposing flag turns a nested or repeated call into a no-op. The finally block
		/// marks the object disposed even if Clear throws.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (!_IsDisposing && !_IsDisposed)
			{
				_IsDisposing = true;
				try
				{
					if (disposing)
					{
						Clear();
						SetBindingSource(null);
					}
				}
				finally
				{
					_IsDisposed = true;
					_IsDisposing = false;
				}
			}
		}

		/// <summary>
		/// Returns the shared value, or null at the first disagreement. For example, true, true,
		/// false gives true, then true, then null on the third value and stops. An empty sequence
		/// keeps the starting false.
		/// </summary>
		private static bool? GetSummaryValue(IEnumerable<bool?> values)
		{
			bool? summaryValue = false;
			bool first = true;
			foreach (bool? value in values)
			{
				if (first)
				{
					summaryValue = value;
					first = false;
				}
				if (value != summaryValue)
				{
					summaryValue = default(bool?);
					break;
				}
			}

			return summaryValue;
		}
	}
}
