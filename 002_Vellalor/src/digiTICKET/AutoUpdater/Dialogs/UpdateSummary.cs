/*
 * Shows a borderless update-summary dialog for an UpdateConfiguration and returns the user's
 * choice through DialogResult. OnLoad measures the three shared Tahoma fonts, computes the scale
 * factor and clientWidth, then stacks labels top to bottom in ContentPanel, carrying a running Y
 * offset. Sections with content go through CheckAddPanel and CreatePanel. Those methods read the
 * static heights and clientWidth, so they only lay out correctly after OnLoad has set them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Vellalor.digiTICKET.AutoUpdater.Utils;
using Vellalor.digiTICKET.AutoUpdater.Settings;

namespace Vellalor.digiTICKET.AutoUpdater.Dialogs
{
	internal class UpdateSummary : System.Windows.Forms.Form
	{
		#region Constants
		private const float TITLE_FONT_SIZE = 12f;
		private const float BOLD_FONT_SIZE = 10f;
		private const float NORMAL_FONT_SIZE = 9f;
		private const string BULLET = "•";
		private const string BULLET_WITH_SPACE = BULLET + "  ";
		private const int VERTICAL_SPACING = 3;
		private const int INDENT_WIDTH = 10;
		#endregion
		#region Variables
		private System.ComponentModel.IContainer components = null;
		private static Font _TitleFont = new Font("Tahoma", TITLE_FONT_SIZE, FontStyle.Regular);
		private static Font _BoldFont = new Font("Tahoma", BOLD_FONT_SIZE, FontStyle.Bold);
		private static Font _NormalFont = new Font("Tahoma", NORMAL_FONT_SIZE, FontStyle.Regular);
		private System.Windows.Forms.Panel ContentPanel;
		private Vellalor.digiTICKET.AutoUpdater.Controls.ButtonEx NextButton;
		private Vellalor.digiTICKET.AutoUpdater.Controls.ButtonEx CancelButton;
		private int clientWidth;
		private UpdateConfiguration _UpdateConfiguration;
		#endregion
		#region Scaling

		/// <summary>
		/// Ratio of AutoScaleDimensions.Width to 96, set in OnLoad; for example 144 would give 1.5,
		/// making the indent (int)(10 * 1.5) = 15 pixels.
		/// </summary>
		static float _ScaleFactor;

		static int _TitleFontHeight;
		static int _BoldFontHeight;
		static int _NormalFontHeight;
		static int _NormalFontwidth;
		static int _VerticalScrollbarWidth;
		
		/// <summary>
		/// Lazily caches the vertical scroll bar width from GetSystemMetrics index 2
		/// (SM_CXVSCROLL); zero means not read yet.
		/// </summary>
		static int VerticalScrollbarWidth
		{
			get
			{
				if(_VerticalScrollbarWidth == 0)
				{
					
					_VerticalScrollbarWidth = Win32.GetSystemMetrics(2);
				}
				return _VerticalScrollbarWidth;
			}
		}

		#endregion
		public UpdateSummary(UpdateConfiguration updateConfiguration)
		{
			_UpdateConfiguration = updateConfiguration;

			InitializeComponent();
		}

		/// <summary>
		/// Adds a section only when lines is non-empty, so a null or empty list adds nothing and
		/// leaves currentY unchanged, even if a title is given. The panel is indented and its width
		/// stops short of the scroll bar. Advancing currentY by the panel's height makes the next
		/// section start directly below it.
		/// </summary>
		void CheckAddPanel(Panel parent, string title, string[] lines, bool addBullets, ref int currentY)
		{
			if( lines != null && lines.Length > 0)
			{
				int indent = (int)(BOLD_FONT_SIZE * _ScaleFactor);
				Panel panel = CreatePanel(title, lines, addBullets);
				int panelWidth = parent.Width - VerticalScrollbarWidth - 2;

				panel.Bounds = new Rectangle(indent, currentY, panelWidth - indent, panel.Height);

				currentY += panel.Height;

				parent.Controls.Add(panel);
			}
		}

		/// <summary>
		/// Builds a panel holding an optional bold title and one label containing all lines joined
		/// with CRLF, optionally bulleted. The panel's height is the sum of the heights used.
		/// </summary>
		Panel CreatePanel(string title, string[] lines, bool addBullets)
		{
			Panel panel = new Panel();

			panel.SuspendLayout();

			int currentY = 0;

			int indent = (int)(BOLD_FONT_SIZE * _ScaleFactor);

			if(!string.IsNullOrEmpty(title) )
			{
				Label label = new Label();
				label.Text = title;
				label.Font = _BoldFont;
				label.Bounds = new Rectangle(0, 0, clientWidth, _BoldFontHeight);
				panel.Controls.Add(label);

				currentY += _BoldFontHeight + VERTICAL_SPACING;
			}
			if(lines != null && lines.Length > 0)
			{
				string text;

				if(addBullets)
					text = BULLET_WITH_SPACE + string.Join("\r\n" + BULLET_WITH_SPACE, lines);
				else
					text = string.Join("\r\n", lines);
				
				// Each line gets the normal font height plus two spacings, e.g. 3 lines at height
				// 14 give 3 * (14 + 6) = 60.
				int textHeight = lines.Length * (_NormalFontHeight + VERTICAL_SPACING + VERTICAL_SPACING);

				Label measuringLabel = new Label();
				measuringLabel.Text = text;
				// Averages the joined text's characters per line (bullets and line breaks
				// included) times the width of "X". If that exceeds the usable width, the height
				// is doubled to allow for wrapping, e.g. 60 becomes 120.
				if(((_NormalFontwidth * measuringLabel.Text.Length)/lines.Length) > (clientWidth - indent))
				{
					textHeight = lines.Length * (_NormalFontHeight + VERTICAL_SPACING + VERTICAL_SPACING) * 2;
				}
				Label label = new Label();
				label.Font = _NormalFont;
				label.Bounds = new Rectangle(0,currentY,clientWidth - indent, textHeight);
				label.Text = text;
				panel.Controls.Add(label);

				currentY += textHeight;
			}
			
			panel.Height = currentY;
			
			panel.ResumeLayout(false);

			return panel;
		}

		/// <summary>
		/// Font metrics must be measured before any label is built, because every bound below uses
		/// them.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			_ScaleFactor = this.AutoScaleDimensions.Width / 96f;

			int indent = (int)(BOLD_FONT_SIZE * _ScaleFactor);
			int spacing = (int)(VERTICAL_SPACING * _ScaleFactor);

			using(Graphics g = this.CreateGraphics())
			{
				_TitleFontHeight = (int)Math.Ceiling(g.MeasureString("X",_TitleFont).Height);
				_BoldFontHeight = (int)Math.Ceiling(g.MeasureString("X",_BoldFont).Height);
				_NormalFontHeight = (int)Math.Ceiling(g.MeasureString("X",_NormalFont).Height);
				_NormalFontwidth = (int)Math.Ceiling(g.MeasureString("X",_NormalFont).Width); 				
			}	

			int currentY = 0;

			Win32.SetBorderStyle(ContentPanel.Handle, BorderStyle.FixedSingle);

			// Usable width inside the panel, leaving room for the scroll bar plus 2 pixels.
			clientWidth = ContentPanel.ClientRectangle.Width - VerticalScrollbarWidth - 2;

			ContentPanel.SuspendLayout();

			Font titleFont = _TitleFont;
			int titleHeight = _TitleFontHeight;

			ContentPanel.Controls.Add(new Label() {Text="Update Summary",Font = titleFont, Bounds = new Rectangle(0, currentY, clientWidth, titleHeight)});
			
			// Two spacings separate the title from the name line.
			currentY += titleHeight + spacing + spacing;

			Font boldFont = _BoldFont;
			int boldFontHeight = _BoldFontHeight;

			ContentPanel.Controls.Add(new Label() {Text = _UpdateConfiguration.Name, Font = boldFont, Bounds = new Rectangle(indent, currentY, clientWidth - indent, boldFontHeight)});

			currentY += boldFontHeight + spacing;
			
			Font normalFont = _NormalFont;
			int normalFontHeight = _NormalFontHeight;

			// Size is in bytes, so dividing by 1024 twice gives megabytes. 1572864 prints as
			// "1.5MB", while under one megabyte the "#.0" format drops the leading zero, e.g.
			// ".5MB".
			ContentPanel.Controls.Add(new Label() {Text = string.Format("Update Size: {0:#.0}MB", _UpdateConfiguration.Size / 1024f / 1024f), Font = normalFont, Bounds = new Rectangle(indent, currentY, clientWidth - indent, normalFontHeight)});

			currentY += normalFontHeight + spacing + spacing;

			// Descriptions appear as plain text with no heading and no bullets.
			CheckAddPanel(ContentPanel, null, _UpdateConfiguration.Descriptions, false, ref currentY);

			CheckAddPanel(ContentPanel, "New Features", _UpdateConfiguration.Features, true, ref currentY);
			
			CheckAddPanel(ContentPanel, "Enhancements", _UpdateConfiguration.Enhancements, true, ref currentY);
			
			CheckAddPanel(ContentPanel, "Fixed Bugs", _UpdateConfiguration.BugFixes, true, ref currentY);

			ContentPanel.ResumeLayout(true);

			base.OnLoad (e);
		}

		#region Events
		/// <summary>
		/// When the form is shown with ShowDialog, setting DialogResult closes it.
		/// </summary>
		void OnCancel(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}


		void OnNext(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}
		#endregion
		#region Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ContentPanel = new System.Windows.Forms.Panel();
			NextButton = new Vellalor.digiTICKET.AutoUpdater.Controls.ButtonEx();
			CancelButton = new Vellalor.digiTICKET.AutoUpdater.Controls.ButtonEx();
			this.SuspendLayout();
			// 
			// ContentPanel
			// 
			ContentPanel.AutoScroll = true;
			ContentPanel.Dock = System.Windows.Forms.DockStyle.Top;
			ContentPanel.Location = new System.Drawing.Point(0, 0);
			ContentPanel.Name = "ContentPanel";
			ContentPanel.Size = new System.Drawing.Size(240, 233);
			// 
			// NextButton
			// 
			NextButton.Location = new System.Drawing.Point(78, 238);
			NextButton.Name = "NextButton";
			NextButton.Size = new System.Drawing.Size(75, 27);
			NextButton.TabIndex = 15;
			NextButton.Text = "Next";
			NextButton.Click += new System.EventHandler(OnNext);
			// 
			// CancelButton
			// 
			CancelButton.Location = new System.Drawing.Point(159, 238);
			CancelButton.Name = "CancelButton";
			CancelButton.Size = new System.Drawing.Size(74, 27);
			CancelButton.TabIndex = 16;
			CancelButton.Text = "Cancel";
			CancelButton.Click += new System.EventHandler(OnCancel);
			// 
			// UpdateSummary
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(240, 270);
			this.ControlBox = false;
			this.Controls.Add(ContentPanel);
			this.Controls.Add(CancelButton);
			this.Controls.Add(NextButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "UpdateSummary";
			this.Text = "Found Updates";
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
