/*
 * Extends AttachedObject with a required target type that every attached value must satisfy. XML
 * conversion is routed through protected virtual members, so each subclass decides how it is
 * written and read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

using Vellalor.digiTICKET.Utilities.Xml;

using BV = System.Diagnostics.DebuggerBrowsableState;
using DS = System.Diagnostics.DebuggerStepThroughAttribute;

namespace Vellalor.digiTICKET.Utilities.Behaviors {
    [ System.Diagnostics.DebuggerDisplay( "Type = {AssociatedType}, Value = {AssociatedObject}" ) ]
    public abstract class Behavior : AttachedObject, IBehavior, IXmlConvertable {
        [ System.Diagnostics.DebuggerBrowsable( BV.Never ) ]
        public Type AssociatedType { get; [DS] private set; }

        /// <summary>
        /// The associated type is fixed for the instance's lifetime, and a null type throws.
        /// </summary>
        protected Behavior( Type associatedType ) {
            if( associatedType == null ) {
                throw new ArgumentNullException( "associatedType" );
            }
            AssociatedType = associatedType;
        }

        void IXmlConvertable.WriteXml( XmlWriter writer ) {
            WriteXml( writer );
        }
        void IXmlConvertable.ReadXml( XmlReader reader ) {
            ReadXml( reader );
        }

        [ DS ]
        protected virtual void ReadXml( XmlReader reader ) {
            // Passes SetValueFromXml to the reader extension as its callback, so reading throws
            // NotSupportedException unless a subclass overrides SetValueFromXml.
            reader.ReadXml( SetValueFromXml );
        }

        /// <summary>
        /// The null and already-attached checks run here before the base repeats them, so the type
        /// check below can safely call value.GetType().
        /// </summary>
        protected override void Attach( object value ) {
            if( value == null ) {
                throw new ArgumentNullException( "value" );
            }
            if( AssociatedObject != null ) {
                throw new InvalidOperationException( "AttachedObject already attached" );
            }
            // Tests the runtime type, so subclasses pass. For example, with AssociatedType
            // typeof(Stream), a MemoryStream attaches but a string throws.
            if( !AssociatedType.IsAssignableFrom( value.GetType() ) ) {
                throw new InvalidOperationException( string.Format( "Value type \"{0}\" is not assignable to \"{1}\"", value.GetType().FriendlyName(), AssociatedType.FriendlyName() ) );
            }
            base.Attach( value );
        }

        [ DS ]
        [ System.Diagnostics.Contracts.Pure ]
        protected abstract void WriteXml( XmlWriter writer );

        [ DS ]
        protected virtual void SetValueFromXml( XmlReader reader ) {
            throw new NotSupportedException();
        }
    }
}
