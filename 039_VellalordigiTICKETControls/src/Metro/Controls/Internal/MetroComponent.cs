/*
 * Resolves a window handle to the WinForms control that owns it and returns it as a metro
 * component interface. The FromHandle overloads throw when no control owns the handle or when its
 * type does not match. The Try methods return false instead.
 */
namespace Vellalor.digiTICKET.Controls.Metro.Controls.Internal
{
	using System;
	using System.Windows.Forms;

	internal static class MetroComponent
	{
		#region Methods

		private static T EnsureComponentIs<T>( Control value )
			where T : class
		{
			T result = value as T;
			// A control that exists but has the wrong type throws here, so TryGetNcComponent
			// returns false only when no control owns the handle.
			if( result == null )
				throw new InvalidOperationException( string.Format( "Component '{0}' is not assignable to '{1}'", value.GetType().Name, typeof( T ).Name ) );

			return result;
		}

		public static T FromHandle<T>( IntPtr hWnd )
			where T : IMetroComponent
		{
			Control control = Control.FromHandle( hWnd );
			if( control == null )
				throw new InvalidOperationException( "Control not found" );

			// This is checked before the cast so the error message can name both the control's
			// type and the requested type.
			if( !( control is T ) )
				throw new InvalidCastException( string.Format( "Cannot cast object of type '{0}' to '{1}'", control.GetType().Name, typeof( T ).Name ) );

			return (T)(IMetroComponent)control;
		}

		/// <summary>
		/// Returns a metro component with the specified windows handle
		/// </summary>
		public static IMetroComponent FromHandle( IntPtr hWnd )
		{
			return FromHandle<IMetroComponent>( hWnd );
		}

		private static bool TryGetControl( IntPtr hWnd, out Control result )
		{
			result = Control.FromHandle( hWnd );
			return result != null;
		}

		public static bool TryGetFromHandle<T>( IntPtr hWnd, out T result )
			where T : class, IMetroComponent
		{
			// Unlike TryGetNcComponent, a control of the wrong type simply yields false here.
			result = Control.FromHandle( hWnd ) as T;
			return result != null;
		}

		public static bool TryGetNcComponent<T>( IntPtr hWnd, out T result )
			where T : class, IMetroNcComponent
		{
			Control control;
			result = TryGetControl( hWnd, out control ) ? EnsureComponentIs<T>( control ) : null;
			return result != null;
		}

		#endregion
	}
}
