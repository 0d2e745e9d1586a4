/*
 * Runs the officer's session. Extensions are created lazily from ExtensionManager, decoded scans
 * go to the shown controller, and closing a module swaps in a new summary list. Sync and checkout
 * run through Begin/End pairs. Both end by reading the officer again from the server, saving it
 * locally and handing it to every module manager. Ticket-book reads use an officer template whose
 * first ticket book acts as the filter, and disposal releases the extensions and the scanner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Vellalor.digiTICKET.Controls.Hardware.Location;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers;
using Vellalor.digiTICKET.Data;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.DataObjects;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.App;
using Vellalor.digiTICKET.Modules.ModuleManagers;
using Vellalor.digiTICKET.Modules.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Scanning;
using Vellalor.digiTICKET.Modules.Security;
using Vellalor.digiTICKET.Modules.SummaryItems.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Threading;

namespace Vellalor.digiTICKET.Modules.ModuleSessions.Controllers
{
	/// <summary>
	/// The signed-in officer's session. Its extensions (the module managers, the summary items and
	/// the other session plug-ins) come from <see cref="ExtensionManager"/>.
	/// </summary>
	public class ModulesSession : AuthenticatedSessionBase<IOfficer>, IModulesSession
	{
		private const string NO_TICKET_BOOKS_MESSAGE = "You currently do not have ticket books assigned to this device.";

		private IExtensionCollection<IModulesSession> _Extensions;
		private IScannerManager _Scanner;
		private ILocationProvider _LocationProvider;

		public ModulesSession(IApp application, IApplicationUserDeviceCredentials credentials, IOfficer officer)
			: base(application, credentials, officer)
		{
		}

		public IExtensionCollection<IModulesSession> Extensions
		{
			// Created on first read, with this session as their owner; until then no extension
			// exists.
			get { return _Extensions ?? (_Extensions = ExtensionManager.CreateExtensions<IModulesSession>(this)); }
		}

		public IEnumerable<IModuleManager> ModuleManagers
		{
			get { return Extensions.OfType<IModuleManager>(); }
		}

		public IScannerManager Scanner
		{
			get
			{
				if (_Scanner == null)
				{
					_Scanner = new ScannerManager();
					// The handler is attached once, when the scanner is created, so later reads do
					// not subscribe again.
					_Scanner.ScanCompleted += OnScanCompleted;
				}
				return _Scanner;
			}
		}

		/// <summary>
		/// A decoded scan goes to what the session shows (the open module, else the summary list).
		/// </summary>
		private void OnScanCompleted(object sender, ResultEventArgs<IEnumerable<IDecodedObject>> e)
		{
			// Errors go to the exception handler whatever is shown. A result is dropped when the
			// selected controller is not an IScanProcessor; otherwise it is processed on the UI
			// thread.
			var processor = SelectedController as IScanProcessor;
			if (e.Error != null)
				ExceptionHandler.Handle(e.Error);
			else if (processor != null)
				UiThread.Invoke(() => processor.TryProcessScan(e.Result));
		}

		public ILocationProvider LocationProvider
		{
			// A null result is not cached, so the store is asked again on the next read.
			get { return _LocationProvider ?? (_LocationProvider = LocationProviderStore.Default.Devices.FirstOrDefault()); }
		}

		public void ToggleTheme()
		{
			var themes = Application.Themes.ToList();
			// Themes cycle in list order: with three themes and the third current, (2 + 1) % 3
			// selects the first. A current theme not in the list gives IndexOf -1 and so also
			// selects the first.
			if (themes.Count > 0)
				Application.Theme = themes[(themes.IndexOf(Application.Theme) + 1) % themes.Count];
		}

		#region Officer

		/// <summary>
		/// Reads the officer of <paramref name="user"/> from the server with the ticket books that
		/// <paramref name="inclusion"/> names.
		/// </summary>
		internal static IOfficer GetServerOfficer([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IUser user, TicketBookInclusion inclusion)
		{
			if (credentials == null) throw new ArgumentNullException("credentials");
			if (user == null) throw new ArgumentNullException("user");

			var template = Officer.GetTemplate(DataFrameworkObject.ClientTemplateParts);
			template.UserId = user.UserId;
			// The template's first ticket book is the filter: active books only, narrowed to this
			// device only for ForThisDevice.
			template.TicketBooks[0].Active = true;
			template.TicketBooks[0].SelectFilter.IsRequired = false;
			if (inclusion == TicketBookInclusion.ForThisDevice)
				template.TicketBooks[0].DeviceId = credentials.Device.DeviceId;

			// Single throws unless the server returns exactly one officer.
			IOfficer result = DataAccess.Select(credentials, template.AsEnumerable()).Single();
			// None still reads the books and then clears them from the result.
			if (inclusion == TicketBookInclusion.None)
				result.TicketBooks.Clear();
			return result;
		}

		/// <summary>
		/// Offers to check out a ticket book to this device when the officer has none with numbers
		/// left on it; returns the officer read again after a checkout, else <c>null</c>.
		/// </summary>
		internal static IOfficer CheckoutEmptyTicketBooks([NotNull] IApplicationUserDeviceCredentials credentials, [NotNull] IOfficer officer)
		{
			if (credentials == null) throw new ArgumentNullException("credentials");
			if (officer == null) throw new ArgumentNullException("officer");

			var deviceId = credentials.Device.DeviceId;
			// Any book on this device with numbers left ends the offer; books on other devices do
			// not count.
			if (officer.TicketBooks.Any(x => x.DeviceId == deviceId && x.TicketNumbersRemaining > 0))
				return null;

			// Only Button2 leads on to the checkout; every other answer returns null.
			if (MessageHandler.ShowQuestion("No ticket books are checked out to this device. Check out a ticket book?", "Check Out Tickets?", QuestionType.YesNo) != QuestionResult.Button2)
				return null;

			CheckoutTicketBookPerTicketType(credentials, officer);
			return GetServerOfficer(credentials, officer, TicketBookInclusion.ForThisDevice);
		}

		/// <summary>
		/// Checks out one ticket book of each ticket type that <paramref name="officer"/>'s books hold.
		/// </summary>
		private static void CheckoutTicketBookPerTicketType(IApplicationUserDeviceCredentials credentials, IOfficer officer)
		{
			// Types are taken distinct, so books of types 3, 3 and 7 check out two books: one of
			// type 3 and one of type 7.
			foreach (var ticketTypeId in officer.TicketBooks.Select(x => x.TicketTypeParameterId).Distinct().ToArray())
				DataAccess.Utilities.TicketBooks.CheckoutTicketBook(credentials, officer.OfficerId, new Parameter { ParameterId = ticketTypeId });
		}

		#endregion

		#region Checkout, sync

		public IAsyncResult BeginCheckoutTicketBooks(AsyncCallback callback, object state)
		{
			return AsyncResult.Begin(callback, state, (Func<bool>)this.CheckoutTicketBooks);
		}

		public bool EndCheckoutTicketBooks(IAsyncResult ar, out Exception error)
		{
			return AsyncResult.End(ar, false, out error);
		}

		public IAsyncResult BeginSync(AsyncCallback callback, object state)
		{
			return AsyncResult.Begin(callback, state, (Func<string>)this.Sync);
		}

		public string EndSync(IAsyncResult ar, out Exception error)
		{
			return AsyncResult.End(ar, (string)null, out error);
		}

		public IAsyncResult BeginSyncCurrentUser(AsyncCallback callback, object state)
		{
			return AsyncResult.Begin(callback, state, (Action)this.SyncCurrentUser);
		}

		public void EndSyncCurrentUser(IAsyncResult ar, out Exception error)
		{
			AsyncResult.End(ar, out error);
		}

		private bool CheckoutTicketBooks()
		{
			// Reading books for any device lets types held only on other devices be checked out
			// here too. SyncCurrentUser then throws if this device still has no numbers left.
			CheckoutTicketBookPerTicketType(Credentials, GetServerOfficer(Credentials, CurrentUser, TicketBookInclusion.ForAnyDevice));
			SyncCurrentUser();
			return true;
		}

		private string Sync()
		{
			var writer = new StringWriter();
			var errors = new List<Exception>();
			// Managers run one after another, each finished before the next begins. They all write
			// to the same writer, and a null error list counts as none.
			foreach (var moduleManager in ModuleManagers.ToArray())
				errors.AddRange(moduleManager.EndSync(moduleManager.BeginSync(Credentials, writer, null, null)) ?? Enumerable.Empty<Exception>());
			// Then the lookups and the clock from the server.
			var updater = new ApplicationUpdater();
			Exception error;
			if (!updater.TryUpdateLookups(Credentials, out error))
				errors.Add(error);
			try
			{
				updater.EnsureSystemTime(Credentials);
			}
			catch (Exception ex)
			{
				errors.Add(ex);
			}
			// SyncCurrentUser runs after all errors are collected; if it throws, its exception
			// leaves instead of them.
			SyncCurrentUser();
			// One error is thrown as it is and several as one AggregateException; with none, the
			// text the managers wrote is returned.
			if (errors.Count == 1)
				throw errors[0];
			if (errors.Count > 1)
				throw new AggregateException(errors);
			return writer.ToString();
		}

		private void SyncCurrentUser()
		{
			var officer = GetServerOfficer(Credentials, CurrentUser, TicketBookInclusion.ForThisDevice);
			// A device with no book holding numbers is an error, so both sync and checkout fail
			// with this message.
			if (officer.TicketBooks.Any(x => x.TicketNumbersRemaining > 0) == false)
				throw new ValidationException(NO_TICKET_BOOKS_MESSAGE);
			var local = officer as Officer;
			var current = CurrentUser as Officer;
			if (local != null && current != null)
				local.PlainTextPassword = current.PlainTextPassword;
			LocalDataAccess.Save(officer.AsEnumerable());
			UpdateCurrentUser(officer);
			// Managers get the same officer instance, after the session's own user has been
			// updated.
			foreach (var moduleManager in ModuleManagers)
				moduleManager.UpdateCurrentUser(officer);
		}

		#endregion

		#region AuthenticatedSessionBase

		/// <summary>
		/// The session opens on its summary list.
		/// </summary>
		protected override INestedController GetInitiallySelectedController()
		{
			return Extensions.OfType<ISummaryItems>().FirstOrDefault();
		}

		/// <summary>
		/// A closed module (or other closable page) returns the session to a new summary list, as a
		/// closed session returns the app to a new login; the replaced list was disposed when the
		/// module was selected.
		/// </summary>
		protected override void OnSelectedControllerChanged(INestedController oldValue, INestedController newValue)
		{
			var oldModule = oldValue as ICloseApprover;
			if (oldModule != null)
				oldModule.Closed -= OnModuleClosed;
			var newModule = newValue as ICloseApprover;
			if (newModule != null)
				newModule.Closed += OnModuleClosed;
			base.OnSelectedControllerChanged(oldValue, newValue);
		}

		private void OnModuleClosed(object sender, EventArgs e)
		{
			// While the session itself is closing, no new summary list is created.
			if (!IsClosing)
				SelectedController = Extensions.Clone<IModulesSession, ISummaryItems>();
		}

		protected override void Ensure(IApplicationCredentials credentials)
		{
			foreach (var ensurable in Extensions.OfType<IEnsurable>().ToArray())
			{
				Exception error;
				ensurable.EndEnsure(ensurable.BeginEnsure(credentials, null, null), out error);
				// Extensions are ensured in turn, and the first error stops the rest.
				if (error != null)
					throw error;
			}
		}

		protected override bool TryUpdate(IApplicationCredentials credentials)
		{
			var result = true;
			foreach (var updatable in Extensions.OfType<IUpdatable>().ToArray())
			{
				Exception error;
				// The compound &= still runs every remaining updatable after one fails; the result
				// stays true only if all return true with no error.
				result &= updatable.EndTryUpdate(updatable.BeginTryUpdate(credentials, null, null), out error) && error == null;
			}
			return result;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ExtensionManager.DisposeExtensions(ref _Extensions);
				if (_Scanner != null)
				{
					_Scanner.Dispose();
					// Nulled so a later read of Scanner builds and subscribes a new one.
					_Scanner = null;
				}
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
