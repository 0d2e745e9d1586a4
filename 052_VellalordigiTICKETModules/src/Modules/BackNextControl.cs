/*
 * Shows a "<" back button and a ">" next button side by side, each wrapped in a commanding
 * adapter, and exposes each adapter's command and command parameter as properties. The constructor
 * creates both adapters, so the properties can be used once construction has finished.
 */
using System.Windows.Forms;

using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Extensible;
using Vellalor.digiTICKET.Controls.Extensible.Adapters;

namespace Vellalor.digiTICKET.Modules.Modules
{
  class BackNextControl : UserControl
  {
    #region Private State

    private ICommandingAdapter _BackCommandingAdapter;
    private ICommandingAdapter _NextCommandingAdapter;
    #endregion

    #region Public Interface

    /// <summary>
    /// Each of these four properties reads and writes the adapter created in InitializeComponent.
    /// </summary>
    public System.Windows.Input.ICommand BackCommand
    {
      get { return _BackCommandingAdapter.Command; }
      set { _BackCommandingAdapter.Command = value; }
    }

    public object BackCommandParameter
    {
      get { return _BackCommandingAdapter.CommandParameter; }
      set { _BackCommandingAdapter.CommandParameter = value; }
    }

    public System.Windows.Input.ICommand NextCommand
    {
      get { return _NextCommandingAdapter.Command; }
      set { _NextCommandingAdapter.Command = value; }
    }

    public object NextCommandParameter
    {
      get { return _NextCommandingAdapter.CommandParameter; }
      set { _NextCommandingAdapter.CommandParameter = value; }
    }

    #endregion

    public BackNextControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// The back button sits at (1,1), and the next button sits one inner margin to its right. The
    /// client size adds one pixel past the next button, which gives the same one-pixel border on
    /// all sides.
    /// </summary>
    private void InitializeComponent()
    {
      System.Drawing.Color backColor = System.Drawing.SystemColors.Window;

      System.Drawing.Size normalSize = LayoutConstants.Button.Normal.GetSize( "<" );
      System.Drawing.Rectangle backButtonBounds = new System.Drawing.Rectangle( 1, 1, normalSize.Width, normalSize.Height );

      int x = backButtonBounds.Right + LayoutConstants.Margins.Inner.Width;
      System.Drawing.Rectangle nextButtonBounds = new System.Drawing.Rectangle( x, backButtonBounds.Top, normalSize.Width, normalSize.Height );

      this.SuspendLayout();

      ExtensibleButton backButton = new ExtensibleButton()
      {
        Name = "BackButton",
        Bounds = backButtonBounds,
        TabIndex = 1,
        Text = "<"
      };
      _BackCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter( backButton );
      base.Controls.Add( backButton );

      ExtensibleButton nextButton = new ExtensibleButton()
      {
        Name = "NextButton",
        Bounds = nextButtonBounds,
        TabIndex = 0,
        Text = ">"
      };
      _NextCommandingAdapter = ControlCommandingAdapter.AddCommandingAdapter( nextButton );
      base.Controls.Add( nextButton );

      this.AutoScaleDimensions = LayoutConstants.Form.AutoScaleDimensions;
      this.AutoScaleMode = LayoutConstants.Form.AutoScaleMode;
      base.BackColor = backColor;
      base.ClientSize = new System.Drawing.Size( nextButtonBounds.Right + 1, nextButtonBounds.Bottom + 1 );
      base.ResumeLayout( false );
    }
  }
}
