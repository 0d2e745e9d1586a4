/*
 * Creates behaviors that accept any target and call caller-supplied delegates after attach and
 * after detach; XML writing and reading both throw NotSupportedException.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Vellalor.digiTICKET.Utilities.Behaviors {
    [ SuppressMessage( "Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Scope = "type", Target = "Vellalor.digiTICKET.Utilities.Behaviours.Behaviour" ) ]
    [ System.Diagnostics.DebuggerDisplay( "Type = Any, Value = {GetValue()}" ) ]
    public class DynamicBehavior : Behavior {
        readonly Action<object> _OnAttachDelegate;
        readonly Action<object> _OnDetachDelegate;
        /// <summary>
        /// Either delegate may be null, in which case the matching hook does nothing. Passing
        /// typeof(object) as the associated type lets every non-null value pass the assignability
        /// check in Behavior.Attach.
        /// </summary>
        protected DynamicBehavior( Action<object> onAttachDelegate, Action<object> onDetachDelegate )
            : base( typeof( object ) ) {

            _OnAttachDelegate = onAttachDelegate;
            _OnDetachDelegate = onDetachDelegate;
        }

        [ SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0" ) ]
        protected override void WriteXml( XmlWriter writer ) {
            throw new NotSupportedException();
        }

        protected override void SetValueFromXml( XmlReader reader ) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs after the base has stored the reference and raised AssociatedObjectChanged, so the
        /// delegate sees a fully attached state.
        /// </summary>
        protected override void OnAttached( object value ) {
            if( _OnAttachDelegate != null ) {
                _OnAttachDelegate( value );
            }
        }
        /// <summary>
        /// Runs after AssociatedObject has already been set to null; the former target reaches the
        /// delegate only as its argument.
        /// </summary>
        protected override void OnDetached( object value ) {
            if( _OnDetachDelegate != null ) {
                _OnDetachDelegate( value );
            }
        }

        public static Behavior Create( Action<object> onAttachDelegate, Action<object> onDetachDelegate ) {
            return new DynamicBehavior( onAttachDelegate, onDetachDelegate );
        }
        /// <summary>
        /// Typed variant that forwards to DynamicBehavior&lt;T&gt;.Create and returns a
        /// Behavior&lt;T&gt; instead of the untyped Behavior.
        /// </summary>
        public static Behavior<T> Create<T>( Action<T> onAttachDelegate, Action<T> onDetachDelegate ) where T : System.ServiceModel.IExtensibleObject<T> {
            return DynamicBehavior<T>.Create( onAttachDelegate, onDetachDelegate );
        }
    }
}
