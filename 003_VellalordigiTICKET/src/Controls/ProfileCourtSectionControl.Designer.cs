namespace Vellalor.digiTICKET.Controls
{
    internal class ProfileCourtSectionControl : UserControlBase
    {
        #region Fields (2) 

        internal DefaultLabel CourtDateTime;
        private DefaultBoldLabel CourtName;
        private System.ComponentModel.IContainer components = null;

        #endregion Fields 

        #region Constructors (1) 

        public ProfileCourtSectionControl()
        {
            InitializeComponent();
        }

        #endregion Constructors 

        #region Methods (1) 

        // Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods 

        #region Properties (2) 

        public string Description
        {
            get
            {
                return this.CourtName.Text;
            }
            set
            {
                this.CourtName.Text = value;
            }
        }

        #endregion Properties 

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.CourtName = new DefaultBoldLabel();
            this.CourtDateTime = new DefaultLabel();
            this.SuspendLayout();
            // 
            // CourtName
            // 
            this.CourtName.BackColor = System.Drawing.Color.Transparent;
            this.CourtName.Dock = System.Windows.Forms.DockStyle.Top;
            this.CourtName.FontStyle = System.Drawing.FontStyle.Regular;
            this.CourtName.Location = new System.Drawing.Point(0, 0);
            this.CourtName.Name = "CourtName";
            this.CourtName.Size = new System.Drawing.Size(400, 20);
            this.CourtName.TabIndex = 133;
            this.CourtName.Text = "??? Court:";
            // 
            // CourtDateTime
            // 
            this.CourtDateTime.BackColor = System.Drawing.Color.Transparent;
            this.CourtDateTime.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CourtDateTime.FontStyle = System.Drawing.FontStyle.Regular;
            this.CourtDateTime.Location = new System.Drawing.Point(0, 20);
            this.CourtDateTime.Name = "CourtDateTime";
            this.CourtDateTime.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CourtDateTime.Size = new System.Drawing.Size(400, 25);
            this.CourtDateTime.TabIndex = 134;
            this.CourtDateTime.Text = "Tuesday September the 28th at 9:00 AM";
            // 
            // ProfileCourtSectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.CourtDateTime);
            this.Controls.Add(this.CourtName);
            this.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this.Name = "ProfileCourtSectionControl";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 10);
            this.Size = new System.Drawing.Size(400, 55);
            this.ResumeLayout(false);

        }
        #endregion

        #region Fields (1) 

        private System.Nullable<System.DateTime> _CourtDate = System.DateTime.MinValue;

        #endregion Fields 

        #region Properties (1) 

        public System.Nullable<System.DateTime> CourtDate
        {
            get
            {
                return _CourtDate;
            }
            set
            {
                if (_CourtDate != value)
                {
                    _CourtDate = value;
                    SetControlsFromCourtDate(value);
                }
            }
        }

        #endregion Properties 

        #region Methods (1) 

        // Private Methods (1) 

        private void SetControlsFromCourtDate(System.Nullable<System.DateTime> courtDate)
        {
            this.CourtDateTime.Text = courtDate == null ? "No upcoming court dates" : courtDate.Value.ToString("dddd, MMMM, dd a\\t h:mm tt");
        }

        #endregion Methods 
    }
}
