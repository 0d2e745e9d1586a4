/*
 * Runs a lookup dialog in which the user types text, picks a matching ordinance and adds it as a
 * violation through the owning violations controller. Text typed in the view flows into
 * SearchText, which starts or cancels a one-shot timer. When the timer fires, the callback filters
 * the module's valid ordinances by case-insensitive substring and pushes the matches to the
 * dialog's list. Selection is stored on the owner's SelectedOrdinance, and its change event
 * updates the view and enables or disables the Add command. Pairs of interlocked 0/1 flags stop
 * each view-to-controller or controller-to-view update from echoing back.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.ConfigurationSettings;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Controls.Providers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;

#endregion

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup.Controllers
{
	public sealed class ViolationLookupController : FormControllerBase<ViolationLookupDialog>
	{
		#region Static Fields/Constants

		private const string VIEW_CAPTION = "Statute Lookup";

		/// <summary>
		/// Delay between a qualifying text change and the search, so filtering runs on the timer
		/// callback rather than directly in the change handler.
		/// </summary>
		private static readonly TimeSpan _SearchTimerDelay = TimeSpan.FromMilliseconds(500);

		#endregion

		#region Fields/Constants

		private SynchronizedCommandDictionary<CommandType> _Commands;

		private IEnumerable<IOrdinance> _SearchResults;

		/// <summary>
		/// Holds 1 while the controller writes SearchText into the view, so the view's resulting
		/// SearchTextChanged event is ignored.
		/// </summary>
		private int _SearchTextChangedByControllerState;

		/// <summary>
		/// Holds 1 while a view event is being applied to SearchText, which makes
		/// OnSearchTextChanged(string) start or cancel the search instead of writing the text back
		/// to the view.
		/// </summary>
		private int _SearchTextChangedByViewState;

		private SafeTimer _SearchTimer;

		/// <summary>
		/// Holds 1 while the controller pushes a selection into the view, so the view's
		/// SelectedItemChanged echo is dropped.
		/// </summary>
		private int _SelectedItemChangedFromControllerState;

		/// <summary>
		/// Holds 1 while a view selection is being written to the owner, so
		/// OnSelectedOrdinanceChanged does not set it back on the view.
		/// </summary>
		private int _SelectedItemChangedFromViewState;

		private IAssociatedItemProvider<IInputInfo, IViolationProperty> _ViolationPropertyItemProvider;

		private ILayoutProvider<IViolationProperty> _ViolationPropertyLayoutProvider;

		public int MinSearchTextLength
		{
			get { return _MinSearchTextLength; }

			set
			{
				if (_MinSearchTextLength == value)
				{
					return;
				}

				var oldValue = _MinSearchTextLength;

				_MinSearchTextLength = value;

				OnMinSearchTextLengthChanged(oldValue, value);
			}
		}

		/// <summary>
		/// Default only; TryCreateView replaces it with the configured minimum each time a view is
		/// created.
		/// </summary>
		private int _MinSearchTextLength = 3;

		private ITicketModule Module
		{
			get { return ViolationsController.Module; }
		}

		public IEnumerable<IOrdinance> SearchResults
		{
			get { return _SearchResults; }

			set
			{
				// Assigning a result set that EnumerableComparer treats as equal leaves the view's
				// ItemsSource untouched.
				if (EnumerableComparer.IsEqual(_SearchResults, value))
				{
					return;
				}

				_SearchResults = value;

				OnSearchResultsChanged(value);
			}
		}

		public string SearchText
		{
			get { return _SearchText; }

			set
			{
				if (_SearchText == value)
				{
					return;
				}

				_SearchText = value;

				OnSearchTextChanged(value);
			}
		}

		private string _SearchText = string.Empty;

		private SafeTimer SearchTimer
		{
			get
			{
				// The timer is created lazily on first use.
				EnsureSearchTimer();

				return _SearchTimer;
			}
		}

		/// <summary>
		/// The selection lives on the owning controller, and this controller reacts to it through
		/// the owner's SelectedOrdinanceChanged event.
		/// </summary>
		public IOrdinance SelectedOrdinance
		{
			get { return ViolationsController.SelectedOrdinance; }

			set { ViolationsController.SelectedOrdinance = value; }
		}

		private IEnumerable<IOrdinance> ValidOrdinances
		{
			get { return Module.ValidOrdinances; }
		}

		public IAssociatedItemProvider<IInputInfo, IViolationProperty> ViolationPropertyItemProvider
		{
			get { return _ViolationPropertyItemProvider; }

			set
			{
				if (ReferenceEquals(_ViolationPropertyItemProvider, value))
				{
					return;
				}

				_ViolationPropertyItemProvider = value;

				OnViolationPropertyItemProviderChanged(value);
			}
		}

		public ILayoutProvider<IViolationProperty> ViolationPropertyLayoutProvider
		{
			get { return _ViolationPropertyLayoutProvider; }

			set
			{
				if (ReferenceEquals(_ViolationPropertyLayoutProvider, value))
				{
					return;
				}

				_ViolationPropertyLayoutProvider = value;

				OnViolationPropertyLayoutProviderChanged(value);
			}
		}

		private IViolationsController ViolationsController
		{
			// Owner is the violations controller that the constructor passes to the base class.
			get { return (IViolationsController)Owner; }
		}

		#endregion

		#region Constructors/Destructors

		internal ViolationLookupController([NotNull] IViolationsController violationsController) :
			base(violationsController)
		{
			// Unsubscribed in Dispose so the owner does not keep calling into a disposed
			// controller.
			ViolationsController.SelectedOrdinanceChanged += OnSelectedOrdinanceChanged;

			// Commands are built from factories; the Add command's enabled state is later driven
			// by OnSelectedOrdinanceChanged according to whether an ordinance is selected.
			_Commands = new SynchronizedCommandDictionary<CommandType>
			            {
			            			{ CommandType.Add, () => new EnableableCommand(Add, false) },
			            			{ CommandType.Close, () => new DelegateCommand(CheckClose) }
			            };
		}

		#endregion

		#region Methods/Operators

		private void Add()
		{
			try
			{
				if (SelectedOrdinance == null)
				{
					// The validation failure is caught below and reported through ExceptionHandler
					// like any other failure.
					throw new ValidationException("You must first select an item from the list above.");
				}

				ViolationsController.AddSelectedViolation();

				MessageHandler.ShowInfo("Ticket successfully added.", "Ticket Added");

				// Clearing both selections after a successful add disables Add again through the
				// selection change handler and lets the user pick the next statute.
				ViolationsController.SelectedViolation = null;
				SelectedOrdinance = null;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		///   Perform cleanup before view is destroyed.
		/// </summary>
		protected override void DestroyView(ViolationLookupDialog value)
		{
			// Unhooks what TryCreateView attached and drops the view's references to data and
			// commands.
			value.SearchTextChanged -= OnSearchTextChanged;
			value.SelectedItemChanged -= OnSelectedItemChanged;

			value.CancelCommand = null;
			value.AddCommand = null;

			value.ViolationProperties = null;
			value.ViolationPropertyLayoutProvider = null;
			value.ItemsSource = null;
			value.ListViewItemProvider = null;
			value.Columns = null;

			base.DestroyView(value);
		}

		private void EnsureSearchTimer()
		{
			EnsureNotDisposed();

			if (_SearchTimer == null)
			{
				// This check only applies when a new timer would be created.
				EnsureNotDisposing();

				_SearchTimer = new SafeTimer(OnSearchTimerAlert, null);
			}
		}

		private bool IsMatch(IOrdinance value)
		{
			// Matches when either the description or the name contains the search text, ignoring
			// case; for example, "spd" matches a name containing "SPD".
			return value.Description.Contains(_SearchText, StringComparison.OrdinalIgnoreCase) ||
			       value.Name.Contains(_SearchText, StringComparison.OrdinalIgnoreCase);
		}

		protected override void OnClosing(object result, DialogResult dialogResult)
		{
			// Clears the selection so the next opening of the dialog starts with nothing selected.
			ViolationsController.SelectedOrdinance = null;

			base.OnClosing(result, dialogResult);
		}

		private void OnMinSearchTextLengthChanged(int oldValue, int newValue)
		{
			var searchTextLength = _SearchText.Length;

			if (searchTextLength > newValue)
			{
				if (searchTextLength <= oldValue)
				{
					SearchCancel();
				}
			}
			else if (newValue > 0)
			{
				if (searchTextLength > oldValue)
				{
					SearchStart();
				}
			}
		}

		private void OnSearchResultsChanged(IEnumerable<IOrdinance> value)
		{
			ViolationLookupDialog view;

			if (TryGetExistingView(out view))
			{
				view.ItemsSource = value;
			}
		}

		private void OnSearchTextChanged(string value)
		{
			// With comparand and new value both 1, this only reads the flag; 1 means the change
			// came from the view. With a minimum of 3, "sp" cancels the search and "spe" starts
			// it, while a minimum of 0 or less starts nothing.
			if (Interlocked.CompareExchange(ref _SearchTextChangedByViewState, 1, 1) == 1)
			{
				if (_MinSearchTextLength > 0)
				{
					if (_MinSearchTextLength > value.Length)
					{
						SearchCancel();
					}
					else
					{
						SearchStart();
					}
				}
			}
			else
			{
				ViolationLookupDialog view;

				// The change came from code, so it is pushed to the view with the controller flag
				// set and the view's echoed event is dropped.
				if (TryGetExistingView(out view) && Interlocked.CompareExchange(ref _SearchTextChangedByControllerState, 1, 0) == 0)
				{
					try
					{
						view.SearchText = value;
					}
					finally
					{
						Interlocked.Exchange(ref _SearchTextChangedByControllerState, 0);
					}
				}
			}
		}

		private void OnSearchTextChanged(object sender, ValueChangedEventArgs<string> e)
		{
			// The first exchange only reads the controller flag; the second claims the view flag,
			// so nested or echoed events skip the update.
			if (Interlocked.CompareExchange(ref _SearchTextChangedByControllerState, 0, 0) == 0 &&
			    Interlocked.CompareExchange(ref _SearchTextChangedByViewState, 1, 0) == 0)
			{
				try
				{
					SearchText = e.Value;
				}
				finally
				{
					Interlocked.Exchange(ref _SearchTextChangedByViewState, 0);
				}
			}
		}

		private void OnSearchTimerAlert(object state)
		{
			// Results stay null when the text is too short, no ordinances exist or nothing
			// matches, so the view gets null rather than an empty array.
			IEnumerable<IOrdinance> searchResults = null;

			// The length is checked again because the text may have changed after the timer was
			// started.
			if ((_MinSearchTextLength <= _SearchText.Length) &&
				(ValidOrdinances != null))
			{
				var matches = ValidOrdinances.Where(IsMatch).ToArray();

				if (matches.Length > 0)
				{
					searchResults = matches;
				}
			}

			SearchResults = searchResults;
		}

		private void OnSelectedItemChanged(object sender, ValueChangedEventArgs e)
		{
			if ((Interlocked.CompareExchange(ref _SelectedItemChangedFromControllerState, 0, 0) == 0) &&
			    (Interlocked.CompareExchange(ref _SelectedItemChangedFromViewState, 1, 0) == 0))
			{
				try
				{
					// An item that is not an IOrdinance clears the selection.
					SelectedOrdinance = e.Value as IOrdinance;
				}
				finally
				{
					Interlocked.Exchange(ref _SelectedItemChangedFromViewState, 0);
				}
			}
		}

		private void OnSelectedOrdinanceChanged(object sender, ValueChangedEventArgs<IOrdinance> e)
		{
			ViolationLookupDialog view;

			if (TryGetExistingView(out view) &&
			    (Interlocked.CompareExchange(ref _SelectedItemChangedFromViewState, 0, 0) == 0) &&
			    (Interlocked.CompareExchange(ref _SelectedItemChangedFromControllerState, 1, 0) == 0))
			{
				try
				{
					view.SelectedItem = e.Value;
				}
				finally
				{
					Interlocked.Exchange(ref _SelectedItemChangedFromControllerState, 0);
				}
			}

			// Runs outside the guard, so Add follows the selection even when the change came from
			// the view or no view exists.
			_Commands.GetActual<EnableableCommand>(CommandType.Add).IsEnabled = (e.Value != null);
		}

		private void OnViolationPropertyItemProviderChanged(IAssociatedItemProvider<IInputInfo, IViolationProperty> value)
		{
			ViolationLookupDialog view;

			if (TryGetExistingView(out view))
			{
				// Rebuilds the property editors from the owner's violation-specific inputs through
				// the new provider.
				view.ViolationProperties = CreateViolationProperties(ViolationsController.ViolationSpecificInputs, value);
			}
		}

		private void OnViolationPropertyLayoutProviderChanged(ILayoutProvider<IViolationProperty> value)
		{
			ViolationLookupDialog view;

			if (TryGetExistingView(out view))
			{
				view.ViolationPropertyLayoutProvider = value;
			}
		}

		private void SearchCancel()
		{
			// Stopping the timer and clearing results prevents a pending search from filling the
			// list after the text became too short.
			SearchTimer.Stop();
			SearchResults = null;
		}

		private void SearchStart()
		{
			// With no valid ordinances no search is scheduled, and existing results are left as
			// they are.
			if (ValidOrdinances != null)
			{
				SearchTimer.StartSingle(_SearchTimerDelay);
			}
		}

		public void Show()
		{
			Control owner;

			// The dialog is placed over the module's view when one exists; otherwise it opens with
			// an empty context.
			var context = Module.TryGetExistingView(out owner) ? ViewContext.FromOwner(owner) : ViewContext.Empty;
			Exception ex;
			object value;
			// A failed invoke is reported only when it returned an exception.
			if (!TryInvoke(context, null, out ex, out value) && (ex != null))
			{
				ExceptionHandler.Handle(ex);
			}
		}

		protected override bool TryCreateHeader(ViewContext context, out Control result)
		{
			// This dialog has no header, status strip items or toolbar items.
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

		protected override bool TryCreateView(ViewContext context, out ViolationLookupDialog result)
		{
			// The view is filled from the controller's current state, so a reopened dialog shows
			// the last search text and results.
			var view = new ViolationLookupDialog(context)
			           {
			           			Caption = VIEW_CAPTION,
			           			Columns = ColumnSettings.AsListViewColumns(),
			           			SelectedItem = null,
			           			SearchText = _SearchText,
			           			ListViewItemProvider = new ListViewDataBindingItemProvider(ColumnSettings.AsDataBindings()),
			           			ItemsSource = _SearchResults,
			           			ViolationPropertyLayoutProvider = ViolationPropertyLayoutProvider,
			           			ViolationProperties = CreateViolationProperties(ViolationsController.ViolationSpecificInputs, ViolationPropertyItemProvider),
			           			AddCommand = _Commands[CommandType.Add],
			           			CancelCommand = _Commands[CommandType.Close]
			           };

			// Setting this runs OnMinSearchTextLengthChanged, which can start or cancel a search.
			MinSearchTextLength = Current.ClientShared.Ticket.TicketLookup.MinSearchTextLength;

			ViolationsController.ViolationSpecificInputs.ResetValue();

			view.SelectedItemChanged += OnSelectedItemChanged;
			view.SearchTextChanged += OnSearchTextChanged;

			result = view;

			return true;
		}

		protected override void Dispose(bool disposing)
		{
			_SearchResults = null;

			if (disposing)
			{
				// Taking the timer with Exchange disposes it at most once, and using does nothing
				// when it is already null.
				using (Interlocked.Exchange(ref _SearchTimer, null))
				{
				}

				var controller = ViolationsController;

				if (controller != null)
				{
					controller.SelectedOrdinanceChanged -= OnSelectedOrdinanceChanged;
				}

				// Commands are taken out atomically so a second Dispose finds null and skips
				// Clear.
				var commands = Interlocked.Exchange(ref _Commands, null);

				if (commands != null)
				{
					commands.Clear();
				}
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Nested types

		private enum CommandType
		{
			Add,

			Close
		}

		#endregion

		#region Static properties

		public static IEnumerable<ColumnInfoSettings> ColumnSettings
		{
			// The same column settings supply both the list columns and their data bindings in
			// TryCreateView.
			get { return Current.Laptop.Ticket.TicketLookup.Columns.Values; }
		}

		#endregion

		#region Static Methods

		private static IEnumerable<IViolationProperty> CreateViolationProperties(IEnumerable<IInputInfo> inputs,
		                                                                         IAssociatedItemProvider<IInputInfo, IViolationProperty>
		                                                                         	violationPropertyProvider)
		{
			// Returns null when either argument is null; ToArray asks the provider once per input
			// instead of on every enumeration.
			return (inputs != null && violationPropertyProvider != null) ? inputs.Select(x => violationPropertyProvider.GetItem(x)).ToArray() : null;
		}

		#endregion
	}
}
