/*
 * Connects data importers to a per-officer store of imported sessions, saves that store in the
 * background, and exposes a header part. When a session is attached and authenticated, the stored
 * ImportedSessionCollection is read. After the read, the importers start. Their SessionOpened,
 * DataReceived and SessionClosed events open, fill and close ActiveSession inside that collection.
 * Every change raised by the collection bumps _SaveCount and arms a 0.5 second timer, whose
 * callback writes a clone. _WriteState lets one write run at a time, and replacing or clearing
 * SessionCollection writes the old collection synchronously before it is emptied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls.Mvc;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Security.Authenticated.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.Controllers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.Client;
using Vellalor.digiTICKET.Decoding;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Controllers;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.ImportedItems;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing;
using Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Importing.Controllers;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Utilities.Xml;

namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviderManagers.Controllers
{
	/// <summary>
	/// Manager implementation that is also an extension of the modules session. It attaches once to
	/// a session and owns the importer list, the session collection and the save timer until it is
	/// detached or disposed.
	/// </summary>
	public class ModuleDataProviderManager : NestedController, IModuleDataProviderManager, IHeaderController, IExtensibleObject<IModuleDataProviderManager>, IExtension<IModulesSession>
	{
		// ============================================================
		//   PUBLIC : PROPERTIES
		// ============================================================

		#region IModuleDataProviderManager

		public IEnumerable<IVisualToolItem> OptionItems
		{
			get;
			private set;
		}

		#endregion

		// ============================================================
		//   PRIVATE : PROPERTIES
		// ============================================================

		private static readonly TimeSpan _SaveDelay = TimeSpan.FromSeconds(0.5);

		/// <summary>
		/// Guards the creation, filling and ending of ActiveSession, so data arriving on importer
		/// threads does not interleave with a session being opened or closed.
		/// </summary>
		private readonly object _ActiveSessionSync = new object();

		/// <summary>
		/// Values of _WriteState: moving it from 0 to 1 with CompareExchange claims the single
		/// write slot, and setting it back to 0 releases it.
		/// </summary>
		private const int WRITE_STATE_NONE = 0;
		private const int WRITE_STATE_WRITING = 1;
		/// <summary>
		/// Number of change notifications not yet persisted. StartSaveTimer increments it, and the
		/// save paths decrement it to zero just before they clone the collection.
		/// </summary>
		private int _SaveCount;
		/// <summary>
		/// Created lazily by EnsureSaveTimer and disposed in Dispose.
		/// </summary>
		private SafeTimer _SaveTimer;
		/// <summary>
		/// Guards the lazy creation of _Importers.
		/// </summary>
		private readonly object _SyncRoot = new object();

		/// <summary>
		/// Creates the timer on first access; throws once the manager is disposed, through
		/// EnsureNotDisposed.
		/// </summary>
		private SafeTimer SaveTimer
		{
			get
			{
				this.EnsureSaveTimer();
				return _SaveTimer;
			}
		}

		private ImportedSessionCollection _SessionCollection;
		/// <summary>
		/// Reads the loaded store, which is null until ReadCallback runs and again after Detach.
		/// </summary>
		private ImportedSessionCollection SessionCollection
		{
			get
			{
				return _SessionCollection;
			}
			// Change handling runs only when the reference differs. Setting the same instance
			// again does nothing, while setting null flushes and clears the old collection.
			set
			{
				if (_SessionCollection != value)
				{
					ImportedSessionCollection oldValue = _SessionCollection;
					_SessionCollection = value;

					this.OnSessionCollectionChanged(oldValue, value);
				}
			}
		}

		/// <summary>
		/// Single-writer flag shared by OnSaveAlert, SaveCallback, Flush, SaveSync and
		/// OnSessionCollectionChanged.
		/// </summary>
		private int _WriteState;

		// ============================================================
		//   PUBLIC : EVENTS : Extensibility Members
		// ============================================================

		#region IExtension<IModulesSession>



		private IExtensionCollection<IModuleDataProviderManager> _Extensions;
		/// <summary>
		/// Created on first access from ExtensionManager; the importer list is built from these
		/// extensions.
		/// </summary>
		public IExtensionCollection<IModuleDataProviderManager> Extensions
		{
			get
			{
				EnsureExtensions();

				return _Extensions;
			}
		}

		/// <summary>
		/// Accepts exactly one owner. The stored sessions are read only if the owner is already
		/// authenticated; otherwise SessionCollection stays null and CreateDataProvider throws
		/// "Items not loaded".
		/// </summary>
		void IExtension<IModulesSession>.Attach(IModulesSession owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			if (Session != null)
				throw new InvalidOperationException("Extension already attached");

			// Session has to be set before BeginRead, because BeginRead builds its key from
			// Session.CurrentUser.OfficerId.
			this.Session = owner;

			if (owner.IsAuthenticated)
				this.BeginRead(ReadCallback, null);
		}

		/// <summary>
		/// Importers are stopped first so that no more data arrives. Nulling SessionCollection then
		/// writes the old collection synchronously and clears it before the owner is released.
		/// </summary>
		void IExtension<IModulesSession>.Detach(IModulesSession owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			if (Session != owner)
				throw new InvalidOperationException("Extension not attached to owner");

			this.StopImporters();
			this.SessionCollection = null;

			this.Session = null;
		}

		#endregion

		#region IModulesSession

		public IModulesSession Session
		{
			get;
			private set;
		}

		#endregion

		// ============================================================
		//   PUBLIC : METHODS
		// ============================================================

		#region IModuleDataProviderManager

		public void ShowModuleDataProvider()
		{
			// Creation runs asynchronously; the callback hands the resulting controller to
			// Session.SelectedController.
			this.BeginCreateDataProvider(ShowModuleDataProviderCallback, null);
		}

		#endregion

		// ============================================================
		//   OVERRIDE : METHODS
		// ============================================================

		/// <summary>
		/// When overriden in a derived class, disposes resources associated with the receiving instance. 
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Each field is taken with Interlocked.Exchange and set to null, so a second Dispose
			// finds nothing and skips the cleanup.
			if (disposing)
			{
				IExtensionCollection<IModuleDataProviderManager> extensions = Interlocked.Exchange(ref _Extensions, null);
				if (extensions != null)
					ExtensionManager.DisposeExtensions(ref extensions);

				SafeTimer saveTimer = Interlocked.Exchange(ref _SaveTimer, null);
				if (saveTimer != null)
					saveTimer.Dispose();

				// This must run before _Importers is nulled, because StopImporters only acts on a
				// non-null _Importers.
				this.StopImporters();

				IList<IModuleDataImporter> importers = Interlocked.Exchange(ref _Importers, null);
				if (importers != null)
				{
					// Only an ObservableList carries the handler added in EnsureImporters.
					ObservableList<IModuleDataImporter> observableImporters = importers as ObservableList<IModuleDataImporter>;
					if (observableImporters != null)
						observableImporters.CollectionChanged -= OnImportersCollectionChanged;

					// Removes the importer images that EnsureImporters added to the shared image
					// list.
					SharedImageList.RemoveRange(importers);
				}
			}

			base.Dispose(disposing);
		}

		// ============================================================
		//   INTERNAL : PROPERTIES
		// ============================================================

		internal IImportedSession ActiveSession
		{
			get;
			private set;
		}

		// ============================================================
		//   PRIVATE : PROPERTIES
		// ============================================================

		private IList<IModuleDataImporter> _Importers;
		/// <summary>
		/// Built on first access. After that, adding an importer to or removing one from this list
		/// starts or stops it through OnImportersCollectionChanged.
		/// </summary>
		public IList<IModuleDataImporter> Importers
		{
			get
			{
				this.EnsureImporters();
				return _Importers;
			}
		}

		// ============================================================
		//   PRIVATE : METHODS
		// ============================================================

		private void EnsureActiveSession()
		{
			// Called from OnDataReceived and CreateDataProvider, so data or a provider view always
			// has an open session to go into.
			this.EnsureNotDisposed();

			if (ActiveSession == null)
				this.OnBeginActiveSession();
		}

		private void EnsureExtensions()
		{
			this.EnsureNotDisposed();

			if (_Extensions == null)
				_Extensions = ExtensionManager.CreateExtensions<IModuleDataProviderManager>(this);
		}

		/// <summary>
		/// Fills an observable list with every extension that implements IModuleDataImporter,
		/// listens for changes to it, and registers the images before publishing the list.
		/// </summary>
		private void EnsureImporters()
		{
			this.EnsureNotDisposed();

			lock (_SyncRoot)
			{
				if (_Importers == null)
				{
					lock (_SyncRoot)
					{
						ObservableList<IModuleDataImporter> importers = new ObservableList<IModuleDataImporter>(Extensions.FindAll<IModuleDataImporter>());
						importers.CollectionChanged += OnImportersCollectionChanged;

						SharedImageList.AddRange(importers);

						_Importers = importers;
					}
				}
			}
		}

		/// <summary>
		/// CompareExchange with equal values only reads _ImportersState atomically. The importer
		/// needs starting when the manager is in the started state (1) and CanStart holds.
		/// </summary>
		private bool NeedsStart(IModuleDataImporter importer)
		{
			return Interlocked.CompareExchange(ref _ImportersState, 1, 1) == 1
				&& ModuleDataProviderManager.CanStart(importer);
		}

		/// <summary>
		/// Mirror of NeedsStart: true in the stopped state (0) for a running importer that is not a
		/// visual controller.
		/// </summary>
		private bool NeedsStop(IModuleDataImporter importer)
		{
			return Interlocked.CompareExchange(ref _ImportersState, 0, 0) == 0
				&& ModuleDataProviderManager.CanStop(importer);
		}

		/// <summary>
		/// Creates a new session marked active and appends it to SessionCollection. It throws if a
		/// session is already active or nothing has been loaded.
		/// </summary>
		private void OnBeginActiveSession()
		{
			if (ActiveSession != null)
				throw new InvalidOperationException("There is already an active session");
			if (SessionCollection == null)
				throw new InvalidOperationException("Items not loaded");

			lock (_ActiveSessionSync)
			{
				ActiveSession = new ImportedSession
				{
					IsActive = true
				};

				SessionCollection.Add(ActiveSession);
			}
		}

		/// <summary>
		/// Each raw item becomes an ImportedExportableItem when the importer's
		/// DecodedObjectProvider can resolve its key, and an ImportedDataItem otherwise. A session
		/// is opened first if the importer sent data without raising SessionOpened.
		/// </summary>
		private void OnDataReceived(Object sender, ItemEventArgs<IEnumerable<RawDataItem>> e)
		{
			IModuleDataImporter importer = (IModuleDataImporter)sender;
			RawDataItem rawDataItem;
			IDecodedObject decodedObject;
			IImportedItem importedItem;

			lock (_ActiveSessionSync)
			{
				this.EnsureActiveSession();

				foreach (RawDataItem dataItem in e.Item)
				{
					rawDataItem = dataItem;

					importedItem = importer.DecodedObjectProvider.TryGetItem(rawDataItem.Key, out decodedObject) ?
						new ImportedExportableItem(importer, rawDataItem.Key, rawDataItem.Value, decodedObject) : (IImportedItem)new ImportedDataItem(importer, rawDataItem.Key, rawDataItem.Value);

					this.ActiveSession.Add(importedItem);
				}
			}
		}

		/// <summary>
		/// A session holding items is kept and marked inactive, while an empty one is removed from
		/// its parent. For example, an importer that opens and closes with no data leaves nothing
		/// behind.
		/// </summary>
		private void OnEndActiveSession()
		{
			if (ActiveSession == null)
				throw new InvalidOperationException("There is no active session");

			lock (_ActiveSessionSync)
			{
				if (ActiveSession.Count > 0)
					ActiveSession.IsActive = false;
				else
					ActiveSession.Parent.Remove(ActiveSession);

				ActiveSession = null;
			}
		}

		/// <summary>
		/// Moves are ignored because membership does not change. Removed importers are stopped if
		/// running and lose their image, and added ones get an image and start only while the
		/// manager is in the started state.
		/// </summary>
		private void OnImportersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (e.Action != NotifyCollectionChangedAction.Move)
			{
				if (e.OldItems != null)
					foreach (object old in e.OldItems)
					{
						IModuleDataImporter importer = (IModuleDataImporter)old;

						if (ModuleDataProviderManager.CanStop(importer))
							StopImporter(importer);

						SharedImageList.Remove(importer);
					}

				if (e.NewItems != null)
					foreach (object obj in e.NewItems)
					{
						IModuleDataImporter importer = (IModuleDataImporter)obj;

						SharedImageList.Add(importer);

						if (this.NeedsStart(importer))
							this.StartImporter(importer);
					}
			}
		}

		/// <summary>
		/// Ignores a close when no session is active, such as after the data provider view has
		/// already ended it.
		/// </summary>
		private void OnSessionClosed(Object sender, EventArgs e)
		{
			if (ActiveSession != null)
				this.OnEndActiveSession();
		}

		/// <summary>
		/// An open that arrives while a session is active ends that session first, so consecutive
		/// opens give separate sessions.
		/// </summary>
		private void OnSessionOpened(Object sender, ItemEventArgs<string> e)
		{
			if (ActiveSession != null)
				this.OnEndActiveSession();

			this.OnBeginActiveSession();
		}

		/// <summary>
		/// On a read failure the error is reported and an empty collection for the current officer
		/// is used instead, so the importers still start.
		/// </summary>
		private void ReadCallback(IAsyncResult ar)
		{
			Exception error;
			ImportedSessionCollection sessionCollection = EndRead(ar, out error);

			if (error != null)
			{
				ExceptionHandler.Handle(error);
				sessionCollection = new ImportedSessionCollection(this.Session.CurrentUser.OfficerId);
			}

			this.SessionCollection = sessionCollection;
			this.StartImporters();
		}

		/// <summary>
		/// Errors from creation and from assigning the selected controller both go to
		/// ExceptionHandler rather than escaping the async callback.
		/// </summary>
		private void ShowModuleDataProviderCallback(IAsyncResult ar)
		{
			try
			{
				Exception error;
				IVisualController controller = EndCreateDataProvider(ar, out error);

				if (error != null)
					throw error;

				this.Session.SelectedController = (INestedController)controller;
			}
			catch (Exception error)
			{
				ExceptionHandler.Handle(error);
			}
		}

		/// <summary>
		/// Handlers are attached before Start so events raised during Start are not lost. If Start
		/// throws, they are detached again and the exception is rethrown.
		/// </summary>
		private void StartImporter([NotNull] IModuleDataImporter importer)
		{
			if (importer == null)
				throw new ArgumentNullException("importer");

			try
			{
				importer.DataReceived += OnDataReceived;
				importer.SessionOpened += OnSessionOpened;
				importer.SessionClosed += OnSessionClosed;

				importer.Start();
			}
			catch
			{
				importer.DataReceived -= OnDataReceived;
				importer.SessionOpened -= OnSessionOpened;
				importer.SessionClosed -= OnSessionClosed;

				throw;
			}
		}

		/// <summary>
		/// Only the 0-to-1 transition starts the importers, so repeated calls do nothing.
		/// </summary>
		private void StartImporters()
		{
			if (Interlocked.CompareExchange(ref _ImportersState, 1, 0) == 0)
				this.StartStopImporters(this.Importers);
		}

		/// <summary>
		/// The same loop serves both directions; _ImportersState, read inside NeedsStart and
		/// NeedsStop, decides which action applies.
		/// </summary>
		private void StartStopImporters(IEnumerable<IModuleDataImporter> importers)
		{
			foreach (IModuleDataImporter importer in importers)
				if (this.NeedsStart(importer))
					this.StartImporter(importer);
				else if (this.NeedsStop(importer))
					this.StopImporter(importer);
		}

		/// <summary>
		/// The importer is stopped before its handlers are removed.
		/// </summary>
		private void StopImporter([NotNull] IModuleDataImporter importer)
		{
			if (importer == null)
				throw new ArgumentNullException("importer");

			importer.Stop();

			importer.DataReceived -= OnDataReceived;
			importer.SessionOpened -= OnSessionOpened;
			importer.SessionClosed -= OnSessionClosed;
		}

		/// <summary>
		/// Checking _Importers avoids building the importer list only to stop it, and only the
		/// 1-to-0 transition acts.
		/// </summary>
		private void StopImporters()
		{
			if (_Importers != null && Interlocked.CompareExchange(ref _ImportersState, 0, 1) == 1)
				this.StartStopImporters(_Importers);
		}

#pragma warning disable 649
		/// <summary>
		/// Importer run state: 0 means stopped and 1 means started.
		/// </summary>
		private int _ImportersState;
#pragma warning restore 649

		// ============================================================
		//   PRIVATE : METHODS : STATIC CONVERSION
		// ============================================================

		private static bool CanStart(IModuleDataImporter importer)
		{
			// Importers that are visual controllers are never started or stopped by this manager.
			return !importer.IsRunning && !(importer is IVisualController);
		}

		private static bool CanStop(IModuleDataImporter importer)
		{
			return importer.IsRunning && !(importer is IVisualController);
		}

		// ============================================================
		//   INTERNAL : METHODS
		// ============================================================

		internal IAsyncResult BeginCreateDataProvider(AsyncCallback callback, Object state)
		{
			// Runs CreateDataProvider through AsyncResult.BeginBusy and delivers the result or
			// error to EndCreateDataProvider.
			return AsyncResult.BeginBusy<IVisualController>(callback, state, CreateDataProvider);
		}

		/// <summary>
		/// Throws until the stored sessions are loaded. The new provider gets this manager, the
		/// importers and the live collection, and its Closed event is watched.
		/// </summary>
		private IVisualController CreateDataProvider()
		{
			if (SessionCollection == null)
				throw new InvalidOperationException("Items not loaded");

			this.EnsureActiveSession();

			ModuleDataProviders.Controllers.ModuleDataProvider dataProvider = new ModuleDataProviders.Controllers.ModuleDataProvider(this, this.Importers, this.SessionCollection);

			dataProvider.Closed += OnDataProviderClosed;

			return dataProvider;
		}

		internal IVisualController EndCreateDataProvider(IAsyncResult ar, out Exception error)
		{
			return AsyncResult.End<IVisualController>(ar, out error);
		}

		/// <summary>
		/// Unsubscribes from the closed provider, drops the items whose retention is
		/// RemoveOnDataProviderViewClose, and ends the active session.
		/// </summary>
		private void OnDataProviderClosed(Object sender, EventArgs e)
		{
			ModuleDataProviders.Controllers.ModuleDataProvider dataProvider = (ModuleDataProviders.Controllers.ModuleDataProvider)sender;

			dataProvider.Closed -= OnDataProviderClosed;

			this.SessionCollection.RemoveMatchingDataItems(ImportedDataRetention.RemoveOnDataProviderViewClose);

			if (this.ActiveSession != null)
				this.OnEndActiveSession();
		}

	// ============================================================
		//   FILE : ModuleDataProviderManager_SessionCollection.cs
		// ============================================================

		#region Methods: Operations

		internal IAsyncResult BeginDelete(AsyncCallback callback, object state)
		{
			// This begins a delete of the stored record for the current officer.
			return LocalDataAccess.BeginDelete(new ImportedSessionCollection(this.Session.CurrentUser.OfficerId).AsEnumerable(), callback, state);
		}

		/// <summary>
		/// The lookup key is a new empty collection for the current officer, and the result is
		/// materialised as an ImportedSessionCollection.
		/// </summary>
		internal IAsyncResult BeginRead(AsyncCallback callback, object state)
		{
			return LocalDataAccess.BeginSelect(new ImportedSessionCollection(this.Session.CurrentUser.OfficerId).AsEnumerable(), callback, state, typeof(ImportedSessionCollection));
		}

		/// <exception cref="ArgumentNullException"><paramref name="value"/> is <c>null</c>.</exception>
		internal IAsyncResult BeginWrite([NotNull] ImportedSessionCollection value, AsyncCallback callback, object state)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			// Removes the empty sessions from the collection passed in, so callers pass a clone.
			// If nothing is left, the stored record is deleted instead of saved: sessions with
			// counts 0 and 3 give a save of one session, and two empty sessions give a delete.
			IImportedSession[] removeItems = value.OfType<IImportedSession>().Where(x => x.Count == 0).ToArray();
			foreach (IImportedSession item in removeItems)
				value.Remove(item);

			return value.Count > 0 ?
				LocalDataAccess.BeginSave(value.AsEnumerable(), callback, state) : LocalDataAccess.BeginDelete(value.AsEnumerable(), callback, state);
		}

		internal void EndDelete(IAsyncResult ar, out Exception error)
		{
			LocalDataAccess.EndDelete(ar, out error);
		}

		/// <summary>
		/// Returns null on error, which ReadCallback replaces. When one stored collection comes
		/// back, every IImportedDataItem in its tree is re-linked to the importer whose name
		/// matches, ignoring case, and an unknown name throws.
		/// </summary>
		internal ImportedSessionCollection EndRead(IAsyncResult ar, out Exception error)
		{
			ImportedSessionCollection result = null;

			// With no stored collection, an empty one for the current officer is returned.
			var outValues = LocalDataAccess.EndSelect<ImportedSessionCollection>(ar, out error);
			if (error == null)
			{
				if (outValues.TryGetSingle(out result))
				{
					var grouping = result.SelectMany(x => x.GetDescendantsAndSelf()).OfType<IImportedDataItem>()
						.GroupBy(x => x.ImporterName, StringComparer.OrdinalIgnoreCase);

					foreach (var group in grouping)
					{
						string importerName = group.Key;
						IModuleDataImporter importer;

						if (!Importers.TryGetFirst(x => string.Equals(importerName, x.Name, StringComparison.OrdinalIgnoreCase), out importer))
							throw new InvalidOperationException(string.Format("Unable to locate interface importer '{0}'", importerName));

						group.ForEach(x => x.SetParent(importer));
					}
				}
				else
					result = new ImportedSessionCollection(this.Session.CurrentUser.OfficerId);
			}

			return result;
		}

		internal void EndWrite(IAsyncResult ar, out Exception error)
		{
			LocalDataAccess.EndSave(ar, out error);
		}

		#endregion

		#region Methods: Implementation

		/// <summary>
		/// Created with -1 ms as both due time and period; each save is scheduled explicitly
		/// through StartSingle.
		/// </summary>
		private void EnsureSaveTimer()
		{
			this.EnsureNotDisposed();

			if (_SaveTimer == null)
				_SaveTimer = new SafeTimer(OnSaveAlert, null, TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
		}

		/// <summary>
		/// Does nothing when no changes are pending. Otherwise it spins with 1 ms sleeps until it
		/// holds the write slot, rechecks the count, and blocks on the event until SaveThen reports
		/// success or failure. It then releases the slot.
		/// </summary>
		private void Flush()
		{
			if (_SaveCount > 0)
			{
				while (Interlocked.CompareExchange(ref _WriteState, WRITE_STATE_WRITING, WRITE_STATE_NONE) != WRITE_STATE_NONE)
					Thread.Sleep(1);

				try
				{
					if (_SaveCount > 0)
					{
						using (ManualResetEvent waitHandle = new ManualResetEvent(false))
						{
							this.SaveThen(() => waitHandle.Set(),
								(error) =>
								{
									ExceptionHandler.Handle(error);
									waitHandle.Set();
								});

							waitHandle.WaitOne();
						}
					}
				}
				finally
				{
					Interlocked.Exchange(ref _WriteState, WRITE_STATE_NONE);
				}
			}
		}

		/// <summary>
		/// Any property or relayed change in the collection schedules a save.
		/// </summary>
		private void OnImportedSessionCollectionSomethingChanged(object sender, EventArgs e)
		{
			this.StartSaveTimer();
		}

		/// <summary>
		/// When the write slot is busy, it reschedules itself for another 0.5 seconds. Otherwise it
		/// decrements _SaveCount to zero, so three changes (a count of 3) give one write. If
		/// BeginWrite throws, the slot is released and the error is reported.
		/// </summary>
		private void OnSaveAlert(object state)
		{
			if (_SaveCount > 0)
			{
				try
				{
					if (Interlocked.CompareExchange(ref _WriteState, WRITE_STATE_WRITING, WRITE_STATE_NONE) == WRITE_STATE_NONE)
					{
						while (Interlocked.Decrement(ref _SaveCount) > 0)
							;

						try
						{
							// Writing a clone lets BeginWrite remove empty sessions and persist a
							// snapshot while importers keep changing the live collection.
							ImportedSessionCollection saveItems = SessionCollection.Clone();

							BeginWrite(saveItems,
								SaveCallback, null);
						}
						catch
						{
							Interlocked.Exchange(ref _WriteState, WRITE_STATE_NONE);
							throw;
						}
					}
					else
						this.SaveTimer.StartSingle(_SaveDelay);
				}
				catch (Exception error)
				{
					ExceptionHandler.Handle(error);
				}
			}
		}

		/// <summary>
		/// For the old collection it stops listening and ends the active session. It waits for the
		/// write slot, drops the RemoveOnLogout items, writes a clone synchronously and clears the
		/// collection. For the new collection, items left under either retention rule are removed
		/// first, with a save scheduled if anything went, and then listening starts.
		/// </summary>
		private void OnSessionCollectionChanged(ImportedSessionCollection oldValue, ImportedSessionCollection newValue)
		{
			if (oldValue != null)
			{
				this.StopListeningToImportedSessionCollection(oldValue);

				if (this.ActiveSession != null)
					this.OnEndActiveSession();

				while (Interlocked.CompareExchange(ref _WriteState, WRITE_STATE_WRITING, WRITE_STATE_NONE) != WRITE_STATE_NONE)
					Thread.Sleep(1);

				oldValue.RemoveMatchingDataItems(ImportedDataRetention.RemoveOnLogout);

				try
				{
					Exception error;

					IAsyncResult ar = BeginWrite(oldValue.Clone(), null, null);
					EndWrite(ar, out error);

					if (error != null)
						throw error;
				}
				catch (Exception error)
				{
					ExceptionHandler.Handle(error);
				}
				finally
				{
					Interlocked.Exchange(ref _WriteState, WRITE_STATE_NONE);
				}

				oldValue.Clear();
			}

			if (newValue != null)
			{
				if (newValue.RemoveMatchingDataItems(ImportedDataRetention.RemoveOnDataProviderViewClose)
					|| newValue.RemoveMatchingDataItems(ImportedDataRetention.RemoveOnLogout))
					this.StartSaveTimer();

				this.StartListeningToImportedSessionCollection(newValue);
			}
		}

		/// <summary>
		/// Reschedules when more changes arrived during the write, and always releases the slot
		/// that OnSaveAlert took.
		/// </summary>
		private void SaveCallback(IAsyncResult ar)
		{
			try
			{
				Exception error;

				EndWrite(ar, out error);
				if (error != null)
					ExceptionHandler.Handle(error);

				if (_SaveCount > 0)
					this.SaveTimer.StartSingle(_SaveDelay);
			}
			finally
			{
				Interlocked.Exchange(ref _WriteState, WRITE_STATE_NONE);
			}
		}

		/// <summary>
		/// Blocking write of a clone: it waits for the slot, reports any error, and releases the
		/// slot in every case.
		/// </summary>
		private void SaveSync(ImportedSessionCollection saveItems)
		{
			while (Interlocked.CompareExchange(ref _WriteState, WRITE_STATE_WRITING, WRITE_STATE_NONE) != WRITE_STATE_NONE)
				Thread.Sleep(1);

			try
			{
				Exception error;

				IAsyncResult ar = BeginWrite(saveItems.Clone(), null, null);
				EndWrite(ar, out error);

				if (error != null)
					throw error;
			}
			catch (Exception error)
			{
				ExceptionHandler.Handle(error);
			}
			finally
			{
				Interlocked.Exchange(ref _WriteState, WRITE_STATE_NONE);
			}
		}

		/// <summary>
		/// Calls success immediately when nothing is pending. Otherwise it repeats drain-then-clone
		/// until no change arrived after the clone, then writes asynchronously with both callbacks
		/// packed into the state. Synchronous errors go straight to failure.
		/// </summary>
		private void SaveThen(Action success, Action<Exception> failure)
		{
			if (_SaveCount == 0)
				success();
			else
			{
				Exception error = null;

				try
				{
					ImportedSessionCollection saveItems;
					do
					{
						while (Interlocked.Decrement(ref _SaveCount) > 0)
							;

						saveItems = SessionCollection.Clone();
					}
					while (_SaveCount > 0);

					BeginWrite(saveItems, SaveThenCallback, new object[] { success, failure });
				}
				catch (Exception e)
				{
					error = e;
				}

				if (error != null)
					failure(error);
			}
		}

		/// <summary>
		/// Unpacks the two callbacks from SaveThen's state array; a thrown EndWrite error is
		/// treated like a reported one.
		/// </summary>
		private void SaveThenCallback(IAsyncResult ar)
		{
			Action success;
			Action<Exception> failure;
			ar.CastAsyncState(out success, out failure);

			Exception error;
			try
			{
				this.EndWrite(ar, out error);
			}
			catch (Exception e)
			{
				error = e;
			}

			if (error != null)
				failure(error);
			else
				success();
		}

		private void StartListeningToImportedSessionCollection(ImportedSessionCollection value)
		{
			value.PropertyChanged += OnImportedSessionCollectionSomethingChanged;
			value.RelayPropertyChanged += OnImportedSessionCollectionSomethingChanged;
			value.RelayCollectionChanged += OnImportedSessionCollectionSomethingChanged;
		}

		/// <summary>
		/// The count is raised before the timer is armed, so OnSaveAlert never fires with the new
		/// change uncounted.
		/// </summary>
		private void StartSaveTimer()
		{
			Interlocked.Increment(ref _SaveCount);
			SaveTimer.StartSingle(_SaveDelay);
		}

		private void StopListeningToImportedSessionCollection(ImportedSessionCollection value)
		{
			value.PropertyChanged -= OnImportedSessionCollectionSomethingChanged;
			value.RelayPropertyChanged -= OnImportedSessionCollectionSomethingChanged;
			value.RelayCollectionChanged -= OnImportedSessionCollectionSomethingChanged;
		}

		#endregion

	// ============================================================
		//   FILE : ModuleDataProviderManager_SynchronizedHeader.cs
		// ============================================================

		#region IHeaderController

		private EventHandler<ValueChangedEventArgs<Control>> _HeaderChanged;
		/// <summary>
		/// Lock-free add: it combines with the current delegate and swaps it in with
		/// CompareExchange, retrying if another thread changed the field in between.
		/// </summary>
		public event EventHandler<ValueChangedEventArgs<Control>> HeaderChanged
		{
			add
			{
				EventHandler<ValueChangedEventArgs<Control>> initialValue = _HeaderChanged;
				EventHandler<ValueChangedEventArgs<Control>> assumedValue;
				do
				{
					assumedValue = initialValue;
					EventHandler<ValueChangedEventArgs<Control>> newValue = (EventHandler<ValueChangedEventArgs<Control>>)Delegate.Combine(assumedValue, value);
					initialValue = Interlocked.CompareExchange(ref _HeaderChanged, newValue, assumedValue);
				}
				while (initialValue != assumedValue);
			}
			// Same retry loop as add, using Delegate.Remove.
			remove
			{
				EventHandler<ValueChangedEventArgs<Control>> initialValue = _HeaderChanged;
				EventHandler<ValueChangedEventArgs<Control>> assumedValue;
				do
				{
					assumedValue = initialValue;
					EventHandler<ValueChangedEventArgs<Control>> newValue = (EventHandler<ValueChangedEventArgs<Control>>)Delegate.Remove(assumedValue, value);
					initialValue = Interlocked.CompareExchange(ref _HeaderChanged, newValue, assumedValue);
				}
				while (initialValue != assumedValue);
			}
		}
		/// <summary>
		/// Checks the field directly so that asking does not create the part.
		/// </summary>
		protected bool IsHeaderCreated
		{
			get{ return _SynchronizedHeader != null && _SynchronizedHeader.IsCreated; }
		}
		/// <summary>
		/// Creates the part on first access.
		/// </summary>
		protected SynchronizedVisualPart<Control> SynchronizedHeader
		{
			get
			{
				EnsureSynchronizedHeader();
				return _SynchronizedHeader;
			}
		}

		public void SetHeader(Control value)
		{
			SynchronizedHeader.SetPart(value);
		}
		bool IHeaderController.TryDestroyHeader()
		{
			return TryDestroyHeader();
		}
		public bool TryGetExistingHeader(out Control result)
		{
			return SynchronizedHeader.TryGetExistingVisualPart(out result);
		}
		public bool TryGetOrCreateHeader(ViewContext context, out Control result)
		{
			return SynchronizedHeader.TryGetOrCreateVisualPart(context, out result);
		}

		#endregion
		#region Methods: Implementation Only

		/// <summary>
		/// Destroy callback given to SynchronizedVisualPart: it disposes the value when it is
		/// IDisposable.
		/// </summary>
		protected virtual void DestroyHeader([NotNull] object value)
		{
			if (value == null)
				throw new ArgumentNullException("value");

			IDisposable disposable;
			if ((disposable = value as IDisposable) != null)
				disposable.Dispose();
		}
		/// <summary>
		/// Refuses to create the part once the manager is disposing or disposed.
		/// </summary>
		private void EnsureSynchronizedHeader()
		{
			this.EnsureNotDisposed();

			if (_SynchronizedHeader == null)
			{
				this.EnsureNotDisposing();
				_SynchronizedHeader = new SynchronizedVisualPart<Control>(IsControllerState,
					TryCreateHeader, DestroyHeader);
				_SynchronizedHeader.PartChanged += OnHeaderChanged;
			}
		}
		/// <summary>
		/// Pushes the new value back into the part, then raises HeaderChanged.
		/// </summary>
		private void OnHeaderChanged(object sender, ValueChangedEventArgs<Control> e)
		{
			if (_SynchronizedHeader != null)
				_SynchronizedHeader.SetPart(e.Value);

			OnHeaderChanged(e);
		}
		/// <summary>
		/// The handler is copied into a local first, so a concurrent remove between the check and
		/// the call cannot leave it null.
		/// </summary>
		protected virtual void OnHeaderChanged(ValueChangedEventArgs<Control> e)
		{
			EventHandler<ValueChangedEventArgs<Control>> handler = _HeaderChanged;
			if (handler != null)
				handler(this, e);
		}
		/// <summary>
		/// Create callback for the part; it always reports failure and gives null.
		/// </summary>
		protected bool TryCreateHeader(ViewContext context, out Control result)
		{
			result = null;
			return false;
		}
		/// <summary>
		/// Returns false when no part has been created yet.
		/// </summary>
		protected bool TryDestroyHeader()
		{
			return _SynchronizedHeader != null && _SynchronizedHeader.TryDestroyVisualPart();
		}
		private SynchronizedVisualPart<Control> _SynchronizedHeader;

		#endregion
	}
}
