/*
 * Detects the first time a control really appears on screen by watching its native window
 * messages. The static class adds, queries and removes the behavior through
 * ExtensibleProxyManager. When the base asks for an initial-show handler, the behavior calls it at
 * once if the control already has a parent and a visible window. Otherwise it hooks the control's
 * window procedure and checks visibility on each message it intercepts. The stored handler, the
 * native handle and the hook are shared instance state, and InitialShowEventHandlerRemove releases
 * them.
 */
using System;
using System.Native;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Microsoft.Win32.SafeHandles;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using System.Windows.Forms;
using Vellalor.digiTICKET.Utilities.Synchronization;
using Vellalor.digiTICKET.Utilities.Extensibility.Proxy;

namespace Vellalor.digiTICKET.Controls.Extensible.Behaviors
{
  public static class FindInvokeOnInitialShowBehavior
  {
    internal const WM MESSSAGE = WM.IME_NOTIFY;

    public static void AddFindInvokeOnInitialShowBehavior<T>( [NotNull] this IExtensibleObject<T> source )
      where T : Control, ISynchronizable, IExtensibleObject<T>
    {
      // Each extension method rejects a null source before it touches the proxy manager.
      if( source == null )
        throw new ArgumentNullException( "source" );

      ExtensibleProxyManager.Add(source, new FindInvokeOnInitialShowBehavior<T>() );
    }

    public static Boolean ContainsFindInvokeOnInitialShowBehavior<T>( [NotNull] this IExtensibleObject<T> source )
      where T : Control, ISynchronizable, IExtensibleObject<T>
    {
      if( source == null )
        throw new ArgumentNullException( "source" );

      return ExtensibleProxyManager.Contains<FindInvokeOnInitialShowBehavior<T>>(source);
    }

    public static Boolean RemoveFindInvokeOnInitialShowBehavior<T>( [NotNull] this IExtensibleObject<T> source )
      where T : Control, ISynchronizable, IExtensibleObject<T>
    {
      if( source == null )
        throw new ArgumentNullException( "source" );

      return ExtensibleProxyManager.Remove<FindInvokeOnInitialShowBehavior<T>>(source);
    }
  }

  internal class FindInvokeOnInitialShowBehavior<TComponent> : InvokeOnInitialShowBehaviorBase<TComponent>
    where TComponent : Control, IExtensibleObject<TComponent>
  {
    private IntPtr _AssociatedObjectHandle;
    private EventHandler _EventHandler;
    private EventHandler _HandleCreatedEventHandler;
    private EventHandler _ParentChangedEventHandler;
    private SafeHandle _SafeHook;

    public FindInvokeOnInitialShowBehavior()
      : base( () => { } ) { }

    private void AddInitialShowEventHandler( TComponent component )
    {
      // Reading Control.Handle creates the native window if it does not exist yet. The handle is
      // kept so OnMessage can tell this control's messages apart from others the hook sees.
      _AssociatedObjectHandle = component.Handle;
      _SafeHook = Win32.InterceptWndProc( _AssociatedObjectHandle, OnInterceptedWndProc );
    }

    private void CheckAddInitialShowEventHandler( TComponent component )
    {
      if( GetIsShown( component ) )
        _EventHandler( component, EventArgs.Empty );
      else
        AddInitialShowEventHandler( component );
    }

    protected override Boolean GetIsShown( [NotNull] TComponent component )
    {
      if( component == null )
        throw new ArgumentNullException( "component" );

      // Both conditions are needed: a control without a parent is not on screen, and
      // IsWindowVisible checks the native visible state of the window.
      return component.Parent != null && Win32.IsWindowVisible( component.Handle );
    }

    protected override void InitialShowEventHandlerAdd( TComponent component, EventHandler eventHandler )
    {
      // The handler is stored first because CheckAddInitialShowEventHandler calls it directly when
      // the control is already shown.
      _EventHandler = eventHandler;
      CheckAddInitialShowEventHandler( component );
    }

    protected override void InitialShowEventHandlerRemove( TComponent component, EventHandler eventHandler )
    {
      if( _HandleCreatedEventHandler != null )
      {
        component.HandleCreated -= _HandleCreatedEventHandler;
        _HandleCreatedEventHandler = null;
      }
      if( _ParentChangedEventHandler != null )
      {
        component.ParentChanged -= _ParentChangedEventHandler;
        _ParentChangedEventHandler = null;
      }
      // Disposing the handle returned by InterceptWndProc ends the interception. Each field is
      // nulled, so a second removal does nothing.
      if( _SafeHook != null )
      {
        _SafeHook.Dispose();
        _SafeHook = null;
      }
      _EventHandler = null;
    }

    private void OnInterceptedWndProc( IntPtr hWnd, Int32 message, IntPtr wParam, IntPtr lParam )
    {
      DebugX.WriteLine( MessageDecoder.Decode( hWnd, message, wParam, lParam, IntPtr.Zero ) );
      OnMessage( hWnd, (WM)message);
    }

    private void OnMessage(IntPtr hWnd, WM msg)
    {
      // Only messages for the associated window count. Once it is shown, the hook is disposed so
      // no further messages are intercepted.
      if( hWnd == _AssociatedObjectHandle )
      {
        if( GetIsShown(Component))

        {
          _SafeHook.Dispose();
          _SafeHook = null;
          MessageHandler.ShowInfo( "Found " + msg, "Found it" );
        }
      }
    }
  }
}
