/*
 * Attribute for properties that stores a type name, either given as a string or taken from a Type,
 * and optionally a property name. Each constructor rejects null arguments with
 * ArgumentNullException before storing anything.
 */
namespace System.ComponentModel
{
    [AttributeUsage( AttributeTargets.Property )]
    public class AttributeProviderAttribute : Attribute
    {
        public string PropertyName
        {
            get;

            private set;
        }

        public string TypeName
        {
            get;

            private set;
        }

        public AttributeProviderAttribute( string typeName )
        {
            if( typeName == null )
            {
                throw new ArgumentNullException( "typeName" );
            }

            this.TypeName = typeName;
        }

        /// <summary>
        /// Stores type.AssemblyQualifiedName, so the name carries assembly information;
        /// PropertyName stays null, as in the single-string constructor.
        /// </summary>
        public AttributeProviderAttribute( Type type )
        {
            if( type == null )
            {
                throw new ArgumentNullException( "type" );
            }

            this.TypeName = type.AssemblyQualifiedName;
        }

        /// <summary>
        /// Only this overload sets PropertyName.
        /// </summary>
        public AttributeProviderAttribute( string typeName, string propertyName )
        {
            if( typeName == null )
            {
                throw new ArgumentNullException( "typeName" );
            }

            if( propertyName == null )
            {
                throw new ArgumentNullException( "propertyName" );
            }

            this.TypeName = typeName;
            this.PropertyName = propertyName;
        }
    }
}
