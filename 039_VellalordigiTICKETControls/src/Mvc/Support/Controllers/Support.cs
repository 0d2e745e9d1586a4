/*
 * A support dialog controller that is itself extensible and can be attached to an app as an
 * extension. Show checks the controller state, then runs ShowUiThread on the UI thread, which
 * allows view creation only while that call runs. The view lists every ISupportPage found in the
 * extensions. Destroying the view resets the controller state to None, so Show can be used again.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Extensibility;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Threading;
using Vellalor.digiTICKET.Controls.Mvc.App.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Controls.Mvc.Support.Views;
using Vellalor.digiTICKET.Controls.Mvc.Views;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Attributes;

namespace Vellalor.digiTICKET.Controls.Mvc.Support.Controllers
{
  [IsValidIfExtensionsExist( typeof( ISupport ) )]
  public class Support : DialogController<SupportView>, ISupport
  {
		private Boolean _CanCreateView;
    private IExtensionCollection<ISupport> _Extensions;

		protected override Boolean CanCreateView
		{
			get { return _CanCreateView; } 
		}

    public IExtensionCollection<ISupport> Extensions
    {
      get
      {
        EnsureExtensions();
        return _Extensions;
      }
    }

    void IExtension<IApp>.Attach( IApp owner )
    {
      Attach( owner );
    }

    void IExtension<IApp>.Detach( IApp owner )
    {
      Detach( owner );
    }

    public IEnumerable<ISupportPage> Pages
    {
      get { return Extensions.FindAll<ISupportPage>(); }
    }

    public void Show()
    {
      // For example, with ViewCreateEnd set, the second check throws; ViewDestroy clears that
      // state again.
      if( ( ControllerState & ( HeaderedVisualControllerStates.ViewDisposeBegin | HeaderedVisualControllerStates.ViewDisposeEnd ) ) != 0 )
        throw new ObjectDisposedException( "View" );

      if( ( ControllerState & HeaderedVisualControllerStates.ViewCreateEnd ) != 0 )
        throw new InvalidOperationException( "View has already been created" );

      if( ( ControllerState & HeaderedVisualControllerStates.ViewCreateBegin ) != 0 )
        throw new InvalidOperationException( "View is already being created" );

      UiThread.SynchronizationContext.InvokeSync( new Action( ShowUiThread ) );
    }

    protected virtual void Attach( IApp owner )
    {
      SetParent( owner );
    }

    protected virtual void Detach( IApp owner )
    {
      SetParent( null );
    }

    private void EnsureExtensions()
    {
      EnsureNotDisposed();

      if( _Extensions == null )
      {
        // The collection is created on first access, and its disposal is registered with OnDispose
        // so it is freed together with the controller.
        _Extensions = ExtensionManager.CreateExtensions<ISupport>( this );
        OnDispose.Add( delegate
        {
          ExtensionManager.DisposeExtensions( ref _Extensions );
        } );
      }
    }

    public void ShowUiThread()
    {
	    try
	    {
		    // CanCreateView is true only inside this call, around the View read and Show. The
		    // finally block resets it even when showing throws.
		    _CanCreateView = true;
		    var view = View;
		    view.Show();
	    }
	    catch ( Exception ex )
	    {
		    ExceptionHandler.Handle( ex );
	    }
      finally
      {
		    _CanCreateView = false;
      }
    }

    protected override SupportView ViewCreate()
    {
      var retVal = new SupportView
      {
        ItemProvider = new SupportPageItemProvider(),
        ItemsSource = Pages,
      };
      // Clearing these when the view is disposed drops the view's references to the provider and
      // the page list.
      retVal.OnDispose.Add( delegate { retVal.ItemProvider = null; } );
      retVal.OnDispose.Add( delegate { retVal.ItemsSource = null; } );
      return retVal;
    }

    protected override void ViewDestroy( SupportView value )
    {
      base.ViewDestroy( value );
			// Without this reset, the ViewCreateEnd flag would stay set and a later Show would
			// throw.
			ControllerState = HeaderedVisualControllerStates.None;
    }

    protected override void Dispose( Boolean disposing )
    {
      if( disposing )
        ExtensionManager.DisposeExtensions( ref _Extensions );
      base.Dispose( disposing );
    }
  }
}
