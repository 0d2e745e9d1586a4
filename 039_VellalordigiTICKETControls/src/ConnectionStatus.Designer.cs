namespace Vellalor.digiTICKET.Controls
{
  partial class ConnectionStatus
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.ConnectionText = new System.Windows.Forms.Label();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // ConnectionText
      // 
      this.ConnectionText.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ConnectionText.Font = Vellalor.digiTICKET.Utilities.Display.Font.Normal.Bold;
      this.ConnectionText.Location = new System.Drawing.Point(0, 0);
      this.ConnectionText.Name = "ConnectionText";
      this.ConnectionText.Size = new System.Drawing.Size(120, 20);
      this.ConnectionText.TabIndex = 0;
      this.ConnectionText.Text = "No Connection";
      this.ConnectionText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ConnectionStatus
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.ConnectionText);
      this.Name = "ConnectionStatus";
      this.Size = new System.Drawing.Size(120, 20);
      this.ResumeLayout(false);
    }

    #endregion

    public System.Windows.Forms.Label ConnectionText;
    private System.Windows.Forms.ToolTip toolTip1;
  }
}
