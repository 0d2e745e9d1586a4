/*
 * Shows citation-number text and an interaction status through one right-aligned label in a
 * fixed-width panel; each property setter checks disposal, stores the value and updates the label
 * only when it changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;

namespace Vellalor.digiTICKET.Modules.SummaryItems.Views
{
	public class SummaryItemsHeaderView : Panel
	{
		public string CitationNumbersText
		{
			get
			{
				this.EnsureNotDisposed();
				return this._CitationNumbersText;
			}
			set
			{
				this.EnsureNotDisposed();
				this.SetCitationNumbersText(value);
			}
		}

		public InteractionStatuses Status
		{
			get
			{
				this.EnsureNotDisposed();
				return this._Status;
			}
			set
			{
				this.EnsureNotDisposed();
				this.SetStatus(value);
			}
		}

		public SummaryItemsHeaderView()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The panel height is the 5-pixel top offset plus the label's preferred height plus 10, so
		/// a preferred height of 20 gives a 200 by 35 panel.
		/// </summary>
		private void InitializeComponent()
		{
			Size size = new Size(5, 5);
			int num = size.Height;
			this._CitationNumbersLabel = LabelProvider.Default.CreateLabel();
			this._CitationNumbersLabel.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this._CitationNumbersLabel.Text = this._CitationNumbersText;
			this._CitationNumbersLabel.TextAlign = ContentAlignment.TopRight;
			this._CitationNumbersLabel.Location = new Point(0, size.Height);
			this._CitationNumbersLabel.Width = 200;
			this._CitationNumbersLabel.Height += 10;
			this._CitationNumbersLabel.SetStatus(this._Status);
			Size preferredSize = this._CitationNumbersLabel.GetPreferredSize(Size.Empty);
			num += preferredSize.Height;
			base.Bounds = new Rectangle(0, 0, 200, num + 10);
			base.Controls.Add(this._CitationNumbersLabel);
		}

		private void SetCitationNumbersText(string value)
		{
			if (this._CitationNumbersText != value)
			{
				this._CitationNumbersText = value;
				if (base.InvokeRequired)
				{
					// Invoke blocks until the UI thread has set the text.
					base.Invoke(new Action(delegate
					{
						this._CitationNumbersLabel.Text = value;
					}));
					return;
				}
				this._CitationNumbersLabel.Text = value;
			}
		}

		private void SetStatus(InteractionStatuses value)
		{
			if (this._Status != value)
			{
				this._Status = value;
				this._CitationNumbersLabel.SetStatus(value);
			}
		}

		/// <summary>
		/// Every property accessor calls this first.
		/// </summary>
		private void EnsureNotDisposed()
		{
			if (base.IsDisposed)
			{
				throw new ObjectDisposedException(base.GetType().Name);
			}
		}

		private Label _CitationNumbersLabel;

		private string _CitationNumbersText = string.Empty;

		private InteractionStatuses _Status;
	}
}
