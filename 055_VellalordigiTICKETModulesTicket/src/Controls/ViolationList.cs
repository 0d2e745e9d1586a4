/*
 * Shows an incident's violations in a list view and keeps three selection sources in step: the
 * list view's selected row, the SelectedViolation property and the shared common-list combo input.
 * Whoever sets Violations hands in an observable collection; its change events are mirrored row
 * for row into the list view, so a violation's index in the collection is also its row index.
 * Every selection change goes through SynchronizeChange, which updates the other two sources,
 * optionally loads the violation into the input fields and recomputes which Add, Delete and Print
 * buttons are enabled. The parent input element's ControlText decides which buttons exist and
 * whether selection loads input fields.
 */
#region Using Directives

using Microsoft.Win32;
using Vellalor.Decoding;
using Vellalor.digiTICKET.BusObjects;
using Vellalor.digiTICKET.Configuration;
using Vellalor.digiTICKET.Controls;
    using Vellalor.digiTICKET.Controls.ControlItemProviders;
    using Vellalor.digiTICKET.Controls.Hardware;
using Vellalor.digiTICKET.Data.ComponentModel;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Data.Events;
using Vellalor.digiTICKET.Modules.DataTemplates;
using Vellalor.digiTICKET.Modules.InputElements;
using Vellalor.digiTICKET.Modules.InputInfos;
    using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
    using Vellalor.digiTICKET.Printing;
using Vellalor.digiTICKET.Utilities.Events;
using Vellalor.digiTICKET.Utilities.Parsing;
using SystemColors = System.Drawing.SystemColors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

#endregion


