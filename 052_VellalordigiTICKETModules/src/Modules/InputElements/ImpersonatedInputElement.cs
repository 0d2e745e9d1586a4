/*
 * Wraps another IInputElement so it can be shown again with a separate view, while sharing all of
 * its data. Properties, methods and events forward to the base element, so a value, lock or
 * trigger change made through the wrapper lands on the wrapped element. Event subscriptions attach
 * directly to the base element. The child list is built at construction from the Impersonate
 * result of each of the base element's children. Structural edits, bounds changes, reparenting and
 * XML reading or writing throw NotSupportedException. Only the view controller belongs to the
 * wrapper: a delegate creates it lazily, and Dispose releases it along with the children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Vellalor.digiTICKET.Controls;
using Vellalor.digiTICKET.Controls.Mvc.Controllers;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Collections.Trees.Notify;

namespace Vellalor.digiTICKET.Modules.Modules.InputElements
{
	internal sealed class ImpersonatedInputElement : TreeNodeNotifyBase<IInputElement>, IInputElement
	{
		/// <summary>
		/// Invoked with this wrapper rather than the base element, so the controller it returns is
		/// bound to the wrapper; cleared on dispose.
		/// </summary>
		private Func<IInputElement, InputElementViewController> _CreateViewControllerDelegate;
		private InputElementViewController _ViewController;
		private IInputElement _BaseElement;

		/// <summary>
		/// Reads the field rather than the ViewController property, so asking for the state never
		/// creates a controller; before one exists the answer is None.
		/// </summary>
		public ControllerStates ControllerState
		{
			get { return _ViewController != null ? _ViewController.ControllerState : ControllerStates.None; }
		}

		internal IInputElement BaseElement
		{
			get { return _BaseElement; }
			private set { _BaseElement = value; }
		}

		private InputElementViewController ViewController
		{
			get
			{
				EnsureViewController( );
				return _ViewController;
			}
		}

		/// <summary>
		/// The base constructor receives the impersonation of each child of the base element, so
		/// the wrapper mirrors the base element's tree with its own child wrappers.
		/// </summary>
		internal ImpersonatedInputElement( [NotNull] IInputElement element, [NotNull] Func<IInputElement, InputElementViewController> createViewControllerDelegate ) :
			base( from x in element select x.Impersonate( ) )
		{
			if ( element == null ) throw new ArgumentNullException( "element" );
			BaseElement = element;
			_CreateViewControllerDelegate = createViewControllerDelegate;
		}

		#region IChangeTracking Members

		public bool IsChanged
		{
			get { return BaseElement.IsChanged; }
		}

		public void AcceptChanges( )
		{
			BaseElement.AcceptChanges( );
		}

		#endregion

		#region IChildOf<Page> Members

		void IChildOf<Page>.SetParent( Page parent )
		{
			throw new NotSupportedException( );
		}

		#endregion

		#region ICollection<IInputElement> Members

		void ICollection<IInputElement>.Add( IInputElement item )
		{
			throw new NotSupportedException( );
		}

		void ICollection<IInputElement>.Clear( )
		{
			throw new NotSupportedException( );
		}

		/// <summary>
		/// Answers about the base element's children, while CopyTo below copies this node's own
		/// impersonated children, so the two describe different collections.
		/// </summary>
		bool ICollection<IInputElement>.Contains( IInputElement item )
		{
			return BaseElement.Contains( item );
		}

		void ICollection<IInputElement>.CopyTo( IInputElement[ ] array, int arrayIndex )
		{
			base.CopyTo( array, arrayIndex );
		}

		bool ICollection<IInputElement>.Remove( IInputElement item )
		{
			throw new NotSupportedException( );
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Finalization is suppressed after the managed cleanup, so the finalizer's Dispose(false)
		/// does not run as well.
		/// </summary>
		void IDisposable.Dispose( )
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator( )
		{
			return GetEnumerator( );
		}

		#endregion

		#region IInputElement Members

		/// <summary>
		/// Handlers are added to and removed from the base element's event, so removing through the
		/// wrapper only works because the same event instance is targeted.
		/// </summary>
		public event EventHandler IsLockedChanged
		{
			add { BaseElement.IsLockedChanged += value; }
			remove { BaseElement.IsLockedChanged -= value; }
		}

		public event EventHandler VisibleChanged
		{
			add { BaseElement.VisibleChanged += value; }
			remove { BaseElement.VisibleChanged -= value; }
		}

		public Utilities.Binding.IDataBinding Binding
		{
			get { return BaseElement.Binding; }
		}

		public Rectangle Bounds
		{
			get { return BaseElement.Bounds; }
			// Position belongs to the wrapped element; the wrapper can read it but not move it.
			set { throw new NotSupportedException( ); }
		}

		public string ControlText
		{
			get { return BaseElement.ControlText; }
			set { BaseElement.ControlText = value; }
		}

		public ControlTextLocation ControlTextLocation
		{
			get { return BaseElement.ControlTextLocation; }
			set { BaseElement.ControlTextLocation = value; }
		}

		public ControlType ControlType
		{
			get { return BaseElement.ControlType; }
			set { BaseElement.ControlType = value; }
		}

		public string DataElement
		{
			get { return BaseElement.DataElement; }
			set { BaseElement.DataElement = value; }
		}

		public DataType DataType
		{
			get { return BaseElement.DataType; }
			set { BaseElement.DataType = value; }
		}

		public string DefaultValue
		{
			get { return BaseElement.DefaultValue; }
			set { BaseElement.DefaultValue = value; }
		}

		public string Description
		{
			get { return BaseElement.Description; }
			set { BaseElement.Description = value; }
		}

		public bool ExternalChangesAllowed
		{
			get { return BaseElement.ExternalChangesAllowed; }
		}

		/// <summary>
		/// Touching Header creates the view controller if none exists yet.
		/// </summary>
		public Control Header
		{
			get { return ViewController.Header; }
		}

		public string HeaderText
		{
			get { return BaseElement.HeaderText; }
		}

		public int? Increment
		{
			get { return BaseElement.Increment; }
			set { BaseElement.Increment = value; }
		}

		public bool IsAlwaysReadOnly
		{
			get { return BaseElement.IsAlwaysReadOnly; }
			set { BaseElement.IsAlwaysReadOnly = value; }
		}

		public bool IsEditable
		{
			get { return BaseElement.IsEditable; }
			set { BaseElement.IsEditable = value; }
		}

		public bool IsFontBold
		{
			get { return BaseElement.IsFontBold; }
			set { BaseElement.IsFontBold = value; }
		}

		public bool IsLocked
		{
			get { return BaseElement.IsLocked; }
			set { BaseElement.IsLocked = value; }
		}

		public bool IsRequired
		{
			get { return BaseElement.IsRequired; }
			set { BaseElement.IsRequired = value; }
		}

		public bool IsSectionHeading
		{
			get { return BaseElement.IsSectionHeading; }
			set { BaseElement.IsSectionHeading = value; }
		}

		public bool IsUppercase
		{
			get { return BaseElement.IsUppercase; }
			set { BaseElement.IsUppercase = value; }
		}

		public bool IsVisible
		{
			get { return BaseElement.IsVisible; }
			set { BaseElement.IsVisible = value; }
		}

		public System.Collections.IEnumerable ItemsSource
		{
			get { return BaseElement.ItemsSource; }
			set { BaseElement.ItemsSource = value; }
		}

		public int? MaxDataLength
		{
			get { return BaseElement.MaxDataLength; }
			set { BaseElement.MaxDataLength = value; }
		}

		public int? MaxValue
		{
			get { return BaseElement.MaxValue; }
			set { BaseElement.MaxValue = value; }
		}

		public int? MinValue
		{
			get { return BaseElement.MinValue; }
			set { BaseElement.MinValue = value; }
		}

		public string Name
		{
			get { return BaseElement.Name; }
			set { BaseElement.Name = value; }
		}

		public Page Page
		{
			get { return BaseElement.Page; }
		}

		public string PossibleValues
		{
			get { return BaseElement.PossibleValues; }
			set { BaseElement.PossibleValues = value; }
		}

		public InteractionStatuses Status
		{
			get { return BaseElement.Status; }
			set { BaseElement.Status = value; }
		}

		public IList<Trigger> Triggers
		{
			get { return BaseElement.Triggers; }
		}

		public TypeConverter TypeConverter
		{
			get { return BaseElement.TypeConverter; }
		}

		public InputElementUtilization Utilization
		{
			get { return BaseElement.Utilization; }
		}

		public string Validation
		{
			get { return BaseElement.Validation; }
			set { BaseElement.Validation = value; }
		}

		public string Value
		{
			get
			{
				return BaseElement.Value;
			}
			set
			{
				BaseElement.Value = value;
			}
		}

		/// <summary>
		/// Like ControllerState, this checks the field directly so it does not force creation of a
		/// controller.
		/// </summary>
		public bool ViewCreated
		{
			get { return !ReferenceEquals( _ViewController, null ); }
		}

		public void AllowExternalChanges( )
		{
			BaseElement.AllowExternalChanges( );
		}

		public void ApplyDefaultValue( )
		{
			BaseElement.ApplyDefaultValue( );
		}

		public void ClearValue( )
		{
			BaseElement.ClearValue( );
		}

		public void EvaluateTriggers( )
		{
			BaseElement.EvaluateTriggers( );
		}

		/// <summary>
		/// Delegates to the base element, so impersonating a wrapper asks the original element
		/// instead of wrapping this wrapper again.
		/// </summary>
		public IInputElement Impersonate( )
		{
			return BaseElement.Impersonate( );
		}

		public void LoadBoundValue( )
		{
			BaseElement.LoadBoundValue( );
		}

		public void PreventExternalChanges( )
		{
			BaseElement.PreventExternalChanges( );
		}

		public void ResetValue( )
		{
			BaseElement.ResetValue( );
		}

		public System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> Validate( )
		{
			return BaseElement.Validate( );
		}

		#endregion

		#region IList<IInputElement> Members

		void IList<IInputElement>.Insert( int index, IInputElement item )
		{
			throw new NotSupportedException( );
		}

		void IList<IInputElement>.RemoveAt( int index )
		{
			throw new NotSupportedException( );
		}

		#endregion

		#region INotifyValueChangedFrom<string> Members

		public event EventHandler<Utilities.Events.ValueChangedFromEventArgs<string>> ValueChanged
		{
			add { BaseElement.ValueChanged += value; }
			remove { BaseElement.ValueChanged -= value; }
		}

		#endregion

		#region IVisualController Members

		/// <summary>
		/// Goes through the ViewController property, so a controller is created first if none
		/// exists, even though there is nothing to destroy yet.
		/// </summary>
		bool IVisualController.TryDestroyView( )
		{
			return ViewController.TryDestroyView( );
		}

		#endregion

		#region IVisualController Members

		/// <summary>
		/// This also creates the controller on demand before asking for an existing view.
		/// </summary>
		public bool TryGetExistingView( out Control result )
		{
			return ViewController.TryGetExistingView( out result );
		}

		public bool TryGetOrCreateView( ViewContext context, out Control result )
		{
			return ViewController.TryGetOrCreateView( context, out result );
		}

		#endregion

		#region IXmlConvertible Members

		void Utilities.Xml.IXmlConvertible.ReadXml( System.Xml.XmlReader reader )
		{
			throw new NotSupportedException( );
		}

		void Utilities.Xml.IXmlConvertible.WriteXml( System.Xml.XmlWriter writer )
		{
			throw new NotSupportedException( );
		}

		#endregion

		/// <summary>
		/// Creates the controller at most once per instance; after Dispose clears the delegate, a
		/// later call would have no delegate to invoke.
		/// </summary>
		private void EnsureViewController( )
		{
			if ( ReferenceEquals( _ViewController, null ) )
			{
				_ViewController = _CreateViewControllerDelegate( this );
			}
		}

		/// <summary>
		/// Passes false, so finalization touches no managed objects; children and the controller
		/// are released only through IDisposable.Dispose.
		/// </summary>
		~ImpersonatedInputElement( )
		{
			Dispose( false );
		}

		/// <summary>
		/// Disposes each impersonated child, then the controller, then drops the references. The
		/// base element itself is not disposed; only the reference to it is dropped. Any member
		/// that forwards to BaseElement will fail after this.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if ( disposing )
			{
				foreach ( var item in this )
				{
					item.Dispose( );
				}
				// Interlocked.Exchange takes and clears the field in one step, so when Dispose
				// runs twice or on two threads only one caller receives the controller and
				// disposes it.
				InputElementViewController viewController = Interlocked.Exchange( ref _ViewController, null );
				if ( !ReferenceEquals( viewController, null ) )
				{
					viewController.Dispose( );
				}
				BaseElement = null;
				_CreateViewControllerDelegate = null;
			}
		}
	}
}
