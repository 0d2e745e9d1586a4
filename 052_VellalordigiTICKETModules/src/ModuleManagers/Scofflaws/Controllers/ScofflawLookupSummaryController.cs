/*
 * Shows a scofflaw grid's summary columns and rows in a list view and keeps the selected row in
 * step between this controller and its view. TryCreateView builds the view, fills it from the grid
 * and subscribes to its selection event, and DestroyView later clears the view and unsubscribes. A
 * selection made in the view sets SelectedItem and opens a detail controller for that row. A
 * selection set in code is pushed to the view if one exists. The shared _SelectedItemState flag
 * stops either direction from echoing a change back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Providers;
using Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Binding;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.ModuleManagers.Scofflaws.Controllers
{
	public class ScofflawLookupSummaryController : FormControllerBase<ScofflawLookupSummaryView>
	{
		/// <summary>
		/// While _SelectedItemState is nonzero a selection change is in progress, and both handlers
		/// skip their work.
		/// </summary>
		private const int STATE_NONE			= 0;
		private const int STATE_CHANGE_FROM_VIEW	= 1;
		private const int STATE_CHANGE_FROM_PROPERTY	= 1;

		private readonly string				_Caption;
		private ScofflawGrid				_Grid;
		private ScofflawGridRow				_SelectedItem;
		private int					_SelectedItemState;

		public ScofflawGridRow SelectedItem
		{
			get{ return _SelectedItem; }
			set
			{
				// The comparison is by reference, so assigning the same row again raises no
				// change.
				if (!ReferenceEquals(_SelectedItem, value))
				{
					_SelectedItem = value;

					OnSelectedItemChanged(value);
				}
			}
		}

		public ScofflawLookupSummaryController([NotNull] string caption, [NotNull] ScofflawGrid grid)
		{
			if (caption == null)	throw new ArgumentNullException(nameof(caption));
			if (grid == null)	throw new ArgumentNullException(nameof(grid));

			_Caption	= caption;
			_Grid		= grid;
		}

		protected override void DestroyView(ScofflawLookupSummaryView value)
		{
			// Releases the view's data and unhooks the selection handler before the base teardown.
			value.ItemsSource	= null;
			value.ItemProvider	= null;
			value.ItemDecorator	= null;
			value.Columns		= null;
			value.SelectedItemChanged -= OnSelectedItemChanged;
			
			base.DestroyView(value);
		}
		private void OnSelectedItemChanged(ScofflawGridRow value)
		{
			// When a view-driven change is already in progress, the flag is set, so the value is
			// not written back to the view.
			if (Interlocked.CompareExchange(ref _SelectedItemState, STATE_CHANGE_FROM_PROPERTY, STATE_NONE) == STATE_NONE)
			{
				try
				{
					ScofflawLookupSummaryView target;
					
					if (TryGetExistingView(out target))
					{
						target.SelectedItem = value;
					}
				}
				finally
				{
					Interlocked.Exchange(ref _SelectedItemState, STATE_NONE);
				}
			}
		}
		private void OnSelectedItemChanged(object sender, ValueChangedEventArgs e)
		{
			// Example: the user picks a row, the flag is set, the setter's push to the view is
			// skipped, and then the detail is shown.
			if (Interlocked.CompareExchange(ref _SelectedItemState, STATE_CHANGE_FROM_VIEW, STATE_NONE) == STATE_NONE)
			{
				try
				{
					SelectedItem = e.Value as ScofflawGridRow;

					Exception error;
					
					TryDisplayDetail(SelectedItem, out error);
				}
				finally
				{
					Interlocked.Exchange(ref _SelectedItemState, STATE_NONE);
				}
			}
		}

		/// <summary>
		/// Creates no header, status strip items or toolbar items.
		/// </summary>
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
		protected override bool TryCreateView(ViewContext context, out ScofflawLookupSummaryView summary)
		{
			var view = new ScofflawLookupSummaryView(context);
			
			view.Caption = _Caption;
			// Only columns flagged as Summary are shown.
			view.Columns = _Grid.Columns.Where(x => x.Type.HasFlag(ScofflawGridColumnType.Summary));
			// Bindings are built for every grid column, not only the shown ones.
			view.ItemProvider = new ListViewDataBindingItemProvider(GetDataBindings(_Grid.Columns));
			view.ItemDecorator = new ScofflawItemDecorator();
			view.ItemsSource = _Grid.Rows;
			
			summary = view;
			
			summary.SelectedItemChanged += OnSelectedItemChanged;

			return true;
		}

		public static IEnumerable<IDataBinding> GetDataBindings(IReadOnlyList<ScofflawGridColumn> source)
		{
			if (source == null) throw new ArgumentNullException(nameof(source));

			// Columns with Index 0 and 3 give the paths "Cells[0]" and "Cells[3]".
			return source.Select(x => new DataBinding($"{nameof(ScofflawGridRow.Cells)}[{x.Index}]")).ToList();
		}
		
		protected bool TryDisplayDetail([CanBeNull] ScofflawGridRow value, out Exception error)
		{
			// A null row, such as a cleared selection, opens no detail and reports an
			// ArgumentNullException.
			if (value == null) { error = new ArgumentNullException(nameof(value)); return false; }

			bool result;

			// The detail controller is disposed once TryInvoke returns.
			using (var lookupView = new ScofflawLookupDetailController(_Grid, value))
			{
				object ignored;

				result = lookupView.TryInvoke(ViewContext.Empty, null, out error, out ignored);
			}

			return result;
		}
	}
}
