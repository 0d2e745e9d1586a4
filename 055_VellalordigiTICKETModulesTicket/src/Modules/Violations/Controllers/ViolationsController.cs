/*
 * Manages the list of violations added to one incident and keeps it in step with the incident's
 * tickets, the common ordinance list input and a list view. Selection flows both ways: picking an
 * ordinance in the common list clears the selected violation, and selecting a violation loads its
 * snapshot into the violation-specific inputs and selects its ordinance. Three integer state
 * fields act as re-entrancy guards, so these mutual updates do not loop through each other. Add,
 * Print and Remove commands are built lazily for the view, and their enabled state is recomputed
 * on lock, selection and collection changes. Adding or removing through the commands starts an
 * asynchronous write of the module, whose failures are reported through ExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.ConfigurationSettings;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Layout;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Providers;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Modules.Modules.InputElements;
using Vellalor.digiTICKET.Modules.Modules.InputInfos;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Views;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup;
using Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.ViolationLookup.Controllers;
using Vellalor.digiTICKET.Modules.Ticket.ModuleManager;
using Vellalor.digiTICKET.Modules.ModuleSessions.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections;
using Vellalor.digiTICKET.Utilities.Collections.Ordered;
using Vellalor.digiTICKET.Utilities.Collections.Trees;
using Vellalor.digiTICKET.Utilities.Commanding;
using Vellalor.digiTICKET.Utilities.Decorators;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Providers;

namespace Vellalor.digiTICKET.Modules.Ticket.Modules.Violations.Controllers
{
    public class ViolationsController : NestedVisualController<ViolationsView>, IViolationsController
    {
        #region Constants

        private const string ITEM_NOT_SELECTED_TO_ADD_MESSAGE = "Please select an item from the violation list or select an item in Lookup";

        private const string ADD_VIOLATION_ALREADY_EXISTS_MESSAGE = "This ticket is already in the list of tickets.";

        private const string ADD_VIOLATION_NO_TICKET_NUMBERS_MESSAGE = "You cannot add this violation. You do not have any more ticket numbers available.";

        /// <summary>
        /// The {0} placeholder is filled with Incident.MaxTickets using the invariant culture, so a
        /// maximum of 3 gives "only have 3 violation(s) per incident".
        /// </summary>
        private const string ADD_VIOLATION_TOO_MANY_MESSAGE = "You cannot add this violation. You may only have {0} violation(s) per incident.";

        private const string DELETE_VIOLATION_CONFIRMATION_MESSAGE = "Are you sure you want to delete this item?";

        private const string DELETE_VIOLATION_CONFIRMATION_TITLE = "Delete Ticket";

        /// <summary>
        /// Thrown by the Remove command handler when no violation is selected.
        /// </summary>
        protected const string ITEM_NOT_SELECTED_MESSAGE = "Please select an item from the list in order to perform this action.";

        #endregion

        #region Enumerations

        /// <summary>
        /// Keys of the lazily built command dictionary; each key maps to a factory for the command
        /// bound to the matching private handler.
        /// </summary>
        private enum CommandType
        {
            Add = 0,
            Remove = 1,
            Print = 2,
        } // enum

        #endregion   

        #region Fields

        /// <summary>
        /// Fixed in the constructor; when non-null, EnsureViolations builds a sorted list instead
        /// of an insertion-ordered one.
        /// </summary>
        private IComparer<Violation> _Comparer;
        /// <summary>
        /// Stays null until EnsureViolations runs, and is set back to null by Dispose.
        /// </summary>
        private IList<Violation> _Violations;

        private SynchronizedCommandDictionary<CommandType> _Commands;

        /// <summary>
        /// Kept only so Dispose can detach the ValueChanged handler from the same input it was
        /// attached to.
        /// </summary>
        private IInputElement _CommonListInput;
        /// <summary>
        /// Set to 1 while a value coming from the common list input is being applied to
        /// SelectedOrdinance, so OnSelectedOrdinanceChanged does not write that value back into the
        /// input.
        /// </summary>
        private int _CommonListValueState;

        /// <summary>
        /// Non-null only while ShowViolationLookup is running; OnSelectedViolationChanged then
        /// accepts ordinances that are not in the common list.
        /// </summary>
        private ViolationLookupController _CurrentViolationLookup;

        private IInputElement _InputElement;

        /// <summary>
        /// A read-only wrapper over the same list object as _Violations, handed out through the
        /// Violations property and used as the view's items source.
        /// </summary>
        private IReadOnlyList<Violation> _ReadOnlyViolations;

        private IOrdinance _SelectedOrdinance;
        /// <summary>
        /// Set to 1 while OnSelectedOrdinanceChanged is syncing other state, so handlers it
        /// triggers skip their own ordinance updates.
        /// </summary>
        private int _SelectedOrdinanceState;

        private Violation _SelectedViolation;
        /// <summary>
        /// Set to 1 while OnSelectedViolationChanged is syncing, so a nested ordinance change
        /// neither clears the violation being selected nor refreshes commands early.
        /// </summary>
        private int _SelectedViolationState;

        /// <summary>
        /// Each Known flag records that its matching Show flag has been computed, so the page is
        /// scanned for a manual button at most once per controller.
        /// </summary>
        private bool _ShowAddButtonKnown;
        private bool _ShowAddButtton;

        private bool _ShowRemoveButtonKnown;
        private bool _ShowRemoveButtton;

        private bool _ShowPrintButtonKnown;
        private bool _ShowPrintButtton;

        #endregion

        #region Properties

        /// <summary>
        /// Returns a new provider on every read; ShowViolationLookup reads it once for each lookup
        /// it opens.
        /// </summary>
        protected virtual ILayoutProvider<IViolationProperty> ViolationPropertyLayoutProvider
        {
            get { return new ViolationPropertyFlowLayoutProvider(); }
        }

        protected virtual IAssociatedItemProvider<IInputInfo, IViolationProperty> ViolationPropertyProvider
        {
            get { return new ViolationPropertyProvider(); }
        }

        /// <summary>
        /// Yields the violation input group's inputs that exist and that InputInfoComparer places
        /// strictly after the common list input and strictly before the violations list input. The
        /// two inputs are read once when the property is called, but the query is deferred and is
        /// evaluated again on each enumeration.
        /// </summary>
        public IEnumerable<IInputInfo> ViolationSpecificInputs
        {
            get
            {
                var comparer = new InputInfoComparer();
                var commonListInput = CommonListInput;
                var violationsListInput = ViolationListInput;

                return Module.IncidentInputs.Violation
                    .Where(x => x.Exists && comparer.Compare(x, commonListInput) > 0 && comparer.Compare(x, violationsListInput) < 0)
                    .OrderBy(comparer);
            }
        }

        #endregion

        #region Behaviors

        /// <summary>
        /// Throws when a lookup is already open. The using block disposes the lookup once Show
        /// returns. The selected ordinance is cleared first, so the lookup starts with no ordinance
        /// chosen. Afterwards the last violation in the list is selected, which is the last in sort
        /// order when a comparer is set.
        /// </summary>
        public virtual void ShowViolationLookup()
        {
            if (_CurrentViolationLookup != null)
            {
                throw new InvalidOperationException("Lookup is already displayed");
            }

            using (_CurrentViolationLookup = new ViolationLookupController(this))
            {
                _CurrentViolationLookup.ViolationPropertyItemProvider = ViolationPropertyProvider;
                _CurrentViolationLookup.ViolationPropertyLayoutProvider = ViolationPropertyLayoutProvider;

                SelectedOrdinance = null;
                _CurrentViolationLookup.Show();
            }

            _CurrentViolationLookup = null;
            if (Violations.Count > 0) SelectedViolation = Violations[Violations.Count - 1];
        }

        protected ITicketModuleManager ModuleManager
        {
            get { return Module.ModuleManager; }
        }

        protected IModulesSession Session
        {
            get { return ModuleManager.Session; }
        }

        /// <summary>
        /// Creates the backing list on first access and throws once the controller is disposed.
        /// </summary>
        public IReadOnlyList<Violation> Violations
        {
            get
            {
                EnsureViolations();
                return _ReadOnlyViolations;
            }
        }

        #endregion

        #region Behaviors

        /// <summary>
        /// Throws a ValidationException when no ordinance is selected; AddViolation then applies
        /// every add rule and starts the save.
        /// </summary>
        public virtual void AddSelectedViolation()
        {
            if (_SelectedOrdinance == null) throw new ValidationException(ITEM_NOT_SELECTED_TO_ADD_MESSAGE);

            var item = CreateViolation(_SelectedOrdinance);
            AddViolation(item);
        }

        public void ClearViolations()
        {
            if (_Violations == null) return;
            // Each item is passed to OnRemoveViolation while the list is still intact, because
            // that method looks up the item's index in _Violations. Going from last to first means
            // removing a ticket from the incident never shifts the tickets still to be removed.
            foreach (var item in _Violations.Reverse().ToList()) OnRemoveViolation(item);
            _Violations.Clear();
        }

        /// <summary>
        /// Snapshots the current values of the violation-specific inputs into the new violation, so
        /// what the user typed travels with it.
        /// </summary>
        public Violation CreateViolation(IOrdinance value)
        {
            if (value == null) throw new ArgumentNullException("value");

            var result = new Violation(this) { Ordinance = value };
            result.UpdateSnapshotFromInputs();
            return result;
        }

        /// <summary>
        /// Invalid tickets are removed first. Each remaining ticket that has an ordinance is
        /// wrapped in a violation whose snapshot comes from the ticket. Setting SelectedOrdinance
        /// for each one means the last loaded ticket's ordinance ends up selected.
        /// ForceAddViolation skips the add rules and the save, because these tickets already belong
        /// to the incident.
        /// </summary>
        void IViolationsController.Load(Incident incident)
        {
            if (incident == null) throw new ArgumentNullException("incident");

            RemoveOrResetInvalidTickets(incident);
            foreach (var ticket in incident.Tickets)
            {
                if (ticket.OrdinanceSafe != null)
                {
                    SelectedOrdinance = ticket.OrdinanceSafe;

                    var violation = new Violation(this)
                    {
                        Ordinance = ticket.OrdinanceSafe,
                        Ticket = ticket
                    };

                    violation.UpdateSnapshotFromSource(ticket);
                    ForceAddViolation(violation);
                }
            }
        }

        /// <summary>
        /// Collects tickets whose ordinance can no longer be resolved, and warns only for those
        /// that still carry an ordinance id. If the incident would be left with no tickets, the
        /// first collected ticket is kept with its ordinance cleared. For example, with two tickets
        /// that are both invalid, both are removed and one is re-added blank. With three tickets
        /// and one invalid, only that one is removed.
        /// </summary>
        private void RemoveOrResetInvalidTickets(Incident incident)
        {
            List<Vellalor.digiTICKET.Data.DataFramework.Ticket> removeList = new List<Vellalor.digiTICKET.Data.DataFramework.Ticket>();
            foreach (var ticket in incident.Tickets)
            {
                if (ticket.OrdinanceSafe == null)
                {
                    removeList.Add(ticket);

                    if (!String.IsNullOrEmpty(ticket.OrdinanceId))
                        MessageHandler.ShowWarning(
                        string.Format("Pending Ticket {0} contains a violation that has been deactivated and will be removed. Please review the violation(s) on this ticket, the citation number(s) assigned may have changed.", ticket.CitationNumber), "Invalid Ordinance");
                }
            }

            if (removeList.Any())
            {
                // Citation numbers are unassigned before the ticket list changes, so numbers are
                // assigned again against the resulting set of tickets.
                ModuleManager.CitationNumbersUnassign(Module.DataObject);

                if(Module.DataObject.Tickets.Count() - removeList.Count() == 0)
                {
                    var remainingValidTicket = removeList.First();
                    remainingValidTicket.Ordinance = null;
                    Module.DataObject.Tickets.RemoveItems(removeList);
                    Module.DataObject.Tickets.Add(remainingValidTicket);
                }
                else
                {
                    Module.DataObject.Tickets.RemoveItems(removeList);
                }
            }
        }

        /// <summary>
        /// Always asks the user for confirmation before removing.
        /// </summary>
        public bool RemoveViolation(Violation item)
        {
            return RemoveViolation(item, true);
        }

        /// <summary>
        /// Returns true only when the item is in the list, the user confirmed or prompting was off,
        /// and the list removal succeeded. A null item throws. The user's answer is logged.
        /// </summary>
        public virtual bool RemoveViolation(Violation item, bool prompt)
        {
            if (item == null) throw new ArgumentNullException("item");

            EnsureViolations();

            var result = false;
            if (_Violations.Contains(item))
            {
                var proceedWithDelete = false;
                if (prompt)
                {
                    proceedWithDelete = MessageHandler.ShowQuestion(DELETE_VIOLATION_CONFIRMATION_MESSAGE, DELETE_VIOLATION_CONFIRMATION_TITLE, MessageBoxButtons.YesNo) == DialogResult.Yes;
                    Log.Add(string.Format("Remove Violation Response: {0}", proceedWithDelete ? "YES" : "NO"), LogMessageType.Info);
                }
                else
                {
                    Log.Add("Removing Violation Without Prompt;", LogMessageType.Info);
                }

                if (proceedWithDelete || !prompt)
                {
                    // Must run before the list removal, because OnRemoveViolation finds the
                    // matching ticket by this item's index in _Violations.
                    OnRemoveViolation(item);
                    result = _Violations.Remove(item);
                }
            }

            return result;
        }

        /// <summary>
        /// Inputs that are not actually visible are skipped, so hidden fields never block an add.
        /// </summary>
        public IEnumerable<ValidationResult> ValidateViolationSpecificInputs()
        {
            return ViolationSpecificInputs.Where(x => x.IsActuallyVisible()).Validate();
        }

        #endregion

        #region Methods

        /// <summary>
        /// A null ordinance is rejected with a message aimed at the user. EnsureCanAdd then throws
        /// a ValidationException for any broken rule, in which case nothing is added or saved.
        /// After the add, OnViolationAdded selects the new item, and the incident is saved
        /// asynchronously.
        /// </summary>
        private void AddViolation(Violation item)
        {
            if (item.Ordinance == null) throw new ValidationException("You must first select an item from the list above.");

            EnsureViolations();
            EnsureCanAdd(item);

            //in case they just deleted a ticket and are now adding one, unassigned the citation numbers so it will use the correct citation number form
            ModuleManager.CitationNumbersUnassign(Module.DataObject);

            _Violations.Add(item);
            OnViolationAdded(item);

            // begin save of incident
            Module.BeginWrite(OnWriteCallback, null);
        }

        /// <summary>
        /// EndWrite reports a failure through its out parameter. Rethrowing it here sends it
        /// through the same ExceptionHandler path as any exception thrown by EndWrite itself.
        /// </summary>
        private void OnWriteCallback(IAsyncResult ar)
        {
            try
            {
                Exception exception;

                Module.EndWrite(ar, out exception);

                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// The checks run in this order, and the first failure throws: duplicate ordinance,
        /// incident full, no ticket numbers left, then the first invalid visible violation-specific
        /// input. A null CanAddMultiple counts as false, so such an ordinance may appear only once.
        /// </summary>
        protected virtual void EnsureCanAdd([NotNull] Violation item)
        {
            EnsureNotDisposed();
            EnsureNotDisposing();

            if (item == null) throw new ArgumentNullException("item");
            if (item.Ordinance == null) throw new InvalidOperationException("IOrdinance not set");

            var ordinanceId = item.Ordinance.OrdinanceId;

            //if cannot multiple of this type already in incident
            if (!item.Ordinance.CanAddMultiple.GetValueOrDefault()
                && _Violations.Any(x => x.Ordinance.OrdinanceId == ordinanceId))
            {
                throw new ValidationException(ADD_VIOLATION_ALREADY_EXISTS_MESSAGE);
            }

            //if not enough room until max # tickets in incident
            if (_Violations.Count >= Incident.MaxTickets)
            {
                throw new ValidationException(string.Format(CultureInfo.InvariantCulture,
                    ADD_VIOLATION_TOO_MANY_MESSAGE, Incident.MaxTickets));
            }

            //if out of ticket numbers i.e. remaining ticket's is zero
            if (item.TicketType != null)
            {
                var ticketTypeParameterId = item.TicketTypeParameterId;

                //if there are only 0 remaining for this ticket's type...
                if (Incident.IsSingleCitationNumberPerIncident)
                {
                    //if current incident has no tickets of this type...
                    if (_Violations.All(x => x.TicketTypeParameterId != ticketTypeParameterId))
                    {
                        if (Session.CurrentUser.GetRemainingTicketCount(item.TicketType) < 1)
                        {
                            throw new ValidationException(ADD_VIOLATION_NO_TICKET_NUMBERS_MESSAGE);
                        }
                    }
                }
                else
                {
                    // Otherwise every added violation with a ticket type requires at least one
                    // remaining ticket number for that type.
                    if (Session.CurrentUser.GetRemainingTicketCount(item.TicketType) < 1)
                    {
                        throw new ValidationException(ADD_VIOLATION_NO_TICKET_NUMBERS_MESSAGE);
                    }
                }
            }

            //Validate the item sepcific inputs
            ValidationResult firstInvalidValue;
            if (ValidateViolationSpecificInputs().TryGetFirst(out firstInvalidValue))
            {
                throw new ValidationException(firstInvalidValue, null, null);
            }
        }

        /// <summary>
        /// The first call decides the list type from _Comparer, and the read-only wrapper is
        /// created over the same instance. Creation is refused during disposal.
        /// </summary>
        private void EnsureViolations()
        {
            EnsureNotDisposed();

            if (_Violations == null)
            {
                EnsureNotDisposing();

                _Violations = (_Comparer == null) ? (IList<Violation>)new ObservableList<Violation>() : new OrderedObservableList<Violation>(_Comparer);
                _ReadOnlyViolations = new Utilities.Collections.ReadOnly.ReadOnlyObservableList<Violation>((ObservableList<Violation>)_Violations);
            }
        }

        /// <summary>
        /// Unlike AddViolation, this skips EnsureCanAdd, the selection change and the save.
        /// </summary>
        protected void ForceAddViolation([NotNull] Violation item)
        {
            if (item == null) throw new ArgumentNullException("item");

            EnsureViolations();
            _Violations.Add(item);
        }

        /// <summary>
        /// Acts only on read-only violations. When the incident has several tickets, the ticket at
        /// the violation's index is removed, which relies on the two lists lining up by position.
        /// For example, the violation at index 1 removes Tickets[1]. A lone ticket is kept and only
        /// detached from the violation.
        /// </summary>
        protected virtual void OnRemoveViolation([NotNull] Violation item)
        {
            if (item == null) throw new ArgumentNullException("item");

            if (item.IsReadOnly)
            {
                //in case they just deleted a ticket and are now deleting one, unassigned the citation numbers so it will use the correct citation number form
                ModuleManager.CitationNumbersUnassign(Module.DataObject);

                if (Module.DataObject.Tickets.Count > 1)
                {
                    var indexOfTicketInIncident = _Violations.IndexOf(item);
                    Module.DataObject.Tickets.RemoveAt(indexOfTicketInIncident);
                }
                else
                {
                    item.Ticket = null;
                }
            }
        }

        /// <summary>
        /// Selecting the new item through the property also loads its snapshot into the inputs and
        /// selects it in the view.
        /// </summary>
        protected virtual void OnViolationAdded([NotNull] Violation item)
        {
            if (item == null) throw new ArgumentNullException("item");

            //because they would want to print it, this makes it easy for them to do that
            SelectedViolation = item;
        }

        /// <summary>
        /// Reading this creates the commands and hooks the list's change notifications, after which
        /// UpdateCommandEnabledStatus starts maintaining their enabled state.
        /// </summary>
        private SynchronizedCommandDictionary<CommandType> Commands
        {
            get
            {
                EnsureCommands();
                return _Commands;
            }
        }

        #endregion

        #region Properties

        protected IInputInfo<IOrdinance> CommonListInput
        {
            get { return Module.IncidentInputs.Violation.CommonList; }
        }

        protected IInputElement InputElement
        {
            get { return _InputElement; }
        }

        /// <summary>
        /// Looks for a button named btnAdd anywhere on the page, ignoring case and treating a null
        /// name as empty. When one exists, the view's own add button is not shown.
        /// </summary>
        protected bool ManualAddButtonExists
        {
            get
            {
                return _InputElement
                    .Page
                    .GetDescendants()
                    .Any(x =>
                        x.ControlType == ControlType.Button &&
                        (x.Name ?? string.Empty).Equals("btnAdd", StringComparison.OrdinalIgnoreCase)
                    );
            }
        }

        /// <summary>
        /// Same scan as for the add button, looking for btnPrint.
        /// </summary>
        protected bool ManualPrintButtonExists
        {
            get
            {
                return _InputElement
                    .Page
                    .GetDescendants()
                    .Any(x =>
                        x.ControlType == ControlType.Button &&
                        (x.Name ?? string.Empty).Equals("btnPrint", StringComparison.OrdinalIgnoreCase)
                    );
            }
        }

        /// <summary>
        /// Same scan as for the add button, looking for btnDelete, which controls the remove
        /// button.
        /// </summary>
        protected bool ManualRemoveButtonExists
        {
            get
            {
                return _InputElement
                    .Page
                    .GetDescendants()
                    .Any(x =>
                        x.ControlType == ControlType.Button &&
                        (x.Name ?? string.Empty).Equals("btnDelete", StringComparison.OrdinalIgnoreCase)
                    );
            }
        }

        /// <summary>
        /// False before the list has been created as well as when it is empty.
        /// </summary>
        public virtual bool CanPrint
        {
            get { return _Violations != null && _Violations.Count > 0; }
        }

        /// <summary>
        /// The first read scans the page once; later reads return the cached result.
        /// </summary>
        protected virtual bool ShowAddButton
        {
            get
            {
                EnsureShowAddButton();
                return _ShowAddButtton;
            }
        }

        protected virtual bool ShowPrintButton
        {
            get
            {
                EnsureShowPrintButton();
                return _ShowPrintButtton;
            }
        }

        protected virtual bool ShowRemoveButton
        {
            get
            {
                EnsureShowRemoveButton();
                return _ShowRemoveButtton;
            }
        }

        /// <summary>
        /// True while a selection change coming from the view is being applied, so
        /// OnSelectedViolationChanged does not write it back to the view.
        /// </summary>
        protected bool ViewSelectedItemChanging { get; private set; }

        protected IInputInfo ViolationListInput
        {
            get { return Module.IncidentInputs.Violation.Violations; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// The comparer may be null, which gives an insertion-ordered list. Both event
        /// subscriptions made here are undone in Dispose.
        /// </summary>
        public ViolationsController([NotNull] ITicketModule module, [NotNull] IInputElement inputElement,
                                    [CanBeNull] IComparer<Violation> comparer)
            : base(module)
        {
            if (inputElement == null) throw new ArgumentNullException("inputElement");

            _InputElement = inputElement;
            _Comparer = comparer;

            inputElement.IsLockedChanged += OnIsLockedChanged;

            _CommonListInput = CommonListInput.Input;
            _CommonListInput.ValueChanged += OnCommonListInputValueChanged;
        }

        #endregion

        #region Events

        #region SelectedOrdinanceChanged

        public event EventHandler<ValueChangedEventArgs<IOrdinance>> SelectedOrdinanceChanged;

        #endregion

        #region SelectedViolationChanged

        public event EventHandler<ValueChangedEventArgs<Violation>> SelectedViolationChanged;

        #endregion

        #endregion

        #region Properties

        public ITicketModule Module
        {
            get { return (ITicketModule)Owner; }
        }

        /// <summary>
        /// Assigning the current value does nothing and raises no event; the comparison is by
        /// reference.
        /// </summary>
        public IOrdinance SelectedOrdinance
        {
            get { return _SelectedOrdinance; }
            set
            {
                if (_SelectedOrdinance == value) return;

                var oldValue = _SelectedOrdinance;
                _SelectedOrdinance = value;
                OnSelectedOrdinanceChanged(oldValue, value);
            }
        }

        /// <summary>
        /// Same no-op rule as SelectedOrdinance; a real change runs the full selection sync.
        /// </summary>
        public virtual Violation SelectedViolation
        {
            get { return _SelectedViolation; }
            set
            {
                if (_SelectedViolation == value) return;

                var oldValue = _SelectedViolation;
                _SelectedViolation = value;
                OnSelectedViolationChanged(oldValue, value);
            }
        }

        #endregion

        #region Methods

        IEnumerable<ValidationResult> IViolationsController.Validate(IEnumerable<string> memberNames)
        {
            return Validate(memberNames);
        }

        #region Event Handlers

        /// <summary>
        /// The Add command's handler. Validation and other failures are shown through
        /// ExceptionHandler instead of escaping the command.
        /// </summary>
        private void AddViolation()
        {
            try
            {
                AddSelectedViolation();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Tests membership in the items the common list currently offers, with default equality
        /// for IOrdinance.
        /// </summary>
        protected bool CommonListInputHasOrdinance([NotNull] IOrdinance value)
        {
            if (value == null) throw new ArgumentNullException("value");

            return CommonListInput.ItemsSource.Cast<IOrdinance>().Contains(value);
        }

        /// <summary>
        /// Must run after _Violations exists, because it subscribes to the list's
        /// CollectionChanged. TryCreateView reads Violations before Commands to ensure this.
        /// </summary>
        private void EnsureCommands()
        {
            EnsureNotDisposed();

            if (_Commands == null)
            {
                EnsureNotDisposing();

                _Commands = new SynchronizedCommandDictionary<CommandType>
                {
                    { CommandType.Add, () => new EnableableCommand(AddViolation, false) },
                    { CommandType.Print, () => new EnableableCommand(PrintViolation, false) },
                    { CommandType.Remove, () => new EnableableCommand(RemoveViolation, false) },
                };

                ((System.Collections.Specialized.INotifyCollectionChanged)_Violations).CollectionChanged += OnViolationsCollectionChanged;
            }
        }

        private void EnsureShowAddButton()
        {
            if (!_ShowAddButtonKnown)
            {
                _ShowAddButtton = !ManualAddButtonExists;
                _ShowAddButtonKnown = true;
            }
        }

        private void EnsureShowRemoveButton()
        {
            if (!_ShowRemoveButtonKnown)
            {
                _ShowRemoveButtton = !ManualRemoveButtonExists;
                _ShowRemoveButtonKnown = true;
            }
        }

        private void EnsureShowPrintButton()
        {
            if (!_ShowPrintButtonKnown)
            {
                _ShowPrintButtton = !ManualPrintButtonExists;
                _ShowPrintButtonKnown = true;
            }
        }

        protected virtual IItemDecorator<ListViewItem> GetRowDecorator()
        {
            return new ViolationItemDecorator();
        }

        /// <summary>
        /// A CompareExchange with 0 and 0 only reads the state atomically. Changes caused by
        /// OnSelectedOrdinanceChanged writing into the input are ignored, and re-entrant calls are
        /// dropped. An empty string clears the selected ordinance; any other text is resolved
        /// through the ordinance cache.
        /// </summary>
        private void OnCommonListInputValueChanged(object sender, ValueChangedFromEventArgs<string> e)
        {
            if (Interlocked.CompareExchange(ref _SelectedOrdinanceState, 0, 0) != 0) return;

            if (Interlocked.CompareExchange(ref _CommonListValueState, 1, 0) != 0) return;
            try
            {
                SelectedOrdinance = !string.IsNullOrEmpty(e.Value) ? OrdinanceCache.Default.Lookup(e.Value) : null;
            }
            finally
            {
                Interlocked.Exchange(ref _CommonListValueState, 0);
            }
        }

        /// <summary>
        /// A lock change alters whether Add and Remove may be enabled.
        /// </summary>
        private void OnIsLockedChanged(object sender, EventArgs e)
        {
            UpdateCommandEnabledStatus();
        }

        /// <summary>
        /// Ignored once disposal has ended. A selected item that is not a Violation clears the
        /// selection.
        /// </summary>
        private void OnSelectedItemChanged(object sender, ValueChangedEventArgs e)
        {
            if (IsControllerState(ControllerStates.ControllerDisposeEnd)) return;
            if (ViewSelectedItemChanging) return;

            ViewSelectedItemChanging = true;
            try
            {
                SelectedViolation = e.Value as Violation;
            }
            finally
            {
                ViewSelectedItemChanging = false;
            }
        }

        /// <summary>
        /// The guard makes sure only the outermost call clears the selected violation and copies
        /// the value into the common list. Those steps are skipped when a violation change or the
        /// common list itself started this. For example, picking "X" in the common list sets
        /// _CommonListValueState, so "X" is not written back, while the selected violation is still
        /// cleared. Commands are refreshed here only outside a violation change, which refreshes
        /// them itself. The event is raised in every case.
        /// </summary>
        protected virtual void OnSelectedOrdinanceChanged([CanBeNull] IOrdinance oldValue, [CanBeNull] IOrdinance newValue)
        {
            if (Interlocked.CompareExchange(ref _SelectedOrdinanceState, 1, 0) == 0)
            {
                try
                {
                    if (Interlocked.CompareExchange(ref _SelectedViolationState, 0, 0) == 0)
                    {
                        SelectedViolation = null;
                    }

                    if (Interlocked.CompareExchange(ref _CommonListValueState, 0, 0) == 0)
                    {
                        CommonListInput.Value = newValue;
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref _SelectedOrdinanceState, 0);
                }
            }

            if (Interlocked.CompareExchange(ref _SelectedViolationState, 0, 0) == 0)
            {
                UpdateCommandEnabledStatus();
            }

            OnSelectedOrdinanceChanged(new ValueChangedEventArgs<IOrdinance>(newValue));
        }

        private void OnSelectedOrdinanceChanged(ValueChangedEventArgs<IOrdinance> e)
        {
            var handler = SelectedOrdinanceChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The page's changed flag is read first and restored afterwards, so merely switching rows
        /// does not mark the page as edited. The ordinance follows the violation only when a lookup
        /// is open or the common list offers it; otherwise it becomes null. Inputs are cleared
        /// before the snapshot is loaded, so a null selection leaves them empty.
        /// </summary>
        protected virtual void OnSelectedViolationChanged([CanBeNull] Violation oldValue, [CanBeNull] Violation newValue)
        {
            if (Interlocked.CompareExchange(ref _SelectedViolationState, 1, 0) == 0)
            {
                try
                {
                    var isChanged = _InputElement.Page.IsChanged;

                    //if we are not already setting the value for ordinance based on an already known value
                    if (Interlocked.CompareExchange(ref _SelectedOrdinanceState, 0, 0) == 0)
                    {
                        SelectedOrdinance =
                            newValue != null &&
                            (_CurrentViolationLookup != null || CommonListInputHasOrdinance(newValue.Ordinance))
                            ? newValue.Ordinance
                            : null;
                    }

                    ViolationSpecificInputs.ResetValue();

                    if (newValue != null)
                    {
                        newValue.UpdateInputsFromSnapshot();
                    }

                    ViolationsView view;
                    if (!ViewSelectedItemChanging && TryGetExistingView(out view))
                    {
                        view.SelectedItem = newValue;
                    }

                    if (!isChanged)
                    {
                        _InputElement.Page.AcceptChanges();
                    }
                }
                finally
                {
                    Interlocked.Exchange(ref _SelectedViolationState, 0);
                }
            }

            UpdateCommandEnabledStatus();
            OnSelectedViolationChanged(new ValueChangedEventArgs<Violation>(newValue));
        }

        private void OnSelectedViolationChanged(ValueChangedEventArgs<Violation> e)
        {
            var handler = SelectedViolationChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The view is signalled only while the violation input can be edited, but command states
        /// are refreshed on every change.
        /// </summary>
        private void OnViolationsCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateCommandEnabledStatus();

            ViolationsView view;
            if(
                TryGetExistingView(out view) &&
                _InputElement.IsEditable && !_InputElement.IsLocked
              )
            {
                view.SignalChanged();
            }
        }

        /// <summary>
        /// The Print command's handler, which delegates printing to the module function named
        /// "PrintTickets".
        /// </summary>
        private void PrintViolation()
        {
            try
            {
                Module.InvokeFunction("PrintTickets");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// The Remove command's handler. It acts on the current selection, asks for confirmation
        /// through RemoveViolation, and then starts saving the incident.
        /// </summary>
        private void RemoveViolation()
        {
            try
            {
                var item = _SelectedViolation;
                if (item == null) throw new ValidationException(ITEM_NOT_SELECTED_MESSAGE);

                RemoveViolation(item);

                /* begin save of incident*/
                Module.BeginWrite(OnWriteCallback, null);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Each command is updated only if its button is shown and the commands have been created.
        /// The first call may therefore trigger the one-time page scans for manual buttons.
        /// </summary>
        protected void UpdateCommandEnabledStatus()
        {
            // Determine if the ADD button is shown and if the command exists...
            if (ShowAddButton && null != _Commands)
            {
                // Update the ADD command with the current information...
                _Commands.GetActual<EnableableCommand>(CommandType.Add).IsEnabled =
                       _InputElement.IsEditable && // is the Violation input peice editable
                    !_InputElement.IsLocked && // is the Violation input PEICE locked
                    _SelectedOrdinance != null && // has an ordinance been selected
                    CommonListInputHasOrdinance(_SelectedOrdinance) && // does this ordinance exist in the list?
                    _Violations.Count < Incident.MaxTickets; // have you reached the maximum violations for an incident?
            }

            // Determine if the PRINT button is shown and if the command exists...
            if (ShowPrintButton && null != _Commands)
            {
                // Update the PRINT command with the current information...
                _Commands.GetActual<EnableableCommand>(CommandType.Print).IsEnabled = CanPrint;
            }

            // Determine if the REMOVE button is shown and if the command exists...
            if (ShowRemoveButton && null != _Commands)
            {
                // Update the REMOVE command with the current information...
                _Commands.GetActual<EnableableCommand>(CommandType.Remove).IsEnabled =
                       _InputElement.IsEditable && // is the Violation input peice editable
                    !_InputElement.IsLocked && // is the Violation input PEICE locked
                    _Violations.Count > 0 &&// is there a violoation added to the list
                    SelectedViolation != null; // has a violation actually been selected to be removed
            }
        }

        /// <summary>
        /// This is an iterator, so the prompt appears only when the results are enumerated. If the
        /// selected ordinance is in no violation, the user may add it now (Yes), fall back to the
        /// last violation (No) or leave things as they are (Cancel). After that, an empty list
        /// always yields a result. For example, answering No with no violations yields only the "at
        /// least one violation" result.
        /// </summary>
        protected virtual IEnumerable<ValidationResult> Validate(IEnumerable<string> memberNames)
        {
            if (_SelectedOrdinance != null && _Violations.All(x => x.Ordinance != _SelectedOrdinance))
            {
                var title = "Ticket Not Added To List";

                string message = "The current ticket information was not added to the list of tickets.  Would you like to add it now?";
                ValidationResult result;

                switch (MessageHandler.ShowQuestion(message, title, MessageBoxButtons.YesNoCancel))
                {
                    case DialogResult.Yes:
                        result = null;
                        try
                        {
                            // A ValidationException from the add becomes a validation result. Any
                            // other exception propagates to whoever enumerates the results.
                            AddSelectedViolation();
                        }
                        catch (ValidationException e)
                        {
                            result = new ValidationResult(e.Message, memberNames);
                        }

                        if (result != null)
                        {
                            yield return result;
                        }
                        break;
                    case DialogResult.No:
                        if (_Violations.Count > 0)
                        {
                            // Selecting the last violation also moves the selected ordinance to
                            // that violation's ordinance or null, so this prompt does not repeat
                            // for the same ordinance.
                            SelectedViolation = _Violations[_Violations.Count - 1];
                        }
                        break;
                    case DialogResult.Cancel:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            //must have at least one ticket added
            if (_Violations.Count == 0)
            {
                yield return
                    new ValidationResult("You must add at least one violation to the list", memberNames);
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Violations is read in the initializer before any command is created, so the list exists
        /// when EnsureCommands subscribes to it. A button is wired only when the page has no manual
        /// counterpart.
        /// </summary>
        protected override bool TryCreateView(ViewContext context, out ViolationsView result)
        {
            result =
                new ViolationsView(context)
                {
                    Columns = ColumnSettings.AsListViewColumns(),
                    ItemProvider = new ListViewDataBindingItemProvider(ColumnSettings.AsDataBindings()),
                    ItemDecorator = GetRowDecorator(),
                    ItemsSource = Violations,
                    SelectedItem = SelectedViolation
                };

            if (ShowAddButton)
            {
                result.AddVisible = ShowAddButton;
                result.AddCommand = Commands[CommandType.Add];
            }

            if (ShowPrintButton)
            {
                result.PrintVisible = ShowPrintButton;
                result.PrintCommand = Commands[CommandType.Print];
            }

            if (ShowRemoveButton)
            {
                result.RemoveVisible = ShowRemoveButton;
                result.RemoveCommand = Commands[CommandType.Remove];
            }

            result.SelectedItemChanged += OnSelectedItemChanged;
            return true;
        }

        /// <summary>
        /// Detaches the commands, list, providers and selection handler from the view before the
        /// base class destroys it.
        /// </summary>
        protected override void DestroyView(ViolationsView value)
        {
            if (value != null)
            {
                value.AddCommand = null;
                value.PrintCommand = null;
                value.RemoveCommand = null;
                value.ItemsSource = null;
                value.ItemProvider = null;
                value.ItemDecorator = null;
                value.SelectedItemChanged -= OnSelectedItemChanged;
            }

            base.DestroyView(value);
        }

        /// <summary>
        /// Interlocked.Exchange takes each field and leaves null behind, so a repeated Dispose
        /// finds nothing to undo. Every handler added by the constructor and EnsureCommands is
        /// removed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var violations = Interlocked.Exchange(ref _Violations, null);
                if (violations != null)
                {
                    ((System.Collections.Specialized.INotifyCollectionChanged)violations).CollectionChanged -= OnViolationsCollectionChanged;
                }

                var commonListInput = Interlocked.Exchange(ref _CommonListInput, null);
                if (commonListInput != null)
                {
                    commonListInput.ValueChanged -= OnCommonListInputValueChanged;
                }

                var inputElement = Interlocked.Exchange(ref _InputElement, null);
                if (inputElement != null)
                {
                    inputElement.IsLockedChanged -= OnIsLockedChanged;
                }

                var commands = Interlocked.Exchange(ref _Commands, null);
                if (commands != null)
                {
                    commands.Clear();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Read from the current configuration on every access; TryCreateView uses it for both the
        /// column headers and the row bindings.
        /// </summary>
        public static IEnumerable<ColumnInfoSettings> ColumnSettings
        {
            get { return Configuration.Current.Laptop.Ticket.TicketLookup.Columns.Values; }
        }
    } // class
} // namespace
