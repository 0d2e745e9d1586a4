/*
 * Defines the contract for a module manager: a controller that exposes a module session's summary
 * items, scan processing, updates, and the asynchronous create, read, write, print, reissue,
 * remove and sync operations on module data objects. Every asynchronous operation follows the
 * Begin/End pattern, so the IAsyncResult returned by a Begin call is passed to the matching End
 * call to collect the result and any error. ModuleManagerState reports busy phases, and
 * ModuleStateChanged is the event tied to those states.
 */
namespace Vellalor.digiTICKET.Modules.ModuleManagers {
    using Controls.Mvc;
    using Controls.Mvc.Controllers;
    using Data;
    using Data.DataFramework;
    using Data.DataObjects;
    using Modules.Controllers;
    using Scanning;
    using SummaryItems;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.ServiceModel;
    using Utilities.Annotations;
    using Utilities.Decorators;
    using Utilities.Events;
    using System.Windows.Input;
    using IModulesSession = ModuleSessions.Controllers.IModulesSession;

    /// <summary>
    /// Combines the controller, scanning, updating, extension and list view decoration roles, so an
    /// implementation has to satisfy every one of these inherited interfaces.
    /// </summary>
    public interface IModuleManager : Controls.Mvc.Controllers.IController, IEnsurable, IItemDecorator<ISummaryItem, System.Windows.Forms.ListViewItem>, IItemDecorator<System.Windows.Forms.ListViewItem>, IItemDecorator, IScanProcessor, IUpdatable, IExtension<IModulesSession> {
        event EventHandler<ValueChangedFromEventArgs<ModuleManagerStates>> ModuleStateChanged;

        ICommand CreateNewCommand { get; }

        IOfficer CurrentOfficer { get; }

        ModuleManagerStates ModuleManagerState { get; }

        string Name { get; }

        IModuleDataObject PreviousDataObject { get; }

        IModulesSession Session { get; }

        ICollection<ISummaryItem> Summaries { get; }

        CitationNumberUsage[] Usages { get; }

        void RefreshSummaries();

        IAsyncResult BeginCreateClones([NotNull] IModuleDataObject value, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);

        IAsyncResult BeginCreateModule([NotNull] ISummaryItem value, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);

        /// <summary>
        /// This overload has no summary item to start from, unlike the one above.
        /// </summary>
        IAsyncResult BeginCreateModule(AsyncCallback callback, object state);

        IAsyncResult BeginPrint([NotNull] IModuleDataObject value, AsyncCallback callback, object state);

        IAsyncResult BeginRead([NotNull] ISummaryItem value, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);

        IAsyncResult BeginReissue([NotNull] IModuleDataObject selectedItem, AsyncCallback callback, object state);

        IAsyncResult BeginRemove([NotNull] IModuleDataObject value, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);

        IAsyncResult BeginSync([NotNull] IApplicationUserDeviceCredentials credentials, [CanBeNull] TextWriter writer, [CanBeNull] AsyncCallback callback, [CanBeNull] object state);

        IAsyncResult BeginWrite([NotNull] IModuleDataObject value, AsyncCallback callback, object state);

        bool Contains([NotNull] IModuleDataObject value);

        void EndCreateClones([NotNull] IAsyncResult ar, out Exception error);

        IModule EndCreateModule(IAsyncResult ar, out Exception error);

        void EndPrint([NotNull] IAsyncResult ar, out Exception error);

        IModuleDataObject EndRead([NotNull] IAsyncResult ar, out Exception error);

        IModule EndReissue([NotNull] IAsyncResult ar, out Exception error);

        IModuleDataObject EndRemove([NotNull] IAsyncResult ar, out Exception error);

        /// <summary>
        /// Unlike the other End methods, sync reports failures as a sequence of exceptions rather
        /// than a single out error.
        /// </summary>
        IEnumerable<Exception> EndSync([NotNull] IAsyncResult ar);

        IModuleDataObject EndWrite([NotNull] IAsyncResult ar, out Exception error);

        bool TryGetUiSetting(out Setting result);

        void UpdateCurrentUser(IOfficer officer);
    }

    /// <summary>
    /// Bit flags, so several busy phases can be active at once; for example, UpdatingFromServer |
    /// Syncing is 1 | 4 = 5, and None (0) means no flag is set.
    /// </summary>
    [Flags]
    public enum ModuleManagerStates {
        None = 0,
        UpdatingFromServer = 1,
        ReadingSummaryItems = 1 << 1,
        Syncing = 1 << 2
    }
}
