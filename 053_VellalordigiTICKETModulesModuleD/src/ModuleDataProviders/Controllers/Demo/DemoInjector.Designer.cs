namespace Vellalor.digiTICKET.Modules.ModuleDataProvider.ModuleDataProviders.Controllers.Demo
{
	partial class DemoInjector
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
			if (disposing && (components != null))
			{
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
			this.SelectFileButton = new System.Windows.Forms.Button();
			this.RawResponse = new System.Windows.Forms.RichTextBox();
			this.ProcessDataButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// SelectFileButton
			// 
			this.SelectFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.SelectFileButton.Location = new System.Drawing.Point(2, 488);
			this.SelectFileButton.Name = "SelectFileButton";
			this.SelectFileButton.Size = new System.Drawing.Size(93, 35);
			this.SelectFileButton.TabIndex = 0;
			this.SelectFileButton.Text = "Select Data File";
			this.SelectFileButton.UseVisualStyleBackColor = true;
			this.SelectFileButton.Click += new System.EventHandler(this.OnSelectFile);
			// 
			// RawResponse
			// 
			this.RawResponse.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.RawResponse.BackColor = System.Drawing.SystemColors.Window;
			this.RawResponse.Location = new System.Drawing.Point(2, 2);
			this.RawResponse.Name = "RawResponse";
			this.RawResponse.ReadOnly = true;
			this.RawResponse.Size = new System.Drawing.Size(383, 480);
			this.RawResponse.TabIndex = 1;
			this.RawResponse.Text = "";
			// 
			// ProcessDataButton
			// 
			this.ProcessDataButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.ProcessDataButton.Location = new System.Drawing.Point(292, 488);
			this.ProcessDataButton.Name = "ProcessDataButton";
			this.ProcessDataButton.Size = new System.Drawing.Size(93, 35);
			this.ProcessDataButton.TabIndex = 2;
			this.ProcessDataButton.Text = "Process Data";
			this.ProcessDataButton.UseVisualStyleBackColor = true;
			this.ProcessDataButton.Click += new System.EventHandler(this.OnProcessData);
			// 
			// DemoInjector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(387, 529);
			this.Controls.Add(this.ProcessDataButton);
			this.Controls.Add(this.RawResponse);
			this.Controls.Add(this.SelectFileButton);
			this.Name = "DemoInjector";
			this.Text = "Mobile-To-Mobile Demo Injector";
			this.ResumeLayout(false);

		}

		#endregion

		public System.Windows.Forms.Button SelectFileButton;
		private System.Windows.Forms.RichTextBox RawResponse;
		public System.Windows.Forms.Button ProcessDataButton;

	}
}
