/*
 * A borderless, topmost splash form that shows an image and runs a start-up operation supplied as
 * a pair of begin and end asynchronous delegates. The first paint starts the operation, and its
 * completion callback is moved onto the UI thread. The end delegate's result becomes the form's
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Drawing;

namespace Vellalor.digiTICKET.Controls.Mvc.App
{
  internal class Splash : FormBase
  {
    #region Fields

    private Func<AsyncCallback, Object, IAsyncResult> _BeginProcessSplash;
    private Func<IAsyncResult, DialogResult> _EndProcessSplash;

    #endregion Fields

    #region Constructors

    public Splash( Image spashImage, Func<AsyncCallback, Object, IAsyncResult> beginProcessSplash, Func<IAsyncResult, DialogResult> endProcessSplash )
    {
      if( beginProcessSplash == null )
        throw new ArgumentNullException( "beginProcessSplash" );
      if( endProcessSplash == null )
        throw new ArgumentNullException( "endProcessSplash" );

      _BeginProcessSplash = beginProcessSplash;
      _EndProcessSplash = endProcessSplash;
      InitializeComponent( spashImage );
      Paint += OnPaint;
    }

    #endregion Constructors

    #region Methods

    private void InitializeComponent( Image spashImage )
    {
      var adjustedPrimaryMonitorSize = SystemInformationCF.PrimaryMonitorSize.Subtract( new Size( 0, SystemInformationCF.MenuHeight ) );
      var formBounds = new Size( 226, 76 ).CenterIn( adjustedPrimaryMonitorSize.ToRectangle() );
      var imageBounds = new Rectangle( 1, 1, formBounds.Width - 2, formBounds.Height - 2 );
      SuspendLayout();
      AutoScaleDimensions = LayoutConstants.Form.AutoScaleDimensions;
      AutoScaleMode = LayoutConstants.Form.AutoScaleMode;
      Bounds = formBounds;
      BackColor = Color.Black;
      FormBorderStyle = FormBorderStyle.None;
      TopMost = true;
      var pictureBox = new PictureBox
      {
        Bounds = imageBounds,
        Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom,
        SizeMode = PictureBoxSizeMode.StretchImage,
        Image = spashImage,
      };
      Controls.Add( pictureBox );
      StartPosition = FormStartPosition.CenterScreen;
      ClientSize = new Size( 226, 76 );
      ControlBox = false;
      ResumeLayout( false );
      this.PerformLayout();
    }

    private void OnPaint( Object sender, PaintEventArgs e )
    {
      // Unsubscribing and nulling the delegate make the operation start only once, even though the
      // form repaints later.
      Paint -= OnPaint;
      Application.DoEvents();
      Func<AsyncCallback, Object, IAsyncResult> beginProcessSplash = _BeginProcessSplash;
      _BeginProcessSplash = null;
      beginProcessSplash( BeginProcessSplashCallback, null );
    }

    private void BeginProcessSplashCallback( IAsyncResult ar )
    {
      if( InvokeRequired )
        Invoke( new Action<IAsyncResult>( EndProcessSplashUiThread ), ar );
      else
        EndProcessSplashUiThread( ar );
    }

    private void EndProcessSplashUiThread( IAsyncResult ar )
    {
      Func<IAsyncResult, DialogResult> endProcessSplash = _EndProcessSplash;
      _EndProcessSplash = null;
      DialogResult = endProcessSplash( ar );
    }

    protected override void Dispose( Boolean disposing )
    {
      _BeginProcessSplash = null;
      _EndProcessSplash = null;
      base.Dispose( disposing );
    }

    #endregion Methods
  }
}
