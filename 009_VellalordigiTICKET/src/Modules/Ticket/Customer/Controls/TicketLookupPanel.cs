/*
 * A customer-specific ticket lookup panel built on the shared lookup panel. It lays out a
 * two-column table holding hidden checkboxes and clears the module's common violation list
 * whenever the panel's visibility changes. When a host is assigned, it subscribes to the host's
 * selected-ordinance event. Checkboxes are located by caption through a recursive search of the
 * control tree, and the result is cached on first successful lookup.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Vellalor.digiTICKET.Modules.DataTemplates;
using Vellalor.digiTICKET.Modules.Ticket.Controls;

namespace Vellalor.digiTICKET.Modules.Ticket.Customer.Controls
{
    /// <summary>
    /// Control for looking up ticket data.
    /// </summary>
    public class TicketLookupPanel : Vellalor.digiTICKET.Modules.Ticket.Controls.TicketLookupPanel
    {
        /// <summary>
        /// Set from the constructor's module argument and used only by the visibility handler to
        /// reach the incident inputs.
        /// </summary>
        private readonly ITicketModule _module;

        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of <see cref="TicketLookupPanel"/>.
        /// </summary>
        public TicketLookupPanel(Module module, ExternalDataTemplate dataTemplate)
            : base(module, dataTemplate)
        {
            _module = module;
            // VisibleChanged fires on both showing and hiding, so the common violation list is
            // reset each time the panel appears or disappears.
            VisibleChanged += OnTicketLookupPanelVisibilityChanged;
            InitializeComponent();
        }

        public void OnTicketLookupPanelVisibilityChanged(object sender, EventArgs e)
        {
            // The value is set to null rather than to an empty list, so readers of
            // CommonList.Value must handle null.
            _module.IncidentInputs.Violation.CommonList.Value = null;
        }

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the <see cref="TicketLookupPanel"/> 
        /// is reclaimed by garbage collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose; base disposal always
            // runs.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raises the <see cref="TicketLookupPanel.ControlValueChanged"/> event.
        /// </summary>
        protected override void OnControlValueChanged(Control control)
        {
            base.OnControlValueChanged(control);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            LayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            CheckBox0 = new System.Windows.Forms.CheckBox();
            CheckBox1 = new System.Windows.Forms.CheckBox();
            CheckBox2 = new System.Windows.Forms.CheckBox();
            CheckBox3 = new System.Windows.Forms.CheckBox();
            LayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // LayoutPanel
            // 
            this.LayoutPanel.AutoSize = true;
            this.LayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.LayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this.LayoutPanel.ColumnCount = 2;
            this.LayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.LayoutPanel.Controls.Add(this.CheckBox3, 1, 1);
            this.LayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LayoutPanel.Location = new System.Drawing.Point(0, 52);
            this.LayoutPanel.Name = "LayoutPanel";
            this.LayoutPanel.RowCount = 2;
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.LayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.LayoutPanel.Size = new System.Drawing.Size(468, 26);
            this.LayoutPanel.TabIndex = 6;
            // 
            // CheckBox0
            // 
            this.CheckBox0.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CheckBox0.AutoSize = true;
            this.CheckBox0.BackColor = System.Drawing.Color.Transparent;
            this.CheckBox0.ForeColor = System.Drawing.SystemColors.WindowText;
            this.CheckBox0.Location = new System.Drawing.Point(6, 6);
            this.CheckBox0.Margin = new System.Windows.Forms.Padding(6);
            this.CheckBox0.Name = "CheckBox0";
            this.CheckBox0.Size = new System.Drawing.Size(110, 14);
            this.CheckBox0.TabIndex = 8;
            this.CheckBox0.UseVisualStyleBackColor = false;
            this.CheckBox0.Visible = false;
            // 
            // CheckBox1
            // 
            this.CheckBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CheckBox1.AutoSize = true;
            this.CheckBox1.BackColor = System.Drawing.Color.Transparent;
            this.CheckBox1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.CheckBox1.Location = new System.Drawing.Point(126, 6);
            this.CheckBox1.Margin = new System.Windows.Forms.Padding(6);
            this.CheckBox1.Name = "CheckBox1";
            this.CheckBox1.Size = new System.Drawing.Size(110, 14);
            this.CheckBox1.TabIndex = 9;
            this.CheckBox1.UseVisualStyleBackColor = false;
            this.CheckBox1.Visible = false;
            // 
            // CheckBox2
            // 
            this.CheckBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CheckBox2.AutoSize = true;
            this.CheckBox2.BackColor = System.Drawing.Color.Transparent;
            this.CheckBox2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.CheckBox2.Location = new System.Drawing.Point(6, 32);
            this.CheckBox2.Margin = new System.Windows.Forms.Padding(6);
            this.CheckBox2.Name = "CheckBox2";
            this.CheckBox2.Size = new System.Drawing.Size(110, 14);
            this.CheckBox2.TabIndex = 10;
            this.CheckBox2.UseVisualStyleBackColor = false;
            this.CheckBox2.Visible = false;
            // 
            // CheckBox3
            // 
            this.CheckBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.CheckBox3.AutoSize = true;
            this.CheckBox3.BackColor = System.Drawing.Color.Transparent;
            this.CheckBox3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.CheckBox3.Location = new System.Drawing.Point(126, 6);
            this.CheckBox3.Margin = new System.Windows.Forms.Padding(6);
            this.CheckBox3.Name = "CheckBox3";
            this.CheckBox3.Size = new System.Drawing.Size(110, 14);
            this.CheckBox3.TabIndex = 11;
            this.CheckBox3.UseVisualStyleBackColor = false;
            this.CheckBox3.Visible = false;
            // 
            // TicketLookupPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.LayoutPanel);
            this.Name = "TicketLookupPanel";
            this.Size = new System.Drawing.Size(468, 138);
            this.Controls.SetChildIndex(this.LayoutPanel, 0);
            LayoutPanel.ResumeLayout(false);
            LayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Designer fields

        /// <summary>
        /// The new modifier hides the base class's LayoutPanel member, so base-class code that
        /// refers to LayoutPanel still sees its own member, not this table.
        /// </summary>
        private new TableLayoutPanel LayoutPanel;

        private CheckBox CheckBox0;

        private CheckBox CheckBox2;

        private CheckBox CheckBox1;
        private CheckBox CheckBox3;

        #endregion
        #region Control Properties

        /// <summary>
        /// Searches for a checkbox whose text equals "Warning", ignoring case under the current
        /// culture. Only a found control is cached: while the search returns null, the ?? operator
        /// repeats the full search on every access.
        /// </summary>
        private CheckBox WarningCheckBox
        {
            get { return _WarningCheckBox ?? (_WarningCheckBox = FindControl<CheckBox>(x => x.Text.Equals("Warning", StringComparison.CurrentCultureIgnoreCase))); }
        }

        private CheckBox _WarningCheckBox;


        /// <summary>
        /// Resolved and cached the same way as WarningCheckBox, matching the caption "Grant".
        /// </summary>
        private CheckBox GrantCheckBox
        {
            get { return _GrantCheckBox ?? (_GrantCheckBox = FindControl<CheckBox>(x => x.Text.Equals("Grant", StringComparison.CurrentCultureIgnoreCase))); }
        }

        private CheckBox _GrantCheckBox;

        /// <summary>
        /// Resolved and cached the same way, matching the full caption "Double Fine", including the
        /// space.
        /// </summary>
        private CheckBox DoubleFineCheckBox
        {
            get { return _DoubleFineCheckBox ?? (_DoubleFineCheckBox = FindControl<CheckBox>(x => x.Text.Equals("Double Fine", StringComparison.CurrentCultureIgnoreCase))); }
        }

        private CheckBox _DoubleFineCheckBox;

        #endregion

        #region Locator Logic

        /// <summary>
        /// A null host is ignored; otherwise the panel listens for ordinance selections on the new
        /// host.
        /// </summary>
        protected override void OnTicketLookupPanelHostChanged(TicketLookup ticketLookupPanelHost)
        {
            if (ticketLookupPanelHost == null)
            {
                return;
            }
            ticketLookupPanelHost.SelectedOrdinanceChanged += OnTicketLookupPanelHostSelectedOrdinanceChanged;
        }

        protected void OnTicketLookupPanelHostSelectedOrdinanceChanged(object sender, Utilities.Events.ValueChangedEventArgs<Vellalor.digiTICKET.Data.DataFramework.Ordinance> e)
        {
            var ordinance = e.Value;
            if (ordinance == null)
            {
                return;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Starts the recursive search at this panel, so any descendant, such as a checkbox inside
        /// LayoutPanel, can match.
        /// </summary>
        private TControl FindControl<TControl>(Func<TControl, bool> predicate) where TControl : Control
        {
            return FindControl(this, predicate);
        }

        /// <summary>
        /// A depth-first search in Controls order. Each child is tested first; if it does not
        /// match, its subtree is searched before the next sibling. The first match wins, and null
        /// is returned when nothing matches. For example, this panel → LayoutPanel → CheckBox3 is
        /// reached through LayoutPanel's children.
        /// </summary>
        private TControl FindControl<TControl>(Control parent, Func<TControl, bool> predicate) where TControl : Control
        {
            TControl result = default(TControl);

            foreach (Control control in parent.Controls)
            {
                var tcontrol = control as TControl;
                if (tcontrol != null && predicate(tcontrol))
                {
                    result = tcontrol;
                }
                else
                {
                    // A non-matching child's subtree result overwrites result, so a null from that
                    // subtree lets the loop continue to the next sibling.
                    result = FindControl(control, predicate);
                }
                if (result != null)
                {
                    break;
                }
            }
            return result;
        }

        #endregion
    }
}
