/*
 * Ties an object to a single target at a time. Attach and Detach check state, run virtual hooks
 * around the stored reference, and raise AssociatedObjectChanged between the two stages. The
 * IAttachedObject members forward to the protected methods, so outside callers go through the same
 * checks. OnAttaching and OnDetaching see the target before the stored reference changes.
 * OnAttached and OnDetached run after the event has fired.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Vellalor.digiTICKET.Utilities.Events;

namespace Vellalor.digiTICKET.Utilities.Behaviors {
    [ SuppressMessage( "Microsoft.Maintainability", "CA1501:AvoidExcessiveInheritance" ) ]
    public abstract class AttachedObject : IAttachedObject {
        /// <summary>
        /// Backing delegate for the explicit event accessors; it is null while no handler is
        /// subscribed, which OnAssociatedObjectChanged checks before invoking.
        /// </summary>
        event EventHandler<ValueChangedFromEventArgs<object>> _AssociatedObjectChanged;
        public event EventHandler<ValueChangedFromEventArgs<object>> AssociatedObjectChanged {
            add { _AssociatedObjectChanged += value; }
            remove { _AssociatedObjectChanged -= value; }
        }

        protected object AssociatedObject {
            [ DebuggerStepThrough ]
            get;
            [ DebuggerStepThrough ]
            private set;
        }

        void IAttachedObject.Attach( object value ) {
            Attach( value );
        }

        void IAttachedObject.Detach() {
            Detach();
        }

        object IAttachedObject.AssociatedObject {
            [ DebuggerStepThrough ]
            get { return AssociatedObject; }
        }

        /// <summary>
        /// OnAttaching runs before the reference is stored, so if that hook throws, the object
        /// stays unattached and Attach can be called again. A second Attach without an intervening
        /// Detach throws instead of replacing the target.
        /// </summary>
        protected virtual void Attach( object value ) {
            if( value == null ) {
                throw new ArgumentNullException( "value" );
            }
            if( AssociatedObject != null ) {
                throw new InvalidOperationException( "AttachedObject already attached" );
            }
            OnAttaching( value );
            AssociatedObject = value;
            OnAssociatedObjectChanged( null, value );
            OnAttached( value );
        }

        /// <summary>
        /// The old reference is captured first so the hooks and the event still receive it after
        /// AssociatedObject has been cleared. Calling Detach when nothing is attached throws.
        /// </summary>
        protected void Detach() {
            if( AssociatedObject == null ) {
                throw new InvalidOperationException( "AttachedObject is not attached" );
            }
            object oldValue = AssociatedObject;
            OnDetaching( oldValue );
            AssociatedObject = null;
            OnAssociatedObjectChanged( oldValue, null );
            OnDetached( oldValue );
        }

        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "value-0", Justification = "Is" ) ]
        protected virtual void OnAttaching( object value ) {
        }

        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "value-0", Justification = "Is" ) ]
        protected virtual void OnAttached( object value ) { }

        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "value-0", Justification = "Is" ) ]
        protected virtual void OnDetaching( object value ) {
        }

        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "value-0", Justification = "Is" ) ]
        protected virtual void OnDetached( object value ) {
        }

        protected virtual void OnAssociatedObjectChanged( object oldValue, object newValue ) {
            if( _AssociatedObjectChanged != null ) {
                // The arguments go new value first, then old. On attach the old value is null; on
                // detach the new value is null.
                _AssociatedObjectChanged( this, new ValueChangedFromEventArgs<object>( newValue, oldValue ) );
            }
        }
    }
}