namespace Vellalor.digiTICKET.Modules.Ticket.Controls
{
	public class ViolationList
		: UserControlBase, IComplexControl
	{
		#region Constants and Fields

		/// <summary>
		/// A non-zero value overrides the configured per-incident limit; zero means
		/// MaxTicketsPerIncident falls back to the module's configuration setting.
		/// </summary>
		public int CustomMaxTicketsPerIncident = 0;

		protected internal const string DELETE_CONFIRMATION_TITLE = "Delete Ticket";

		protected internal const string DELETE_CONFIRMATION_MESSAGE = "Are you sure you want to delete this item?";

		protected internal const string ITEM_NOT_SELECTED_MESSAGE = "Please select an item from the list in order to perform this action.";
		private const string ITEM_NOT_SELECTED_TO_ADD_MESSAGE = "Please select an item from the violation list or select an item in Lookup";

		public const string PRINT_VIOLATIONS_CONTROL_TEXT = "PrintViolations";

		protected internal const string VIOLATION_ALREADY_EXISTS_MESSAGE = "This ticket is already in the list of tickets.";

		public const string VIOLATION_LIST_CONTROL_TEXT = "ViolationList";

		internal const string TOO_MANY_VIOLATIONS_MESSAGE = "You cannot add this violation. You may only have {0} violations per incident.";
		internal const string NO_MORE_TICKET_NUMBERS_MESSAGE = "You cannot add this violation. You do not have any more ticket numbers available.";
		
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private Vellalor.digiTICKET.Modules.Ticket.BusObjects.ViolationDataSnapshot _SelectedViolation;

		/// <summary>
		/// Kept in the same order as ViolationListView.Items: row lookups in both directions index
		/// one by the other's position.
		/// </summary>
		internal System.Collections.ObjectModel.ObservableCollection<Vellalor.digiTICKET.Modules.Ticket.BusObjects.ViolationDataSnapshot> _Violations;
		private readonly Vellalor.digiTICKET.Modules.Ticket.ITicketModule _Module;
		private Vellalor.digiTICKET.Modules.InputElements.InputElement _ParentInputElement;
		private readonly ExternalDataTemplate _ViolationDataTemplate;
		/// <summary>
		/// Re-entrancy guard for SynchronizeChange: setting the list view selection or the
		/// common-list value raises events that would otherwise call back into it.
		/// </summary>
		private bool _SynchronizingChange;
        private System.Windows.Forms.Panel pnlButtons;
        public digiButton DeleteButton;
        public digiButton PrintButton;
        public System.Windows.Forms.ListView ViolationListView;
        private System.Windows.Forms.ColumnHeader ViolationColumn;
        public digiButton AddButton;
        private System.Windows.Forms.Panel pnlDelete;
        private System.Windows.Forms.Panel pnlAdd;

		#endregion

		#region Public Constructors

		private ViolationList()
		{
			//This call is required by the Windows.Forms Designer.
			this.InitializeComponent();
			this.ViolationListView.AddAlternateSelectedBackgroundHandler();
			this.ListenForSystemColorChanged();
		}

		private void ListenForSystemColorChanged()
		{
			// SystemEvents is static and holds this handler until Dispose removes it.
			SystemEvents.UserPreferenceChanged += this.OnSystemColorsChanged;
		}

		private void OnSystemColorsChanged(Object sender, UserPreferenceChangedEventArgs e)
		{
			// Only colour preference changes reset the list background; other categories are
			// ignored.
			if (e.Category == UserPreferenceCategory.Color)
			{
				OnSystemColorsChanged();
			}
		}

		internal void OnSystemColorsChanged()
		{
			this.ViolationListView.BackColor = SystemColors.Window;
		}

		/// <summary>
		/// Both arguments are required. The default item provider can be replaced afterwards, and
		/// the lookup template created here is what SetInputFields resets and
		/// ValidateViolationInputs checks.
		/// </summary>
		public ViolationList(ITicketModule module, InputElement parentInputElement)
			: this()
		{
			if (module == null) throw new ArgumentNullException("module");
			if (parentInputElement == null) throw new ArgumentNullException("parentInputElement");

			this.ListViewItemProvider = new DefaultListViewProvider(module);
			this._Module = module;
			this._ParentInputElement = parentInputElement;
			this._ViolationDataTemplate = this._Module.CreateTicketLookupDataTemplate();
		}

		#endregion

		#region Visual ( C# )

		#region Public


		public IComparer<ViolationDataSnapshot> ViolationComparer { get; set; }

		#region Protected Internal

		protected internal ViolationDataSnapshot SelectedViolation
		{
			get
			{
				return this._SelectedViolation;
			}
			set
			{
				// Re-assigning the same instance raises no change, so no resynchronisation
				// happens.
				if (!Object.ReferenceEquals(this._SelectedViolation, value))
				{
					this._SelectedViolation = value;

					this.OnSelectedViolationChanged();
				}
			}
		}

		#endregion

		#region Internal

		internal System.Collections.ObjectModel.ObservableCollection<ViolationDataSnapshot> Violations
		{
			get
			{
				return this._Violations;
			}
			set
			{
				// Moves the CollectionChanged subscription from the old collection to the new one;
				// the list view is not rebuilt from the new collection here.
				if (!Object.ReferenceEquals(_Violations, value))
				{
					var oldValue = this._Violations;

					this._Violations = value;

					this.OnViolationsChanged(oldValue, value);
				}
			}
		}

		#endregion

		#endregion

		#region Protected Internal

		/// <summary>
		/// The separator panel is shown or hidden with its button, and a button can only become
		/// visible when its capability holds, e.g. setting true while CanAdd is false hides it.
		/// </summary>
		public Boolean AddButtonVisible { get { return this.AddButton.Visible; } set { this.AddButton.Visible = this.pnlAdd.Visible = value && this.CanAdd; } }
		public Boolean DeleteButtonVisible { get { return this.DeleteButton.Visible; } set { this.DeleteButton.Visible = this.pnlDelete.Visible = value && this.CanDelete; } }
		public Boolean PrintButtonVisible { get { return this.PrintButton.Visible; } set { this.PrintButton.Visible = value && this.CanPrint; } }

		#endregion

		#endregion

		#region Non-Visual ( C# )

		#region Public

		/// <summary>
		/// The argument is not read; the enabled rules take editability and locking from the parent
		/// input element.
		/// </summary>
		public void SetIsEditable(Boolean isEditable)
		{
			this.UpdateButtonEnabledStatus();
		}

		#endregion

		#endregion

		#region Event Handling ( C# )

		#region Protected Internal

		/// <summary>
		/// Click handlers are wired only for available buttons. The common list input must exist at
		/// load time, otherwise loading fails after the buttons are already set up.
		/// </summary>
		protected override void OnLoaded()
		{
			this.ViolationListView.StretchLastColumnToFit();

			this.AddButtonVisible = this.CanAdd;

			if (this.CanAdd)
			{
				this.AddButton.Click += (s, e) => this._Module.AddViolation();
			}

			this.DeleteButtonVisible = this.CanDelete;

			if (this.CanDelete)
			{
				this.DeleteButton.Click += (s, e) => this._Module.DeleteViolation();
			}

			this.PrintButtonVisible = this.CanPrint;

			if (this.CanPrint)
			{
				this.PrintButton.Click += (s, e) => this.OnPrint();
			}

			if (this.CommonListInput == null)
			{
				throw new InvalidOperationException("Unable to locate common list");
			}

			this.CommonListInput.ValueChanged += this.OnCommonListSelectedValueChanged;

			this.ViolationListView.SelectedIndexChanged += this.OnViolationListViewSelectedIndexChanged;

			base.OnLoaded();
		}

		#endregion

		#region Private

		private void OnCommonListSelectedValueChanged(Object sender, ValueChangedEventArgs<String> e)
		{
			// A change made in the common list always clears the selected violation (see
			// SynchronizeChange).
			this.SynchronizeChange(ChangeSource.CommonListInput);
		}

		private void OnViolationListViewSelectedIndexChanged(Object sender, EventArgs e)
		{
			this.SynchronizeChange(ChangeSource.ListView);
		}

		private void OnSelectedViolationChanged()
		{
			this.SynchronizeChange(ChangeSource.SelectedViolation);
		}

		#region OnViolationsChanged

		private void OnViolationsChanged(ObservableCollection<ViolationDataSnapshot> oldValue, ObservableCollection<ViolationDataSnapshot> newValue)
		{
			if (oldValue != null)
			{
				oldValue.CollectionChanged -= this.OnViolationsCollectionChanged;
			}

			if (newValue != null)
			{
				newValue.CollectionChanged += this.OnViolationsCollectionChanged;
			}
		}

		private void OnViolationsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
		{
			// A Reset (e.g. from Clear) empties the rows and clears the selection instead of
			// applying item-by-item changes.
			if (e.Action == NotifyCollectionChangedAction.Reset)
			{
				this.ViolationListView.SelectedIndices.Clear();
				
				this.ViolationListView.Items.Clear();

				this.SelectedViolation = null;
			}
			else
			{
				if (e.NewItems != null)
				{
					// New rows are inserted at the collection's starting index so row order keeps
					// matching; e.g. one item added at index 3 becomes row 3 and, as the last
					// added, is selected.
					var index = e.NewStartingIndex;
					ViolationDataSnapshot last = null;

					foreach (ViolationDataSnapshot violation in e.NewItems)
					{
						this.ViolationListView.Items.Insert(index++, violation, this.ListViewItemProvider);

						last = violation;
					}

					this.SelectedViolation = last;
				}

				// Removing at the same index repeatedly works because later rows shift down:
				// removing two items from index 1 of A,B,C,D removes B, then C.
				if (e.OldItems != null)
				{
					this.SelectedViolation = null;

					var index = e.OldStartingIndex;

					foreach (var violation in e.OldItems)
					{
						this.ViolationListView.Items.RemoveAt(index);
					}

					// Only selects when something remains, since SelectLastItem fails on an empty
					// collection.
					if (this._Violations.Count > 0)
					{
						this.SelectLastItem();
					}
				}
			}

			// A fresh GUID always differs from the current Text, so every collection change also
			// changes Text.
			this.Text = Guid.NewGuid().ToString();
		}

		#endregion

		private void SynchronizeChange(ChangeSource source)
		{
			// Nested calls triggered while synchronising are ignored; only the outermost change is
			// applied.
			if (!this._SynchronizingChange)
			{
				this._SynchronizingChange = true;

				ViolationDataSnapshot violation;
				switch (source)
				{
					// A pick made directly in the common list does not match any listed violation,
					// so selection is cleared.
					case ChangeSource.CommonListInput:
						violation = null;
						break;

					case ChangeSource.ListView:
						violation = this.GetSelectedListViewItem();
						break;

					case ChangeSource.SelectedViolation:
						violation = this._SelectedViolation;
						break;

					default:
						throw new ArgumentOutOfRangeException();
				}

				// Each target except the one that raised the change is updated. The field is
				// written directly so the SelectedViolation setter does not start another round.
				if (source != ChangeSource.SelectedViolation)
				{
					this._SelectedViolation = violation;
				}

				if (source != ChangeSource.ListView)
				{
					this.SetSelectedListViewItem(violation);
				}

				if (source != ChangeSource.CommonListInput)
				{
					this.SetSelectedCommonListItem(violation);
				}

				this.SetInputFields(violation);

				this.UpdateButtonEnabledStatus();

				this._SynchronizingChange = false;
			}
		}

		public IControlItemProvider<ListViewItem, ViolationDataSnapshot> ListViewItemProvider { get; set; }

        private void OnPrint()
        {
            ((IModuleInternal)this._Module).InvokeCustomFunction("PrintTickets", new Object[0]);
        }

		#endregion

		#endregion

		#region Methods ( C# )

		#region Public

		public void ResetWarning()
		{
			if (this.CanAdd)
			{
				this.Reset();
			}
		}

		public void Reset()
		{
			this.SelectedViolation = null;
		}

		#endregion

		#region Private

		/// <summary>
		/// Add and loading inputs on selection apply only when the parent element is the violation
		/// list; Print only when it is the print-violations element; Delete is always available.
		/// </summary>
		private Boolean CanAdd { get { return this._ParentInputElement.ControlText == ViolationList.VIOLATION_LIST_CONTROL_TEXT; } }
		private Boolean CanDelete { get { return true; } }
		private Boolean CanPrint { get { return this._ParentInputElement.ControlText == ViolationList.PRINT_VIOLATIONS_CONTROL_TEXT; } }
		private Boolean IsUpdateInputsOnSelection { get { return this._ParentInputElement.ControlText == ViolationList.VIOLATION_LIST_CONTROL_TEXT; } }

		#region UpdateButtonEnabledStatus

		private void UpdateButtonEnabledStatus()
		{
			if (this.CanAdd)
			{
				// Add needs an editable, unlocked element, a common-list value and room under the
				// limit; e.g. with a limit of 4 and 4 violations it is disabled.
				this.AddButton.Enabled = this._ParentInputElement.IsEditable && !this._ParentInputElement.IsLocked && !String.IsNullOrEmpty(this.CommonListInput.Value) && this._Violations != null && this._Violations.Count < this.MaxTicketsPerIncident;
			}

			if (this.CanDelete)
			{
				this.DeleteButton.Enabled = this._ParentInputElement.IsEditable && !this._ParentInputElement.IsLocked && this.SelectedViolation != null;
			}

			if (this.CanPrint)
			{
				// Print ignores the locked state but needs at least one violation.
				this.PrintButton.Enabled = this._ParentInputElement.IsEditable && this._Violations != null && this._Violations.Count > 0;
			}
		}

		protected internal Int32 MaxTicketsPerIncident
		{
			get { 
				// Example: CustomMaxTicketsPerIncident 5 gives 5; 0 gives the configuration's
				// MaxTicketsPerIncident value.
				return this.CustomMaxTicketsPerIncident != 0 ? this.CustomMaxTicketsPerIncident :
					this._Module.ConfigSettings.MaxTicketsPerIncident.Value; 
			}
		}

		#endregion

		#region GetOrdinanceIdFromCommonList

		protected internal Int32 GetOrdinanceIdFromCommonList()
		{
			Int32 ordinanceId;
			String commonListValue = this.CommonListInput.Value;

			// An empty selection is a user-facing validation error; a value that Parse.TryParse
			// rejects is reported as an invalid operation.
			if (String.IsNullOrEmpty(commonListValue))
			{
				throw new ValidationException(ViolationList.ITEM_NOT_SELECTED_TO_ADD_MESSAGE);
			}

			if (!Parse.TryParse(commonListValue, out ordinanceId))
			{
				throw new InvalidOperationException(String.Format("Unable to parse ordinance id from \"{0}\"", commonListValue));
			}

			return ordinanceId;
		}

		#endregion

		#region ContainsOrdinance

		private IInputInfo<String> CommonListInput
		{
			get
			{
				return this._Module.IncidentInputs.Violation.CommonList;
			}
		}

		public Boolean ContainsOrdinance(Ordinance ordinance)
		{
			return this.ContainsOrdinance(ordinance.OrdinanceId);
		}

		public Boolean ContainsOrdinance(Int32 ordinanceId)
		{
			// Matches on ordinance id only, so two snapshots for the same ordinance count as a
			// match.
			return this._Violations.Any(x => x.Ordinance.OrdinanceId == ordinanceId);
		}

		#endregion

		#region SelectLastItem

		public void SelectLastItem()
		{
			this.SelectedViolation = this._Violations.Last();
		}

		#endregion

		#region Clear

		public void Clear()
		{
			// Skipping an empty collection avoids raising a Reset notification when there is
			// nothing to remove.
			if (this._Violations.Count > 0)
			{
				this._Violations.Clear();
			}
		}

		#endregion

		#region Helper Methods
		#region SetSelectedListViewItem

		private void SetSelectedListViewItem(ViolationDataSnapshot violation)
		{
			ListViewItem item;

			if (violation != null)
			{
				// The row is found by the violation's collection index, relying on rows and
				// collection sharing one order; a violation not in the collection is an error.
				var index = this._Violations.IndexOf(violation);

				if (index < 0)
				{
					throw new InvalidOperationException("Unable to locate violation in list");
				}

				item = this.ViolationListView.Items[index];
			}
			else
			{
				item = null;
			}

			SetSelectedListViewItem(this.ViolationListView, item);
		}

		#endregion

		#region SetSelectedCommonListItem

		private void SetSelectedCommonListItem(ViolationDataSnapshot violation)
		{
			if (violation != null)
			{
				// The combo is selected by the ordinance id as a string; a null violation clears
				// the common-list value instead.
				InputElementsHelper.SelectComboBoxValue(this.CommonListInput.Control as ComboBox, violation.Ordinance.OrdinanceId.ToString());
			}
			else
			{
				this.CommonListInput.Value = null;
			}
		}

		#endregion

		#region GetSelectedListViewItem

		private ViolationDataSnapshot GetSelectedListViewItem()
		{
			var item = GetSelectedListViewItem(this.ViolationListView);

			// Maps the selected row back to the violation at the same index in the collection.
			return item != null ? this.Violations[item.Index] : null;
		}

		#endregion

		#region SetInputFields

		private void SetInputFields(ViolationDataSnapshot violation)
		{
			// Only the violation-list element loads selections into the input fields; a null
			// selection resets the lookup template instead.
			if (IsUpdateInputsOnSelection)
			{
				if (violation == null)
				{
					this._ViolationDataTemplate.Reset();
				}
				else
				{
					this._Module.LoadViolationDataSnapshot(violation);
				}
			}
		}

		#endregion

		#region ValidateViolationInputs

		protected internal void ValidateViolationInputs()
		{
			ExternalDataTemplateItem invalidItem = null;

			try
			{
				// Visible template items are validated in order, and invalidItem tracks the one
				// currently being checked, so the catch block knows which control failed.
				foreach (var item in this._ViolationDataTemplate.Where(x => x.IsVisible))
				{
					invalidItem = item;

					invalidItem.Validate();
				}
			}
			catch (ValidationException)
			{
				if (invalidItem != null)
				{
					// Focus moves to the failing item's control before the exception is rethrown
					// unchanged to the caller.
					FocusManager.SetFocus(invalidItem.OriginalControl);
				}

				throw;
			}
		}

		#endregion

		#region GetSelectedListViewItem

		private static ListViewItem GetSelectedListViewItem(ListView listView)
		{
			if (listView == null)
			{
				throw new ArgumentNullException("listView");
			}

			// With MultiSelect off, at most one row is selected, so the first selected index is
			// the selection.
			return listView.SelectedIndices.Count > 0 ? listView.Items[listView.SelectedIndices[0]] : null;
		}

		#endregion

		#region SetSelectedListViewItem

		private static void SetSelectedListViewItem(ListView listView, ListViewItem item)
		{
			if (listView == null)
			{
				throw new ArgumentNullException("listView");
			}

			// The current row is deselected only when it differs from the target, and the target
			// is selected only if not already, avoiding needless selection-change events; the
			// chosen row is then scrolled into view.
			if (listView.SelectedIndices.Count > 0 && (item == null || item.Index != listView.SelectedIndices[0]))
			{
				listView.Items[listView.SelectedIndices[0]].Selected = false;
			}

			if (item != null)
			{
				if (!item.Selected)
				{
					item.Selected = true;
				}

				listView.EnsureVisible(item.Index);
			}
		}

		#endregion
		#endregion

		#endregion

		#endregion

		#region Disposal ( C# )

		#region Protected

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Removing the static SystemEvents handler stops it from keeping this control
				// reachable after disposal.
				SystemEvents.UserPreferenceChanged -= this.OnSystemColorsChanged;
			}

			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		///  Required method for Designer support - do not modify
		///  the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.pnlAdd = new System.Windows.Forms.Panel();
            this.PrintButton = new Vellalor.digiTICKET.Controls.digiButton();
            this.pnlDelete = new System.Windows.Forms.Panel();
            this.DeleteButton = new Vellalor.digiTICKET.Controls.digiButton();
            this.AddButton = new Vellalor.digiTICKET.Controls.digiButton();
            this.ViolationListView = new System.Windows.Forms.ListView();
            this.ViolationColumn = new System.Windows.Forms.ColumnHeader();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlButtons
            // 
            this.pnlButtons.BackColor = System.Drawing.Color.Transparent;
            this.pnlButtons.Controls.Add(this.pnlAdd);
            this.pnlButtons.Controls.Add(this.PrintButton);
            this.pnlButtons.Controls.Add(this.pnlDelete);
            this.pnlButtons.Controls.Add(this.DeleteButton);
            this.pnlButtons.Controls.Add(this.AddButton);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 280);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new System.Windows.Forms.Padding(0, 5, 0, 0);
            this.pnlButtons.Size = new System.Drawing.Size(454, 31);
            this.pnlButtons.TabIndex = 15;
            // 
            // pnlAdd
            // 
            this.pnlAdd.BackColor = System.Drawing.Color.Transparent;
            this.pnlAdd.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlAdd.Location = new System.Drawing.Point(116, 5);
            this.pnlAdd.Name = "pnlAdd";
            this.pnlAdd.Size = new System.Drawing.Size(10, 26);
            this.pnlAdd.TabIndex = 21;
            // 
            // PrintButton
            // 
            this.PrintButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.PrintButton.Location = new System.Drawing.Point(63, 5);
            this.PrintButton.Name = "PrintButton";
            this.PrintButton.ResgisterWithBusyManager = false;
            this.PrintButton.Size = new System.Drawing.Size(53, 26);
            this.PrintButton.TabIndex = 18;
            this.PrintButton.Text = "Print";
            // 
            // pnlDelete
            // 
            this.pnlDelete.BackColor = System.Drawing.Color.Transparent;
            this.pnlDelete.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlDelete.Location = new System.Drawing.Point(53, 5);
            this.pnlDelete.Name = "pnlDelete";
            this.pnlDelete.Size = new System.Drawing.Size(10, 26);
            this.pnlDelete.TabIndex = 19;
            // 
            // DeleteButton
            // 
            this.DeleteButton.Dock = System.Windows.Forms.DockStyle.Left;
            this.DeleteButton.Location = new System.Drawing.Point(0, 5);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.ResgisterWithBusyManager = false;
            this.DeleteButton.Size = new System.Drawing.Size(53, 26);
            this.DeleteButton.TabIndex = 17;
            this.DeleteButton.Text = "Delete";
            // 
            // AddButton
            // 
            this.AddButton.Dock = System.Windows.Forms.DockStyle.Right;
            this.AddButton.Location = new System.Drawing.Point(401, 5);
            this.AddButton.Name = "AddButton";
            this.AddButton.ResgisterWithBusyManager = false;
            this.AddButton.Size = new System.Drawing.Size(53, 26);
            this.AddButton.TabIndex = 16;
            this.AddButton.Text = "Add";
            // 
            // ViolationListView
            // 
            this.ViolationListView.BackColor = System.Drawing.SystemColors.Window;
            this.ViolationListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ViolationColumn});
            this.ViolationListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ViolationListView.FullRowSelect = true;
            this.ViolationListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.ViolationListView.HideSelection = false;
            this.ViolationListView.LabelWrap = false;
            this.ViolationListView.Location = new System.Drawing.Point(0, 0);
            this.ViolationListView.Margin = new System.Windows.Forms.Padding(0);
            this.ViolationListView.MultiSelect = false;
            this.ViolationListView.Name = "ViolationListView";
            this.ViolationListView.Size = new System.Drawing.Size(454, 280);
            this.ViolationListView.TabIndex = 16;
            this.ViolationListView.UseCompatibleStateImageBehavior = false;
            this.ViolationListView.View = System.Windows.Forms.View.Details;
            // 
            // ViolationList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.ViolationListView);
            this.Controls.Add(this.pnlButtons);
            this.Name = "ViolationList";
            this.Size = new System.Drawing.Size(454, 311);
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Identifies which of the three synchronised selection sources raised a change.
		/// </summary>
		private enum ChangeSource
		{
			CommonListInput, ListView, SelectedViolation
		}

		/// <summary>
		/// Builds list rows for violations: the row shows the ordinance description, carries the
		/// ordinance as its Tag, and is coloured with the configured warning colour when the
		/// snapshot is flagged as a warning.
		/// </summary>
		private class DefaultListViewProvider
			: IControlItemProvider<ListViewItem, ViolationDataSnapshot>, IControlItemProvider<ListViewItem>
		{
            public DefaultListViewProvider(ITicketModule module)
			{
				this._Module = module;
			}

			#region IListViewItemProvider Members

			/// <summary>
			/// The untyped entry point casts its argument to ViolationDataSnapshot and defers to
			/// the typed CreateItem.
			/// </summary>
			ListViewItem IControlItemProvider<ListViewItem>.CreateItem(Object value)
			{
				return this.CreateItem((ViolationDataSnapshot)value);
			}

            public ListViewItem CreateItem(ViolationDataSnapshot value)
			{
				var item = new ListViewItem
				{
					Tag = value.Ordinance,
					Text = value.Ordinance.Description
				};

				// A null IsWarning is treated as not a warning, leaving the default background.
				if (value.IsWarning ?? false)
				{
					item.BackColor = _Module.ConfigSettings.TicketWarningColor.Value;
				}

				return item;
			}

			#endregion

            private readonly ITicketModule _Module;
		}
		#endregion
	}
}
