/*
 * Provides a panel whose designer builds a fixed pool of hidden check boxes that get handed out to
 * the items of an external data template when the panel loads. Each item claims the first free
 * control of its own type, takes the item's text, is wrapped as a normalized control and recorded
 * in AllocatedControls, and the item's defaults are then applied. The template must come through a
 * constructor, because only those constructors hook Load, and Load is where the allocation
 * happens. Later IsVisible changes on an item are mirrored onto its control, and
 * GetViolationDataSnapshot reads the allocated map together with the module.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Modules.DataTemplates;
using Vellalor.digiTICKET.Modules.Ticket.BusObjects;
using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Modules.Ticket.Controls
{
    public class TicketLookupPanel : UserControl, IComplexControl
    {
        /// <summary>
        /// Maps each template item to the wrapper of the control it claimed; it stays null when the
        /// parameterless constructor is used, and is filled only by LayoutControls.
        /// </summary>
        public Dictionary<ExternalDataTemplateItem, INormalizedControl> AllocatedControls = null;

        readonly ITicketModule _Module = null;

        ExternalDataTemplate _DataTemplate = null;
        public ExternalDataTemplate DataTemplate
        {
            get { return _DataTemplate; }
            private set
            {
                // Compares by reference, so assigning the same template again keeps the existing
                // allocations.
                if (!ReferenceEquals(_DataTemplate, value))
                {
                    _DataTemplate = value;
                    OnDataTemplateChanged(value);
                }
            }
        }

        TicketLookup _TicketLookupPanelHost = null;
        public TicketLookup TicketLookupPanelHost
        {
            get { return _TicketLookupPanelHost; }
            internal set
            {
                if (!ReferenceEquals(_TicketLookupPanelHost, value))
                {
                    _TicketLookupPanelHost = value;
                    OnTicketLookupPanelHostChanged(_TicketLookupPanelHost);
                }
            }
        }

        Dictionary<Type, List<Control>> _ControlLookup = null;
        /// <summary>
        /// Built on first access and cached, so controls added to the panel after that are never
        /// offered for allocation.
        /// </summary>
        Dictionary<Type, List<Control>> ControlLookup
        {
            get
            {
                if (_ControlLookup == null)
                {
                    _ControlLookup = GetControls(this);
                }

                return _ControlLookup;
            }
        }

        private System.ComponentModel.IContainer components = null;

        private TableLayoutPanel LayoutPanel;
        private CheckBox CheckBox2;
        private CheckBox CheckBox0;
        private CheckBox CheckBox1;

        public TicketLookupPanel()
        {
            InitializeComponent();
        }

        public TicketLookupPanel(ExternalDataTemplate dataTemplate) : this()
        {
            DataTemplate = dataTemplate;
            Load += OnTicketLookupPanelLoaded;
        }

        public TicketLookupPanel(ITicketModule module, ExternalDataTemplate dataTemplate) : this(dataTemplate)
        {
            _Module = module;
        }

        void OnTicketLookupPanelLoaded(object sender, EventArgs e)
        {
            // Detaching first means the allocation runs once, even if Load fires again.
            Load -= OnTicketLookupPanelLoaded;
            OnLoaded();
        }

        public void SetIsEditable(bool isEditable)
        {
            Enabled = isEditable;
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual ViolationDataSnapshot GetViolationDataSnapshot()
        {
            return ViolationDataSnapshot.Create(_Module, AllocatedControls);
        }

        protected virtual void OnTicketLookupPanelHostChanged(TicketLookup ticketLookupPanelHost)
        {
        }

        /// <summary>
        /// Discards any earlier allocations; this runs before Load, so LayoutControls starts from
        /// an empty map.
        /// </summary>
        void OnDataTemplateChanged(ExternalDataTemplate value)
        {
            AllocatedControls = new Dictionary<ExternalDataTemplateItem, INormalizedControl>();
        }

        protected void OnLoaded()
        {
            LayoutControls();
        }

        protected virtual void LayoutControls()
        {
            foreach (var item in DataTemplate)
            {
                var originalControl = GetUnusedControl(item.OriginalControl);
                originalControl.Text = item.ControlText;

                var normalizedControl = NormalizedControl.Normalize(originalControl);
                normalizedControl.ValueChanged += OnValueChanged;

                // Dictionary.Add throws ArgumentException if the same template item appears twice.
                AllocatedControls.Add(item, normalizedControl);

                normalizedControl.Tag = item;
                normalizedControl.Visible = item.IsVisible;

                normalizedControl.Parent.Visible = true;

                var templateItem = item;
                // The handler captures this iteration's item and wrapper, so each item updates
                // only its own control.
                templateItem.PropertyChanged += (s, e) => OnDataTemplateItemPropertyChanged(e.PropertyName, templateItem, normalizedControl);
            }

            SetDefaults(AllocatedControls);
        }

        void OnValueChanged(object sender, ValueChangedEventArgs<object> e)
        {
            OnControlValueChanged((Control)sender);
        }

        Control GetUnusedControl(Control originalControl)
        {
            // A control counts as free while its Tag is null. If the panel holds no control of the
            // requested type, the indexer throws KeyNotFoundException before the null check below
            // is reached.
            var unusedControl = ControlLookup[originalControl.GetType()].FirstOrDefault(x => x.Tag == null);

            if (unusedControl == null)
            {
                throw new InvalidOperationException(string.Format(@"Unable to locate unused ""{0}""", originalControl.GetType().Name));
            }

            var originalComboBox = originalControl as ComboBox;

            // Only combo boxes copy a style from the template's control; controls of other types
            // are returned unchanged.
            if (originalComboBox != null)
            {
                ((ComboBox)unusedControl).DropDownStyle = originalComboBox.DropDownStyle;
            }

            return unusedControl;
        }

        void OnDataTemplateItemPropertyChanged(string propertyName, ExternalDataTemplateItem dataTemplateItem, INormalizedControl control)
        {
            switch (propertyName)
            {
                // Other property names are ignored, so only visibility follows the item after
                // layout.
                case "IsVisible":
                    control.Visible = dataTemplateItem.IsVisible;
                    break;

                default:
                    break;
            }
        }

        protected virtual void OnControlValueChanged(Control control)
        {
        }

        /// <summary>
        /// Writes the defaults only to controls allocated so far; before Load the map is empty and
        /// nothing changes.
        /// </summary>
        public void Reset()
        {
            SetDefaults(AllocatedControls);
        }

        public static void SetDefaults(Dictionary<ExternalDataTemplateItem, INormalizedControl> allocatedControls)
        {
            foreach (var entry in allocatedControls)
            {
                var externalItem = entry.Key;
                var normalized = entry.Value;

                normalized.Value = externalItem.DefaultValue;
            }
        }

        /// <summary>
        /// Groups every descendant by exact runtime type and sorts each group by TabIndex. With the
        /// designer's tab indices 8 to 11, the first check box item gets CheckBox0 at cell (0,0),
        /// the second CheckBox1 at (1,0), the third CheckBox2 at (0,1), and the fourth CheckBox3 at
        /// (1,1).
        /// </summary>
        static Dictionary<Type, List<Control>> GetControls(Control control)
        {
            return control
                .GetDescendants()
                .GroupBy(x => x.GetType())
                .ToDictionary(x => x.Key, y => y.OrderBy(z => z.TabIndex).ToList());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a two-column grid of four hidden check boxes; LayoutControls later makes
        /// visible those it allocates.
        /// </summary>
        private void InitializeComponent()
        {
            this.LayoutPanel = new TableLayoutPanel();
            this.CheckBox2 = new CheckBox();
            this.CheckBox0 = new CheckBox();
            this.CheckBox1 = new CheckBox();
            CheckBox CheckBox3 = new CheckBox();
            this.LayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LayoutPanel
            // 
            this.LayoutPanel.AutoSize = true;
            this.LayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.LayoutPanel.BackColor = Color.Transparent;
            this.LayoutPanel.ColumnCount = 2;
            this.LayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.LayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.LayoutPanel.Controls.Add(this.CheckBox2, 0, 1);
            this.LayoutPanel.Controls.Add(this.CheckBox0, 0, 0);
            this.LayoutPanel.Controls.Add(this.CheckBox1, 1, 0);
            this.LayoutPanel.Controls.Add(CheckBox3, 1, 1);
            this.LayoutPanel.Dock = DockStyle.Top;
            this.LayoutPanel.Location = new Point(0, 0);
            this.LayoutPanel.Name = "LayoutPanel";
            this.LayoutPanel.RowCount = 2;
            this.LayoutPanel.RowStyles.Add(new RowStyle());
            this.LayoutPanel.RowStyles.Add(new RowStyle());
            this.LayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.LayoutPanel.Size = new Size(240, 52);
            this.LayoutPanel.TabIndex = 6;
            // 
            // CheckBox3
            // 
            CheckBox3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            CheckBox3.AutoSize = true;
            CheckBox3.BackColor = Color.Transparent;
            CheckBox3.ForeColor = SystemColors.WindowText;
            CheckBox3.Location = new Point(126, 32);
            CheckBox3.Margin = new Padding(6);
            CheckBox3.Name = "CheckBox3";
            CheckBox3.Size = new Size(108, 14);
            CheckBox3.TabIndex = 11;
            CheckBox3.UseVisualStyleBackColor = false;
            CheckBox3.Visible = false;
            // 
            // CheckBox2
            // 
            this.CheckBox2.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.CheckBox2.AutoSize = true;
            this.CheckBox2.BackColor = Color.Transparent;
            this.CheckBox2.ForeColor = SystemColors.WindowText;
            this.CheckBox2.Location = new Point(6, 32);
            this.CheckBox2.Margin = new Padding(6);
            this.CheckBox2.Name = "CheckBox2";
            this.CheckBox2.Size = new Size(108, 14);
            this.CheckBox2.TabIndex = 10;
            this.CheckBox2.UseVisualStyleBackColor = false;
            this.CheckBox2.Visible = false;
            // 
            // CheckBox0
            // 
            this.CheckBox0.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.CheckBox0.AutoSize = true;
            this.CheckBox0.BackColor = Color.Transparent;
            this.CheckBox0.ForeColor = SystemColors.WindowText;
            this.CheckBox0.Location = new Point(6, 6);
            this.CheckBox0.Margin = new Padding(6);
            this.CheckBox0.Name = "CheckBox0";
            this.CheckBox0.Size = new Size(108, 14);
            this.CheckBox0.TabIndex = 8;
            this.CheckBox0.UseVisualStyleBackColor = false;
            this.CheckBox0.Visible = false;
            // 
            // CheckBox1
            // 
            this.CheckBox1.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.CheckBox1.AutoSize = true;
            this.CheckBox1.BackColor = Color.Transparent;
            this.CheckBox1.ForeColor = SystemColors.WindowText;
            this.CheckBox1.Location = new Point(126, 6);
            this.CheckBox1.Margin = new Padding(6);
            this.CheckBox1.Name = "CheckBox1";
            this.CheckBox1.Size = new Size(108, 14);
            this.CheckBox1.TabIndex = 9;
            this.CheckBox1.UseVisualStyleBackColor = false;
            this.CheckBox1.Visible = false;
            // 
            // TicketLookupPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.LayoutPanel);
            this.Name = "TicketLookupPanel";
            this.Size = new Size(240, 52);
            this.LayoutPanel.ResumeLayout(false);
            this.LayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
