/*
 * Controls the list of citation summaries for a modules session. It builds the list view, the
 * toolbar and the header, and turns toolbar commands into asynchronous session or module-manager
 * calls whose callbacks open a module, report an error or refresh the header. When the view is
 * first shown, it binds the lazily built summary collection and, after a short delay, checks
 * whether the module managers have finished reading summaries. Until they have, it listens for
 * their state changes; once loaded, it shows validation warnings. Changes to the collection
 * restart a one-shot timer, so a burst of changes causes a single header refresh. Subscriptions to
 * the scanner, the selection and the module managers are tracked by integer flags swapped with
 * Interlocked, so each handler is added at most once and removed only if it was added.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Input;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Extensible.Behaviors;
using Vellalor.digiTICKET.Controls.Hardware.Scanning;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.Modules;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Modules.Profiles.Controllers;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Modules.SummaryItems.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Comparers;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Formatters;
using Vellalor.digiTICKET.Utilities.Net;
using Vellalor.digiTICKET.Utilities.Threading;

#endregion

namespace Vellalor.digiTICKET.Modules.SummaryItems.Controllers
{
	/// <summary>
	/// Works as an extension of an IModulesSession: Attach sets the session as parent, and Session
	/// casts Owner back to it, so most members need an attached session before they are used.
	/// </summary>
	public sealed class SummaryItems
		: HeaderVisualController<SummaryItemsView>
			, ISummaryItems
			, IScanProcessor
			, INotifySelectedItemsChanged<ISummaryItem>
			, IExtension<IModulesSession>
			, IExtensibleObject<ISummaryItems>
	{
		#region Constants (7)

		/// <summary>
		/// {0} receives the number of summaries whose ModuleStates lack the Complete flag.
		/// </summary>
		private const string WARN_INCOMPLETE_TICKET_MESSAGE =
			"You have {0} incomplete citation(s). Please select the ticket with the warning icon and click the edit button to either finish or cancel the citation.";

		private const string WARN_NO_TICKET_BOOKS_MESSAGE =
			"You have no ticket books assigned. From web app, check out tickets and re-sync your device before proceeding.";

		/// <summary>
		/// {0} receives Ticket.TicketOldAfterDuration, formatted by FriendlyTimeSpanFormatter in
		/// ValidateSummaryItems.
		/// </summary>
		private const string WARN_OLD_TICKET_FORMAT =
			"You have at least one citation that is older than {0}. You should sync your tickets as soon as possible.";

		private const string CHECKOUT_TEXT = "Checkout";

		private const string CLOSE_SESSION_TEXT = "Logout";

		private const string EDIT_TICKET_TEXT = "Edit Ticket";

		private const string GENERIC_SYNCED_MESSAGE =
			"The application was unable to sync. Please verify your network connection and try again.";

		private const string NEW_TICKET_TEXT = "New Ticket";

		private const string PROFILE_TEXT = "Profile";

		private const string REISSUE_TEXT = "Reissue";

		/// <summary>
		/// Besides being the button label, this text is the key GetStartPollingItems matches
		/// against ToolTipText, so changing it changes which toolbar items get their visibility
		/// updated.
		/// </summary>
		private const string START_POLLING_TEXT = "Read DL";

		private const string SYNC_TICKETS_TEXT = "Sync";

		public const InteractionStatuses INCOMPLETE_STATUS = ( InteractionStatuses ) 0x00000100u;

		public const InteractionStatuses OLD_STATUS = ( InteractionStatuses ) 0x00010000u;

		public const InteractionStatuses WARNING_STATUS = ( InteractionStatuses ) 0x00000002u;

		#endregion Constants

		#region Fields (3)

		/// <summary>
		/// Serializes CheckItemsLoaded, which can run from the initial-show timer and from module
		/// manager events at the same time.
		/// </summary>
		private object _SyncCheckItemsLoaded = new object();

		/// <summary>
		/// Guards the double-checked creation of _Summaries in EnsureSummaries.
		/// </summary>
		private object _SyncEnsureSummaries = new object();

		/// <summary>
		/// Guards the double-checked creation of the header update timer.
		/// </summary>
		private object _SyncDelayUpdate = new object();

		/// <summary>
		/// 0 or 1: whether OnModuleManagerStateChanged is attached to the session's module
		/// managers; only swapped with Interlocked.CompareExchange.
		/// </summary>
		private int _ModuleManagerListenerRunning;

		/// <summary>
		/// 0 or 1: whether OnScannerStateChanged is attached to Scanner.StateChanged; shared by
		/// TryScannerListenerStart/Stop, CreateStartPollingScannerVisualToolItem and
		/// DestroyToolBarItems.
		/// </summary>
		private int _SubscriptionStateScannerStateChanged;

		/// <summary>
		/// 0 or 1: whether the toolbar's OnSelectedItemsChanged handler is attached to this
		/// controller's own SelectedItemsChanged event.
		/// </summary>
		private int _SubscriptionStateSelectedItemsChanged;

		/// <summary>
		/// Set to null by Dispose, so code that may run afterwards reads it into a local and checks
		/// for null.
		/// </summary>
		private SynchronizedCommandDictionary<CommandType> _Commands;

		private IExtensionCollection<ISummaryItems> _Extensions;

		private IList<ISummaryItem> _SelectedItems;

		private SummaryCollection _Summaries;

		#endregion Fields

		#region Constructors (1)

		public SummaryItems()
		{
			// Edit and Reissue compute their initial enabled flag from the selection when their
			// lambda runs; after that, OnSelectedItemsChanged sets it. CreateNew has no entry
			// here; CreateCreateNewVisualToolItem adds it.
			_Commands = new SynchronizedCommandDictionary<CommandType>
			{
				{ CommandType.Edit, () => new EnableableCommand( OnEdit, SelectedItems != null && SelectedItems.Count == 1 ) },
				{ CommandType.ShowProfile, () => new DelegateCommand( OnShowProfile ) },
				{ CommandType.Sync, () => new NetworkMonitorCommand( NetworkMonitor.Default, OnSync ) },
				{ CommandType.StartPollingScanner, () => Scanner.StartPollingCommand },
				{ CommandType.CheckoutTicketBooks, () => new NetworkMonitorCommand( NetworkMonitor.Default, OnCheckoutTicketBooks ) },
				{ CommandType.CloseSession, () => new DelegateCommand( OnCloseSession ) },
				{ CommandType.CloseApplication, () => new DelegateCommand( OnCloseApplication ) },
				{ CommandType.Reissue, () => new EnableableCommand( OnReissue, SelectedItems != null && SelectedItems.Count == 1 ) },
			};
		}

		#endregion Constructors

		#region Properties (4)

		/// <summary>
		/// Created on first read; it throws once the controller is disposed.
		/// </summary>
		public IExtensionCollection<ISummaryItems> Extensions
		{
			get
			{
				EnsureExtensions();

				return _Extensions;
			}
		}

		public IList<ISummaryItem> SelectedItems
		{
			get { return _SelectedItems; }
			set
			{
				// The event is raised only when ListComparer reports a difference, so assigning an
				// equal list does nothing.
				if( !ListComparer<ISummaryItem>.IsEqual( _SelectedItems, value, true ) )
				{
					_SelectedItems = value;
					OnSelectedItemsChanged( value );
				}
			}
		}

		internal IOfficer CurrentOfficer
		{
			get { return Session.CurrentUser; }
		}

		/// <summary>
		/// Lists the visible columns in Sequence order. TryCreateView uses it for both Columns and
		/// ItemProvider, so the headers and the cell values follow the same order. Each read runs
		/// the query against the current configuration again.
		/// </summary>
		public static IEnumerable<ConfigurationSettings.ColumnInfoSettings> ColumnSettings
		{
			get
			{
				return Configuration.Current.Laptop.Ticket.PreviousTickets.Columns.Values
									.Where( x => x.IsVisible )
									.OrderBy( x => x.Sequence );
			}
		}

		#endregion Properties

		#region Events (1)

		public event EventHandler<ValueChangedEventArgs<IList<ISummaryItem>>> SelectedItemsChanged;

		#endregion Events

		#region Enums (1)

		/// <summary>
		/// CreateNew is added to _Commands lazily, from the first module manager, instead of in the
		/// constructor.
		/// </summary>
		private enum CommandType
		{
			CreateNew,
			Edit,
			ShowProfile,
			Sync,
			StartPollingScanner,
			CheckoutTicketBooks,
			CloseSession,
			CloseApplication,
			Reissue,
		}

		#endregion Enums

		#region Methods (52)

		/// <summary>
		/// Does nothing until the view exists. Once every module manager has finished reading
		/// summaries, it stops listening and shows the warnings. Otherwise it starts listening, so
		/// the next manager state change runs this check again.
		/// </summary>
		private void CheckItemsLoaded()
		{
			lock( _SyncCheckItemsLoaded )
			{
				if( TryGetExistingView( out var _ ) )
				{
					if( ItemsAreLoaded )
					{
						CheckModuleManagersListenerStop();
						// Mono's message box, shown off the UI thread, lays out the main form
						// from that thread; the warnings are shown on the UI thread there.
						if( Environment.OSVersion.Platform != PlatformID.Win32NT && UiThread.InvokeRequired )
							UiThread.SynchronizationContext.Post( _ => ShowSummaryItemsValidation(), null );
						else
							ShowSummaryItemsValidation();
					}
					else
						CheckModuleManagersListenerStart();
				}
			}
		}

		private void CheckModuleManagersListenerStart()
		{
			// Only the 0→1 transition subscribes, so repeated calls never attach the handler
			// twice.
			if( Interlocked.CompareExchange( ref _ModuleManagerListenerRunning, 1, 0 ) == 0 )
			{
				foreach( var moduleManager in Session.ModuleManagers )
					moduleManager.ModuleStateChanged += OnModuleManagerStateChanged;
			}
		}

		/// <summary>
		/// Returns true only if the listener was running and has just been detached.
		/// </summary>
		private bool CheckModuleManagersListenerStop()
		{
			var result = false;
			if(Interlocked.CompareExchange( ref _ModuleManagerListenerRunning, 0, 1 ) == 1 )
			{
				foreach( var moduleManager in Session.ModuleManagers )
					moduleManager.ModuleStateChanged -= OnModuleManagerStateChanged;

				result = true;
			}

			return result;
		}

		private void DelayUpdateHeaderController()
		{
			// Rearms the one-shot timer for 500 ms with no period. Each call pushes the due time
			// back: ten collection changes 100 ms apart produce a single update, 500 ms after the
			// last one.
			UpdateHeaderControllerTimer.Change( _UpdateHeaderControllerDelay, TimeSpan.FromMilliseconds( -1 ) );
		}

		/// <summary>
		/// Sums the remaining ticket numbers per ticket type text and skips books without a type.
		/// For example, two "parking" books with 3 and 4 remaining give {"parking": 7}.
		/// </summary>
		private Dictionary<string, int> GetTicketBookInfos( IOfficer officer )
		{
			var result = new Dictionary<string, int>();

			foreach( var ticketBook in officer.TicketBooks )
			{
				if( ticketBook.TicketType == null )
					continue;

				var remaining = 0;

				if( result.TryGetValue( ticketBook.TicketType.Text, out remaining ) )
					result[ ticketBook.TicketType.Text ] = remaining + ticketBook.TicketNumbersRemaining;
				else
					result.Add( ticketBook.TicketType.Text, ticketBook.TicketNumbersRemaining );
			}

			return result;
		}

		/// <summary>
		/// Builds one sentence for each ticket type below the low threshold, then appends the
		/// check-out instruction. A remaining count of 0 selects the "no remaining" wording; any
		/// other count selects the "only have" wording with the pluralized word.
		/// </summary>
		private string GetWarnLowTicketNumbersMessage()
		{
			var officer = CurrentOfficer;
			var ticketBookInfos = GetTicketBookInfos( CurrentOfficer );
			var messageBuilder = new StringBuilder();
			foreach( var ticketBookInfo in ticketBookInfos.Where( x => x.Value < TicketBook.LowTicketsRemainingThreshold ) )
			{
				var remaining = ticketBookInfo.Value;
				// The type name is included only when the officer holds two or more books. This
				// counts books, untyped ones included, not distinct types, so two books of one
				// type still show the name.
				var ticketTypeText = officer.TicketBooks.Count < 2
										? String.Empty
										: ticketBookInfo.Key.ToProper() + " ";
				switch( remaining )
				{
						case 0:
							messageBuilder.AppendFormat( "You have no remaining {0}tickets.", ticketTypeText );
							break;
						default:
							messageBuilder.AppendFormat( "You only have {0} {1}ticket {2} remaining.", remaining, ticketTypeText, "number".Pluralize( remaining ) );
							break;
				}
			}

			messageBuilder.Append( " From web app, check out more tickets and re-sync your device before proceeding." );
			return messageBuilder.ToString();
		}

		/// <summary>
		/// Shows each warning as a separate validation message, in the order ValidateSummaryItems
		/// yields them.
		/// </summary>
		private void ShowSummaryItemsValidation()
		{
			foreach( var warning in ValidateSummaryItems() )
				MessageHandler.ShowValidation( warning );
		}

		/// <summary>
		/// A lazy iterator: every check runs only as ShowSummaryItemsValidation enumerates it, so
		/// the data is read at display time. An officer with no ticket books passes the All test
		/// vacuously and gets the no-ticket-books warning.
		/// </summary>
		private IEnumerable<ValidationResult> ValidateSummaryItems()
		{
			var summaries = Summaries;
			// Incomplete means the Complete flag is absent; the count is computed once for the
			// test and again for the message.
			if( summaries.Count( x => ( x.ModuleStates & ModuleStates.Complete ) == 0 ) > 0 )
				yield return new ValidationResult( string.Format( WARN_INCOMPLETE_TICKET_MESSAGE, summaries.Count( x => ( x.ModuleStates & ModuleStates.Complete ) == 0 ) ) );
			// A summary counts as old when its IncidentDate plus TicketOldAfterDuration lies
			// before the current local time.
			if( summaries.Any( x => ( x.IncidentDate.Add( Ticket.TicketOldAfterDuration ) < DateTime.Now ) ) )
				yield return new ValidationResult( string.Format( FriendlyTimeSpanFormatter.Default, WARN_OLD_TICKET_FORMAT, Ticket.TicketOldAfterDuration ) );
			if( CurrentOfficer.TicketBooks.All( x => x.TicketType == null ) )
				yield return new ValidationResult( WARN_NO_TICKET_BOOKS_MESSAGE );
			if( GetTicketBookInfos( CurrentOfficer ).Any( x => x.Value < TicketBook.LowTicketsRemainingThreshold ) )
				yield return new ValidationResult( GetWarnLowTicketNumbersMessage() );
		}

		private IScannerManager Scanner
		{
			get { return Session.Scanner; }
		}

		/// <summary>
		/// Null input is treated as empty. The input is materialized once, so every module manager
		/// sees the same items. Any stops at the first manager that accepts the scan; if none
		/// accepts, a validation error is handled and false is returned.
		/// </summary>
		bool IScanProcessor.TryProcessScan( [CanBeNull] IEnumerable<IDecodedObject> decodedObjects )
		{
			var decodedObjectsArray = ( decodedObjects ?? Enumerable.Empty<IDecodedObject>() ).ToArray();
			var result     = Session.ModuleManagers.Any( x => x.TryProcessScan( decodedObjectsArray ) );
			if( !result )
				ExceptionHandler.Handle( new ValidationException( "You have no remaining tickets. From web app, check out more tickets and re-sync your device before proceeding." ) );

			return result;
		}

		/// <summary>
		/// Shows or hides every Read DL button, including nested ones, according to whether the
		/// scanner reports PollingExists.
		/// </summary>
		private void OnScannerStateChanged( object sender, ValueChangedFromEventArgs<ScannerStates> e )
		{
			if( TryGetExistingToolBarItems( out var values ) )
			{
				foreach( var startPollingScanner in GetStartPollingItems( values ) )
					startPollingScanner.Visible = ( Scanner.States & ScannerStates.PollingExists ) != 0;
			}
		}

		/// <summary>
		/// Shares its flag with toolbar creation, so calling this after the toolbar has subscribed
		/// does nothing.
		/// </summary>
		public void TryScannerListenerStart()
		{
			if( Interlocked.CompareExchange( ref _SubscriptionStateScannerStateChanged, 1, 0 ) == 0 )
				Scanner.StateChanged += OnScannerStateChanged;
		}

		public void TryScannerListenerStop()
		{
			if( Interlocked.CompareExchange( ref _SubscriptionStateScannerStateChanged, 0, 1 ) == 1 )
				Scanner.StateChanged -= OnScannerStateChanged;
		}

		private bool HasPollingScanner
		{
			get { return ( Scanner.States & ScannerStates.PollingExists ) != 0; }
		}

		private IVisualToolItem CreateCheckoutTicketBooksVisualToolItem( ViewContext context, bool visible )
		{
			return VisualToolItemFactory.CreateButton( context, Images.Checkout, CHECKOUT_TEXT, _Commands[ CommandType.CheckoutTicketBooks ], visible );
		}

		/// <summary>
		/// The first call stores the first module manager's CreateNewCommand; First throws if the
		/// session has no module managers.
		/// </summary>
		private IVisualToolItem CreateCreateNewVisualToolItem( ViewContext context, bool visible )
		{
			if (!_Commands.ContainsKey(CommandType.CreateNew))
			{
				_Commands.Add(CommandType.CreateNew, ModuleManagers.First().CreateNewCommand);
			}

			return VisualToolItemFactory.CreateButton( context, Images.Add, NEW_TICKET_TEXT, _Commands[ CommandType.CreateNew ], visible );
		}

		private IVisualToolItem CreateEditVisualToolItem( ViewContext context, bool visible )
		{
			return VisualToolItemFactory.CreateButton( context, Images.Edit, EDIT_TICKET_TEXT, _Commands[ CommandType.Edit ], visible );
		}

		private IVisualToolItem CreateLogoutVisualToolItem( ViewContext context, bool visible )
		{
			return VisualToolItemFactory.CreateButton( context, Images.Logout, CLOSE_SESSION_TEXT, _Commands[ CommandType.CloseSession ], visible );
		}

		private IVisualToolItem CreateReissueVisualToolItem( ViewContext context, bool visible )
		{
			return VisualToolItemFactory.CreateButton( context, Images.Copy, REISSUE_TEXT, _Commands[ CommandType.Reissue ], visible );
		}

		private IVisualToolItem CreateShowProfileVisualToolItem( ViewContext context, bool visible )
		{
			return VisualToolItemFactory.CreateButton( context, Images.Profile, PROFILE_TEXT, _Commands[ CommandType.ShowProfile ], visible );
		}

		/// <summary>
		/// Subscribes to scanner state here, so the button's visibility keeps following the scanner
		/// after it is created.
		/// </summary>
		private IVisualToolItem CreateStartPollingScannerVisualToolItem( ViewContext context, bool visible )
		{
			if( Interlocked.CompareExchange( ref _SubscriptionStateScannerStateChanged, 1, 0 ) == 0 )
				Scanner.StateChanged += OnScannerStateChanged;
			return VisualToolItemFactory.CreateButton( context, Images.ScanBarcode, START_POLLING_TEXT, _Commands[ CommandType.StartPollingScanner ], visible );
		}

		private IVisualToolItem CreateSyncVisualToolItem( ViewContext context, bool visible )
		{
			return VisualToolItemFactory.CreateButton( context, Images.Sync, SYNC_TICKETS_TEXT, _Commands[ CommandType.Sync ], visible );
		}

		/// <summary>
		/// Detaches both handlers before the base class destroys the items, so no event reaches
		/// destroyed buttons.
		/// </summary>
		protected override void DestroyToolBarItems( IEnumerable<IVisualToolItem> values )
		{
			if( Interlocked.CompareExchange( ref _SubscriptionStateSelectedItemsChanged, 0, 1 ) == 1 )
				SelectedItemsChanged -= OnSelectedItemsChanged;

			if( Interlocked.CompareExchange( ref _SubscriptionStateScannerStateChanged, 0, 1 ) == 1 )
				Scanner.StateChanged -= OnScannerStateChanged;

			base.DestroyToolBarItems( values );
		}

		/// <summary>
		/// Subscribes to selection changes only when tools were actually created, and only once.
		/// </summary>
		protected override bool TryCreateToolBarItems( ViewContext context, out IEnumerable<IVisualToolItem> result )
		{
			var createdTools = VisualToolItemFactory.TryCreateMainVisualToolItems( this, context, TryCreateToolBarBandItems, out result );
			if( createdTools && Interlocked.CompareExchange( ref _SubscriptionStateSelectedItemsChanged, 1, 0 ) == 0 )
				SelectedItemsChanged += OnSelectedItemsChanged;

			return createdTools;
		}

		/// <summary>
		/// List order is toolbar order. Reissue visibility comes from configuration, Read DL from
		/// HasPollingScanner and Checkout from Officer.CanManuallyCheckoutFromDevice. The result is
		/// never null, so this returns true.
		/// </summary>
		private bool TryCreateToolBarBandItems( ViewContext context, out IEnumerable<IVisualToolItem> result )
		{
			result = new List<IVisualToolItem>
			{
				CreateCreateNewVisualToolItem( context, true ), CreateEditVisualToolItem( context, true ),
				CreateReissueVisualToolItem( context, Configuration.Current.ClientShared.Reissue.CanReissueTicket ),
				VisualToolItemFactory.CreateSeparator( context ), CreateStartPollingScannerVisualToolItem( context, HasPollingScanner ),
				CreateSyncVisualToolItem( context, true ),
				CreateCheckoutTicketBooksVisualToolItem( context, Officer.CanManuallyCheckoutFromDevice ), VisualToolItemFactory.CreateSeparator( context ),
				CreateShowProfileVisualToolItem( context, true ), VisualToolItemFactory.CreateSeparator( context ),
				VisualToolItemFactory.CreateCommonPlaceholder( context ), VisualToolItemFactory.CreateExtensionPlaceholder<ISummaryItems>( context ),
				VisualToolItemFactory.CreateSeparator( context ), CreateLogoutVisualToolItem( context, true ),
			};

			return result != null;
		}

		/// <summary>
		/// Finds items by tooltip text, searching each item and its descendants.
		/// </summary>
		private static IEnumerable<IVisualToolItem> GetStartPollingItems( IEnumerable<IVisualToolItem> items )
		{
			return items.SelectMany( x => x.GetDescendantsAndSelf() )
						.Where( x => x.ToolTipText == START_POLLING_TEXT );
		}

		private IApp Application
		{
			// Single throws unless exactly one IApp is among the session's ancestors.
			get { return Session.GetAncestors().OfType<IApp>().Single(); }
		}

		private IModulesSession Session
		{
			// Null until Attach has set the parent.
			get { return (IModulesSession)Owner; }
		}

		private IEnumerable<IModuleManager> ModuleManagers
		{
			get { return Session.ModuleManagers; }
		}

		private SummaryCollection Summaries
		{
			get
			{
				EnsureSummaries();

				return _Summaries;
			}
		}

		/// <summary>
		/// Rejects a null owner and a second attachment.
		/// </summary>
		void IExtension<IModulesSession>.Attach( IModulesSession owner )
		{
			if( owner == null )
				throw new ArgumentNullException( "owner" );
			if( Session != null )
				throw new InvalidOperationException( "Extension already attached" );

			SetParent( owner );
		}

		/// <summary>
		/// Detaches only from the session this controller is currently attached to.
		/// </summary>
		void IExtension<IModulesSession>.Detach( IModulesSession owner )
		{
			if( owner == null )
				throw new ArgumentNullException( "owner" );
			if( Session != owner )
				throw new InvalidOperationException( "Extension not attached to owner" );

			SetParent( null );
		}

		private void CheckoutTicketBooks()
		{
			// Asynchronous: the callback handles errors and refreshes the header only on a true
			// result.
			Session.BeginCheckoutTicketBooks( OnCheckoutTicketBooksCallback, null );
		}

		private void CloseApplication()
		{
			if( Application.CanClose )
				Application.Close();
		}

		private void CloseSession()
		{
			if( Session.CanClose )
				Session.Close();
		}

		/// <summary>
		/// Clears the view's data sources and unsubscribes from it before the base class destroys
		/// it.
		/// </summary>
		protected override void DestroyView( SummaryItemsView value )
		{
			if( value != null )
			{
				value.RemoveInvokeOnInitialShowBehavior();
				value.ItemsSource            = null;
				value.ItemProvider           = null;
				value.ItemDecorator          = null;
				value.SelectedItemsChanged -= OnSelectedItemsChanged;
			}

			base.DestroyView( value );
		}

		private void Edit( [ NotNull ] ISummaryItem value )
		{
			if( value == null )
				throw new ArgumentNullException( "value" );

			// The item is passed as async state so OnCreateModuleCallback can find its module
			// manager.
			value.ModuleManager.BeginCreateModule( value, OnCreateModuleCallback, value );
		}

		private void EnsureExtensions()
		{
			EnsureNotDisposed();

			if( _Extensions == null )
			{
				EnsureNotDisposing();

				_Extensions = ExtensionManager.CreateExtensions<ISummaryItems>( this );
			}
		}

		/// <summary>
		/// Returns without creating anything while the controller is not yet initialized or still
		/// initializing, so Summaries can be null then; UpdateHeaderController checks for this.
		/// </summary>
		private void EnsureSummaries()
		{
			if( IsControllerState( ControllerStates.Initializing ) == false && IsControllerState( ControllerStates.NotYetInitialized ) == false )
			{
				if( _Summaries == null )
					lock( _SyncEnsureSummaries )
						if( _Summaries == null )
						{
							_Summaries = new SummaryCollection( Session.ModuleManagers, new SummaryItemComparer() );
							_Summaries.CollectionChanged += OnSummaryCollectionChanged;
						}
			}
		}

		private void OnCheckoutTicketBooksCallback( IAsyncResult ar )
		{
			Exception exception;
			// A false result without an exception leaves the header unchanged.
			var       result = Session.EndCheckoutTicketBooks( ar, out exception );
			if( exception != null )
				ExceptionHandler.Handle( exception );
			else if( result )
				UpdateHeaderController();
		}

		private void OnCreateModuleCallback( IAsyncResult ar )
		{
			try
			{
				Exception     exception;
				var           value    = (ISummaryItem)ar.AsyncState;
				var           module   = value.ModuleManager.EndCreateModule( ar, out exception );
				if( exception != null )
					throw exception;

				OpenModule( module );
			}
			catch( Exception ex )
			{
				ExceptionHandler.Handle( ex );
			}
		}

		private void OnModuleManagerStateChanged( object sender, ValueChangedFromEventArgs<ModuleManagerStates> e )
		{
			CheckItemsLoaded();
		}

		private void OnReissueItemCallback( IAsyncResult ar )
		{
			var           value          = (ISummaryItem)ar.AsyncState;
			var           module         = value.ModuleManager.EndReissue( ar, out var exception );
			if( exception != null )
			{
				// A cancelled reissue ends silently; any other error is reported.
				if( !( exception is OperationCanceledException ) )
					ExceptionHandler.Handle( exception );
			}
			else
				OpenModule( module );
		}

		/// <summary>
		/// Toolbar handler: Edit is enabled for any non-empty selection. Reissue also needs a
		/// citation number with Remaining above 0, counted over the officer's ticket books and the
		/// summaries.
		/// </summary>
		private void OnSelectedItemsChanged( object sender, ValueChangedEventArgs<IList<ISummaryItem>> e )
		{
			var commands = _Commands;

			if( commands != null )
			{
				var edit = commands.GetActual<EnableableCommand>( CommandType.Edit );
				edit.IsEnabled = ( e.Value != null ) && ( e.Value.Count > 0 );

				var reissue = commands.GetActual<EnableableCommand>( CommandType.Reissue );
				reissue.IsEnabled = ( e.Value != null ) && ( e.Value.Count > 0 ) && CitationNumberUsage.Create(CurrentOfficer.TicketBooks, Summaries).Any(x => x.Remaining > 0);
			}
		}

		/// <summary>
		/// Copies the delegate first, so a concurrent unsubscribe cannot null it between the check
		/// and the call.
		/// </summary>
		private void OnSelectedItemsChanged( IList<ISummaryItem> newValue )
		{
			var onSelectedItemsChanged = SelectedItemsChanged;
			if( onSelectedItemsChanged != null )
				onSelectedItemsChanged( this, new ValueChangedEventArgs<IList<ISummaryItem>>( newValue ) );
		}

		/// <summary>
		/// View handler: converts the untyped selection to an array and goes through the
		/// SelectedItems setter, so the event fires only on a real change.
		/// </summary>
		private void OnSelectedItemsChanged( object sender, ValueChangedEventArgs<IList> e )
		{
			SelectedItems = (e.Value == null) ? null : e.Value.Cast<ISummaryItem>().ToArray();
		}

		/// <summary>
		/// Changes that arrive before the header exists are not queued.
		/// </summary>
		private void OnSummaryCollectionChanged( object sender, NotifyCollectionChangedEventArgs e )
		{
			if( IsHeaderCreated )
				DelayUpdateHeaderController();
		}

		private void OnSyncCallback( IAsyncResult ar )
		{
			Exception exception;
			var       result = Session.EndSync( ar, out exception );
			if( exception != null )
			{
				// Errors other than validation errors are wrapped in the generic network message,
				// keeping the original as the inner exception.
				if( !( exception is ValidationException ) )
					exception = new InvalidOperationException( GENERIC_SYNCED_MESSAGE, exception );
				ExceptionHandler.Handle( exception );
			}
			else
				MessageHandler.ShowInfo( result, "Sync Successful" );

			// Runs on both the success and the failure path.
			UpdateHeaderController();
		}

		/// <summary>
		/// Binding here forces the summary collection into existence. The load check runs once, 500
		/// ms later, giving the module managers time to start reading.
		/// </summary>
		private void OnViewInitialShow( SummaryItemsView view )
		{
			view.ItemsSource = Summaries;
			SafeTimer.InvokeSingle( CheckItemsLoaded, TimeSpan.FromMilliseconds( 500 ) );
		}

		private void OpenModule( [ NotNull ] IModule module )
		{
			if( module == null )
				throw new ArgumentNullException( "module" );

			// The module is parented to the session before it becomes the selected controller.
			module.SetParent( Session );
			Session.SelectedController = module;
		}

		/// <summary>
		/// Reissues in two asynchronous steps: read the full item, then start the reissue with it.
		/// Errors from the read are handled in this callback; errors from the reissue are handled
		/// in OnReissueItemCallback.
		/// </summary>
		private void ReissueItem( [ NotNull ] ISummaryItem value )
		{
			if( value == null )
				throw new ArgumentNullException( "value" );

			AsyncCallback callback = ( ar ) =>
			{
				try
				{
					var summaryItem = (ISummaryItem)ar.AsyncState;
					var item = summaryItem.EndRead( ar,out var exception );
					if( exception != null )
						throw exception;

					summaryItem.ModuleManager.BeginReissue( item, OnReissueItemCallback, summaryItem );
				}
				catch( Exception ex )
				{
					ExceptionHandler.Handle( ex );
				}
			};

			value.BeginRead( callback, value );
		}

		private void ShowProfile()
		{
			// Shows a profile controller obtained through Clone from the session's IProfile
			// extension.
			Session.SelectedController = Session.Extensions.Clone<IModulesSession, IProfile>();
		}

		private void Sync()
		{
			Log.Add( "Sync Started", LogMessageType.Debug );
			Session.BeginSync( OnSyncCallback, null );
		}

		protected override bool TryCreateView( ViewContext context, out SummaryItemsView result )
		{
			// The view gets its own copy of the current selection, or an empty array when there is
			// none.
			var view = new SummaryItemsView( context )
					 	{
							Columns = ColumnSettings.AsListViewColumns(),
							SelectedItems    = SelectedItems == null ? new ISummaryItem[0] : SelectedItems.ToArray(),
							ItemProvider     = new ListViewConfigurationColumnItemProvider( ColumnSettings )
					 	};

			view.ItemDecorator     = new SummaryItemDecorator( view.ImageIndexProvider );
			view.SelectedItemsChanged += OnSelectedItemsChanged;
			
			view.AddInvokeOnInitialShowBehavior( () => OnViewInitialShow( view ) );
			result = view;
			return true;
		}

		#endregion Methods



		#region Internal and Protected Members

		/// <summary>
		/// Each resource is taken with Interlocked.Exchange, so a repeated Dispose finds null and
		/// skips it. The event is cleared after the base class has run.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				CheckModuleManagersListenerStop();
				using( var timer = Interlocked.Exchange( ref _UpdateHeaderControllerTimer, null ) )
					if( timer != null )
						timer.Stop();

				using( Interlocked.Exchange( ref _HeaderController, null ) )
				{}

				using( var summaries = Interlocked.Exchange( ref _Summaries, null ) )
					if( summaries != null )
						summaries.CollectionChanged -= OnSummaryCollectionChanged;

				var commands = Interlocked.Exchange( ref _Commands, null );
				if( commands != null )
					commands.Clear();

				ExtensionManager.DisposeExtensions<ISummaryItems>( ref _Extensions );
			}

			base.Dispose( disposing );

			SelectedItemsChanged = null;
		}

		#endregion

		/// <summary>
		/// ORs one manager's state into the running total; used as the Aggregate step in
		/// ItemsAreLoaded.
		/// </summary>
		private static ModuleManagerStates CombineState( ModuleManagerStates currentState, IModuleManager moduleManager )
		{
			return currentState | moduleManager.ModuleManagerState;
		}

		/// <summary>
		/// True when no manager has ReadingSummaryItems set. With no module managers at all, the
		/// total stays None, so the items count as loaded.
		/// </summary>
		private bool ItemsAreLoaded
		{
			get
			{
				return ( Session.ModuleManagers.Aggregate( ModuleManagerStates.None, CombineState ) 
						& ModuleManagerStates.ReadingSummaryItems ) == 0;
			}
		}

		private SummaryItemsHeaderController HeaderController
		{
			get
			{
				EnsureHeaderController();

				return _HeaderController;
			}
		}

		private SummaryItemsHeaderController _HeaderController;

		#region Header Management

		/// <summary>
		/// Refreshes the header data before getting the view, which is created with
		/// ViewContext.Empty rather than the given context.
		/// </summary>
		protected override bool TryCreateHeader( ViewContext context, out Control result )
		{
			UpdateHeaderController();
			result = HeaderController.TryGetOrCreateView( ViewContext.Empty, out var view ) ? view : default;

			return result != null;
		}

		private static TimeSpan _UpdateHeaderControllerDelay = TimeSpan.FromMilliseconds( 500 );

		private void EnsureHeaderController()
		{
			EnsureNotDisposed();

			if( _HeaderController == null )
			{
				EnsureNotDisposing();

				_HeaderController = new SummaryItemsHeaderController();
			}
		}

		/// <summary>
		/// Does nothing until the session is authenticated and the summary collection exists. It
		/// reads usage from the first module manager only, and enables the scan command only while
		/// some usage has Remaining above 0.
		/// </summary>
		private void UpdateHeaderController()
		{
			if( Session.IsAuthenticated && Summaries != null )
			{
				var		status =  ModuleManagers.First()
										.Usages;
				HeaderController.Update( status );
				if (_Commands != null)
				{
					var scanButton = _Commands.GetActual<EnableableCommand>(CommandType.StartPollingScanner);
					if (scanButton != null)
					{
						scanButton.IsEnabled = status.Any( x => x.Remaining > 0 );
					}
				}
			}
		}

		#endregion

		#region Update Warning/Status

		private SafeTimer _UpdateHeaderControllerTimer;

		private SafeTimer UpdateHeaderControllerTimer
		{
			get
			{
				EnsureUpdateHeaderControllerTimer();

				return _UpdateHeaderControllerTimer;
			}
		}

		private void EnsureUpdateHeaderControllerTimer()
		{
			// Created disabled, with both due time and period at -1 ms;
			// DelayUpdateHeaderController arms it.
			EnsureNotDisposed();

			if( _UpdateHeaderControllerTimer == null )
			{
				EnsureNotDisposing();

				lock( _SyncDelayUpdate )
				{
					if( _UpdateHeaderControllerTimer == null )
						_UpdateHeaderControllerTimer = new SafeTimer( OnDelayUpdateAlert, null, TimeSpan.FromMilliseconds( -1 ), TimeSpan.FromMilliseconds( -1 ) );
				}
			}
		}

		#endregion

		#region Button Routines

		private void OnCheckoutTicketBooks()
		{
			CheckoutTicketBooks();
		}

		private void OnCloseApplication()
		{
			CloseApplication();
		}

		private void OnCloseSession()
		{
			CloseSession();
		}

		/// <summary>
		/// Timer callback; ignores its state argument.
		/// </summary>
		private void OnDelayUpdateAlert( object state )
		{
			UpdateHeaderController();
		}

		private void OnEdit()
		{
			try
			{
				// A null selection makes FirstOrDefault throw, and an empty one yields null; the
				// same catch reports both.
				var item = SelectedItems.FirstOrDefault();
				if( item == null )
					throw new InvalidOperationException();

				Edit( item );
			}
			catch( Exception ex )
			{
				ExceptionHandler.Handle( ex );
			}
		}

		private void OnReissue()
		{
			try
			{
				var item = SelectedItems.FirstOrDefault();
				if ( item == null )
					throw new InvalidOperationException();

				ReissueItem( item );
			}
			catch ( Exception ex )
			{
				ExceptionHandler.Handle( ex );
			}
		}

		private void OnShowProfile()
		{
			ShowProfile();
		}

		private void OnSync()
		{
			Sync();
		}

		#endregion
	}
}
