/*
 * Sets up a borderless, maximized dialog around a black picture box that zooms its image, with a
 * red status label along the bottom. Resolution sizes the viewer through InvokeSync, and
 * StatusText goes through a text adapter on the label. Each form resize pulls the client area back
 * to the viewer's size.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using static Vellalor.digiTICKET.Utilities.Display;
using Vellalor.digiTICKET.Utilities.Synchronization;

namespace Vellalor.digiTICKET.Modules.Modules.PhotoCapture.Views
{
    public class PhotoCaptureDialog : DialogBase
    {
        #region Private Properties

        private ITextAdapter _StatusTextAdapter;
        private PictureBox _Viewer;

        #endregion

        #region Public Properties

        /// <summary>
        /// Both accessors go through InvokeSync, so they run the viewer access via that helper
        /// rather than directly on the calling thread.
        /// </summary>
        public Size Resolution
        {
        	get
        	{
				return (Size)this.InvokeSync(new Func<Size>(() => this._Viewer.Size));
        	}
        	set
        	{
				this.InvokeSync(new Action<Size>(x => this._Viewer.Size = x), value);
        	}
        }
        
		public string StatusText
		{
            get
            {
                return this._StatusTextAdapter.Text;
            }

            set
            {
                this._StatusTextAdapter.Text = value;
            }
		}

		public Control Viewer
		{
			get
			{
				return this._Viewer;
			}
		}
			
        #endregion

        #region Private Methods

        /// <summary>
        /// This is added to the viewer height in the resize handlers. It is zero, so the client
        /// area equals the viewer exactly.
        /// </summary>
        private int ViewerToClientHeightDifference
        {
        	get
        	{
        		return 0;
        	}
        }
        
        #region Constructor

        public PhotoCaptureDialog()
        {
            this.InitializeComponent();
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// The viewer fills the whole 240x294 design area, and the status band overlaps its bottom
        /// edge just above the margin.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "text", Justification = "OK here.")]
        private void InitializeComponent()
        {
        	Size initialSize = new Size(240, 294);
            
            this.SuspendLayout();
			var font = Vellalor.digiTICKET.Utilities.Display.Font.Large.Bold;
            int textHeight = LayoutConstants.Label.GetHeight(font);
            Color color = Color.Black;
            int top = base.InitializeHeader(initialSize).Bottom;
            var statusRect = new Rectangle(0, initialSize.Height - LayoutConstants.Margins.Normal.Bottom - textHeight, initialSize.Width, textHeight);
            var viewerRect = System.Drawing.Rectangle.FromLTRB(0, 0, initialSize.Width, initialSize.Height);
			this._Viewer = new PictureBox
			{
                BackColor = System.Drawing.Color.Black,
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom,
				Bounds = viewerRect,
                Name = "Viewer",
                SizeMode = PictureBoxSizeMode.Zoom,
                TabStop = false
			};
            base.Controls.Add(this._Viewer);
            var statusText = new ExtensibleLabel 
            { 
                Font = font, 
                ForeColor = System.Drawing.Color.Red,
                Bounds = statusRect,
                Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom,
                TabStop = false,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = color
            };
            this._StatusTextAdapter = TextAdapter.AddTextAdapter(statusText);
            base.Controls.Add(statusText);

            this.AutoScaleDimensions = LayoutConstants.Form.AutoScaleDimensions;
			this.AutoScaleMode = LayoutConstants.Form.AutoScaleMode;
            this.BackColor = SystemColors.Control;
            this.ClientSize = initialSize;
            this.Name = "PhotoCaptureDialog";
            this.Text = "Photo Capture";
			this.StartPosition = FormStartPosition.CenterScreen;
            this.KeyPreview = true;
			this.MaximizeBox = false;
            this.MinimizeBox = false;
			this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.WindowState = FormWindowState.Maximized;
            this.ResumeLayout(false);
			this.PerformLayout();
		}

		protected override void OnResize(EventArgs e)
		{		
			base.OnResize(e);
			
			if(this._Viewer != null)
			{	
				// This only reassigns when the sizes differ, because setting ClientSize raises
				// another resize. For example, a 480x640 client with a 240x294 viewer becomes
				// 240x294.
				if(this.ClientSize.Width != this._Viewer.Width || this.ClientSize.Height != this._Viewer.Height + this.ViewerToClientHeightDifference)
				{
					this.ClientSize = new Size(this._Viewer.Width, this._Viewer.Height + this.ViewerToClientHeightDifference);
				}
			}
		}
		
        private void OnViewerResize(object sender, EventArgs e)
        {
        	this.ClientSize = new Size(this._Viewer.Width, this._Viewer.Height + this.ViewerToClientHeightDifference);
        }
        
        #endregion

        #endregion
    }
}
