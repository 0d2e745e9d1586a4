/*
 * Holds a list of items and a selected item for a form controller and keeps the selection in step
 * with the view's selection. Derived classes create the view through TryCreateMultiCaptureView.
 * The sealed TryCreateView seeds that view with the current selection and subscribes to its change
 * event, and the sealed DestroyView unsubscribes. A selection change from either side goes through
 * SelectedItem, which raises SelectedItemChanged. No header, status-strip or tool-bar items are
 * created.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Modules.MultiCapture.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Modules.MultiCapture.Controllers
{
	/// <summary>
	/// A form listing the captures of a module (voice notes, fingerprints) with one selected; the
	/// list view's selection and SelectedItem follow each other.
	/// </summary>
	public abstract class MultiCaptureControllerBase<TItem, TView> : FormControllerBase<TView>, IMultiCaptureController<TItem>
		where TItem : class
		where TView : MultiCaptureViewBase
	{
		private readonly IList<TItem> _Items = new List<TItem>();
		/// <summary>
		/// Set by the parent constructor or by SetParent; with the parameterless constructor it
		/// stays null until SetParent runs.
		/// </summary>
		private IModule _Module;
		private TItem _SelectedItem;

		public event EventHandler<ValueChangedEventArgs<TItem>> SelectedItemChanged;

		protected MultiCaptureControllerBase()
		{
		}

		protected MultiCaptureControllerBase(IModule parent)
			: base(parent)
		{
			_Module = parent;
		}

		public IList<TItem> Items
		{
			get { return _Items; }
		}

		public IModule Module
		{
			get { return _Module; }
		}

		public TItem SelectedItem
		{
			get { return _SelectedItem; }
			set
			{
				var oldValue = _SelectedItem;
				// Reference comparison ends the round trip: a view change sets this property, the
				// view already holds the value, and nothing is written back or raised twice.
				if (!ReferenceEquals(oldValue, value))
				{
					_SelectedItem = value;
					TView view;
					if (TryGetExistingView(out view) && !ReferenceEquals(view.SelectedItem, value))
					{
						view.SelectedItem = value;
					}
					OnSelectedItemChanged(oldValue, value);
				}
			}
		}

		protected virtual void DestroyMultiCaptureView(TView value)
		{
			value.SelectedItemChanged -= OnViewSelectedItemChanged;
		}

		protected sealed override void DestroyView(TView value)
		{
			DestroyMultiCaptureView(value);
			base.DestroyView(value);
		}

		protected virtual void OnSelectedItemChanged(TItem oldValue, TItem newValue)
		{
			var eh = SelectedItemChanged;
			// Only the new value goes into the event args; oldValue is available to overrides.
			if (eh != null) eh(this, new ValueChangedEventArgs<TItem>(newValue));
		}

		protected virtual bool TryCreateMultiCaptureView(ViewContext context, out TView result)
		{
			result = null;
			return false;
		}

		protected override bool TryCreateHeader(ViewContext context, out Control result)
		{
			result = null;
			return false;
		}

		protected override bool TryCreateStatusStripItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			result = null;
			return false;
		}

		protected override bool TryCreateToolBarItems(ViewContext context, out IEnumerable<IVisualToolItem> result)
		{
			result = null;
			return false;
		}

		protected sealed override bool TryCreateView(ViewContext context, out TView result)
		{
			if (TryCreateMultiCaptureView(context, out result))
			{
				// The selection is seeded before subscribing, so setting it does not come back
				// through OnViewSelectedItemChanged.
				result.SelectedItem = _SelectedItem;
				result.SelectedItemChanged += OnViewSelectedItemChanged;
			}
			// An override that returns true but leaves result null still counts as no view.
			return result != null;
		}

		private void OnViewSelectedItemChanged(object sender, ValueChangedEventArgs e)
		{
			// A value that is not a TItem becomes null and clears the selection.
			SelectedItem = e.Value as TItem;
		}

		void IChildOf<IModule>.SetParent(IModule parent)
		{
			// The module is stored before the base parent is set, so Module is already current
			// during SetParent.
			_Module = parent;
			SetParent(parent);
		}
	}
}
