/*
 * A visual controller that keeps a parent controller as its Owner. Every path, whether the
 * constructor, the explicit IChildOf SetParent or an override, goes through the Owner setter. That
 * setter calls OnOwnerChanged only when the reference actually changes. On dispose the owner link
 * is cleared unless the instance is registered as an extension.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.Controllers
{
	using System;
	using System.Windows.Forms;
	using Vellalor.digiTICKET.Utilities;
	using Vellalor.digiTICKET.Utilities.Annotations;
	using Vellalor.digiTICKET.Utilities.Extensibility;

	public abstract class NestedVisualController<TView> : VisualController<TView>, INestedController
		where TView : Control
	{
		#region Member Variables

		private IController _Owner;

		#endregion

		#region Construction

		protected NestedVisualController()
		{
		}

		protected NestedVisualController( [NotNull] IController parent )
		{
			if( parent == null ) throw new ArgumentNullException( "parent" );
			// This is a virtual call from a constructor, so overrides of SetParent or
			// OnOwnerChanged run before the derived class's constructor body.
			SetParent( parent );
		}

		#endregion

		#region IChild<in IVisualController> Implementation

		void IChildOf<IController>.SetParent( IController parent )
		{
			SetParent( parent );
		}

		#endregion

		#region INestedVisualController Implementation

		/// <summary>
		/// Gets the parent controller.
		/// </summary>
		public IController Owner
		{
			get { return _Owner; }
			private set
			{
				// Setting the same owner again, or null when there is none, raises no change
				// notification.
				if( _Owner != value )
				{
					object oldValue = _Owner;
					_Owner = value;
					OnOwnerChanged( oldValue, value );
				}
			}
		}

		protected virtual void OnOwnerChanged( object oldValue, object newValue )
		{
		}

		protected virtual void SetParent( IController parent )
		{
			Owner = parent;
		}

		#endregion

		#region Methods

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( !ExtensionManager.IsExtension( this ) )
				{
					// Detach only if this instance was not added as an extension.
					// In that scenario the object is being managed by the extensible object.
					SetParent( null );
				}
			}

			base.Dispose( disposing );
		}

		#endregion
	}
}
