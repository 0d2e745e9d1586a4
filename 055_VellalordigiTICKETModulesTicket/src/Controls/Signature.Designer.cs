namespace Vellalor.digiTICKET.Modules.Ticket.Controls
{
    partial class Signature
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.SignaturePanel = new System.Windows.Forms.Panel();
            this.sigSignature = new Vellalor.digiTICKET.Controls.Signature();
            this.LegalTextPanel = new System.Windows.Forms.Panel();
            this.LegalTextDrawingTarget = new System.Windows.Forms.PictureBox();
            this.LegalTextScrollBar = new System.Windows.Forms.VScrollBar();
            this.ViolationsPanel = new System.Windows.Forms.Panel();
            this.ViolationsScrollBar = new System.Windows.Forms.VScrollBar();
            this.ViolationsDrawingTarget = new System.Windows.Forms.PictureBox();
            this.TableLayoutPanel.SuspendLayout();
            this.SignaturePanel.SuspendLayout();
            this.LegalTextPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LegalTextDrawingTarget)).BeginInit();
            this.ViolationsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ViolationsDrawingTarget)).BeginInit();
            this.SuspendLayout();
            // 
            // TableLayoutPanel
            // 
            this.TableLayoutPanel.ColumnCount = 1;
            this.TableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutPanel.Controls.Add(this.SignaturePanel, 0, 4);
            this.TableLayoutPanel.Controls.Add(this.LegalTextPanel, 0, 0);
            this.TableLayoutPanel.Controls.Add(this.ViolationsPanel, 0, 2);
            this.TableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this.TableLayoutPanel.Name = "TableLayoutPanel";
            this.TableLayoutPanel.RowCount = 5;
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.TableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TableLayoutPanel.Size = new System.Drawing.Size(690, 490);
            this.TableLayoutPanel.TabIndex = 15;
            // 
            // SignaturePanel
            // 
            this.SignaturePanel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.SignaturePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SignaturePanel.Controls.Add(this.sigSignature);
            this.SignaturePanel.Location = new System.Drawing.Point(227, 300);
            this.SignaturePanel.Name = "SignaturePanel";
            this.SignaturePanel.Size = new System.Drawing.Size(236, 61);
            this.SignaturePanel.TabIndex = 17;
            // 
            // sigSignature
            // 
            this.sigSignature.BackColor = System.Drawing.Color.White;
            this.sigSignature.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sigSignature.ForeColor = System.Drawing.Color.Black;
            this.sigSignature.IsInverted = false;
            this.sigSignature.Location = new System.Drawing.Point(0, 0);
            this.sigSignature.Name = "sigSignature";
            this.sigSignature.Size = new System.Drawing.Size(234, 59);
            this.sigSignature.TabIndex = 17;
            // 
            // LegalTextPanel
            // 
            this.LegalTextPanel.AutoSize = true;
            this.LegalTextPanel.BackColor = System.Drawing.Color.Transparent;
            this.LegalTextPanel.Controls.Add(this.LegalTextDrawingTarget);
            this.LegalTextPanel.Controls.Add(this.LegalTextScrollBar);
            this.LegalTextPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LegalTextPanel.Location = new System.Drawing.Point(3, 3);
            this.LegalTextPanel.Name = "LegalTextPanel";
            this.LegalTextPanel.Size = new System.Drawing.Size(684, 61);
            this.LegalTextPanel.TabIndex = 14;
            // 
            // LegalTextDrawingTarget
            // 
            this.LegalTextDrawingTarget.Location = new System.Drawing.Point(68, 8);
            this.LegalTextDrawingTarget.Name = "LegalTextDrawingTarget";
            this.LegalTextDrawingTarget.Size = new System.Drawing.Size(100, 50);
            this.LegalTextDrawingTarget.TabIndex = 0;
            this.LegalTextDrawingTarget.TabStop = false;
            // 
            // LegalTextScrollBar
            // 
            this.LegalTextScrollBar.LargeChange = 25;
            this.LegalTextScrollBar.Location = new System.Drawing.Point(669, 0);
            this.LegalTextScrollBar.Maximum = 165;
            this.LegalTextScrollBar.Name = "LegalTextScrollBar";
            this.LegalTextScrollBar.Size = new System.Drawing.Size(15, 50);
            this.LegalTextScrollBar.SmallChange = 5;
            this.LegalTextScrollBar.TabIndex = 4;
            this.LegalTextScrollBar.Visible = false;
            // 
            // ViolationsPanel
            // 
            this.ViolationsPanel.AutoSize = true;
            this.ViolationsPanel.Controls.Add(this.ViolationsScrollBar);
            this.ViolationsPanel.Controls.Add(this.ViolationsDrawingTarget);
            this.ViolationsPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ViolationsPanel.Location = new System.Drawing.Point(3, 80);
            this.ViolationsPanel.Name = "ViolationsPanel";
            this.ViolationsPanel.Size = new System.Drawing.Size(684, 79);
            this.ViolationsPanel.TabIndex = 15;
            // 
            // ViolationsScrollBar
            // 
            this.ViolationsScrollBar.Location = new System.Drawing.Point(669, 0);
            this.ViolationsScrollBar.Name = "ViolationsScrollBar";
            this.ViolationsScrollBar.Size = new System.Drawing.Size(15, 50);
            this.ViolationsScrollBar.TabIndex = 1;
            this.ViolationsScrollBar.Visible = false;
            // 
            // ViolationsDrawingTarget
            // 
            this.ViolationsDrawingTarget.Location = new System.Drawing.Point(68, 23);
            this.ViolationsDrawingTarget.Name = "ViolationsDrawingTarget";
            this.ViolationsDrawingTarget.Size = new System.Drawing.Size(100, 53);
            this.ViolationsDrawingTarget.TabIndex = 2;
            this.ViolationsDrawingTarget.TabStop = false;
            // 
            // Signature
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.TableLayoutPanel);
            this.Name = "Signature";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(700, 500);
            this.TableLayoutPanel.ResumeLayout(false);
            this.TableLayoutPanel.PerformLayout();
            this.SignaturePanel.ResumeLayout(false);
            this.LegalTextPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LegalTextDrawingTarget)).EndInit();
            this.ViolationsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ViolationsDrawingTarget)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel TableLayoutPanel;
        private System.Windows.Forms.Panel SignaturePanel;
        private Vellalor.digiTICKET.Controls.Signature sigSignature;
        private System.Windows.Forms.Panel LegalTextPanel;
        private System.Windows.Forms.PictureBox LegalTextDrawingTarget;
        private System.Windows.Forms.VScrollBar LegalTextScrollBar;
        private System.Windows.Forms.Panel ViolationsPanel;
        private System.Windows.Forms.VScrollBar ViolationsScrollBar;
        private System.Windows.Forms.PictureBox ViolationsDrawingTarget;
    }
}
