using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace System
{
    /// <summary>
    /// Represents an Activator to make dynamics object in management code. (.NET CF 3.5)
    /// </summary>
    /// <remarks>Substitute for <seealso cref="System.Activator"/></remarks>
    public static class ActivatorCF
    {
        /// <summary>
        /// Both sets include CreateInstance and Public. The non-public set adds NonPublic on top,
        /// so it still matches public constructors.
        /// </summary>
        const BindingFlags NON_PUBLIC_CONSTRUCTOR_FLAGS = BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        const BindingFlags PUBLIC_CONSTRUCTOR_FLAGS = BindingFlags.CreateInstance | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>
        /// Creates an instance of the type 'T' using the default public constructor.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <returns>The instance of the type that was created.</returns>
        public static T CreateInstance<T>()
        {
            return Activator.CreateInstance<T>();
        }

        /// <summary>
        /// Creates an instance of the type 'Type' using the default public constructor.
        /// </summary>
        /// <param name="type">The type of the object to create.</param>
        /// <returns>The instance of the type that was created.</returns>
        public static object CreateInstance( Type type )
        {
            return Activator.CreateInstance( type );
        }

        /// <summary>
        /// Creates an instance of the type 'T' using a constructor with the specified constructor arguments.
        /// </summary>
        /// <typeparam name="T">The type of the object to create.</typeparam>
        /// <param name="args">The arguments to pass to the constructor of the specified type.</param>
        /// <returns>The instance of the type that was created.</returns>
        /// <remarks>If selected type not has exactly one public constructor matching the arguments an <see cref="InvalidOperationException"/> is thrown.</remarks>
        public static T CreateInstance<T>( params object[] args )
        {
            // The constructor is picked from the runtime types of args. A null argument matches
            // any reference-type or Nullable parameter.
            return (T)CreateInstance( typeof( T ), args );
        }

        /// <summary>
        /// Creates an instance of the type 'Type' using a constructor with the specified constructor arguments.
        /// </summary>
        /// <param name="type">The type of the object to create.</param>
        /// <param name="args">The arguments to pass to the constructor of the specified type.</param>
        /// <returns>The instance of the type that was created.</returns>
        /// <remarks>If selected type not has exactly one public constructor matching the arguments an <see cref="InvalidOperationException"/> is thrown.</remarks>
        public static object CreateInstance( Type type, params object[] args )
        {
            // Resolves the constructor, then invokes it. Exceptions thrown inside the constructor
            // arrive wrapped in TargetInvocationException.
            var constructorInfo = ActivatorCF.GetMatchingConstructorInfo( type, PUBLIC_CONSTRUCTOR_FLAGS, args );
            return constructorInfo.Invoke( args );
        }

        /// <summary>
        /// Creates an instance of the type 'Type' using a constructor with the specified constructor argument Types and arguments.
        /// </summary>
        /// <param name="type">The type of the object to create.</param>
        /// <param name="argTypes">The types of the arguments to pass to the constructor of the specified type.</param>      
        /// <param name="args">The arguments to pass to the constructor of the specified type.</param>
        /// <param name="allowNonPublic">Whether or not the constructor to use should be public or not.</param>
        /// <returns>The instance of the type that was created.</returns>
        internal static object CreateInstance( Type type, Type[] argTypes, object[] args, bool allowNonPublic )
        {
            // argTypes alone picks the constructor; args are only passed to Invoke, so the two
            // arrays must line up.
            BindingFlags flags = allowNonPublic ? NON_PUBLIC_CONSTRUCTOR_FLAGS : PUBLIC_CONSTRUCTOR_FLAGS;

            var constructorInfo = ActivatorCF.GetMatchingConstructorInfo( type, flags, argTypes );
            return constructorInfo is null ? null : constructorInfo.Invoke( args );
        }

        /// <summary>
        /// Creates an instance of the given type using constructor which satisfies the nonPublic and args conditions.
        /// </summary>
        /// <param name="type">The type of the instance to create.</param>
        /// <param name="nonPublic">Indicates if non-public constructors are also to be considered if set to <c>true</c>.</param>
        /// <returns>The type instance.</returns>
        internal static object CreateInstance( Type type, bool nonPublic )
        {
            if( type is null ) throw new ArgumentNullException( "type" );

            object instance;

            if( nonPublic )
            {
                // No arguments means a parameterless constructor is required, public or not.
                var constructorInfo = ActivatorCF.GetMatchingConstructorInfo( type, NON_PUBLIC_CONSTRUCTOR_FLAGS, null );
                instance = constructorInfo.Invoke( null );
            }
            else
            {
                // Takes the public parameterless constructor only.
                instance = Activator.CreateInstance( type );
            }
            return instance;
        }

        /// <summary>
        /// Maps each argument to its runtime type and keeps null as null, so the matcher reads it
        /// as "any nullable parameter". Null or empty args give an empty list, which matches only
        /// parameterless constructors.
        /// </summary>
        private static ConstructorInfo GetMatchingConstructorInfo( Type type, BindingFlags flags, object[] args )
        {
            var argTypes = new List<Type>();
            if( args is object && args.Length > 0 )
            {
                foreach( var arg in args )
                {
                    if( arg is null )
                    {
                        argTypes.Add( null );
                    }
                    else
                    {
                        argTypes.Add( arg.GetType() );
                    }
                }
            }

            return ActivatorCF.GetMatchingConstructorInfo( type, flags, argTypes.ToArray() );
        }

        /// <summary>
        /// Checks if the given type is a <see cref="System.Nullable{T}"/> type.
        /// </summary>
        /// <param name="type">The type which should be checked.</param>
        /// <returns>True if the type is a nullable type; otherwise false.</returns>
        public static bool IsNullable( Type type )
        {
            return (type != null &&
                    type.IsGenericType &&
                    type.GetGenericTypeDefinition() == typeof( Nullable<> ) );
        }

        /// <summary>
        /// Checks if the given type is suitable for being assigned a <c>null</c> value.
        /// </summary>
        /// <param name="type">The type which should be checked.</param>
        /// <returns>True if the type is not a value type or is a <see cref="System.Nullable{T}"/>; otherwise false.</returns>
        public static bool CanBeNull( Type type )
        {
            // A null type throws here, while IsNullable returns false for it.
            return !type.IsValueType || IsNullable( type );
        }

        /// <summary>
        /// Exactly one constructor must accept the argument types, and an exact match is not
        /// preferred over a looser one. Example: constructors (object) and (string) with a string
        /// argument both qualify, so "Multiple matching constructors found" is thrown.
        /// </summary>
        private static ConstructorInfo GetMatchingConstructorInfo( Type type, BindingFlags flags, Type[] argTypes )
        {
            var sAcceptableConstructors = new List<ConstructorInfo>();

            var constructors = type.GetConstructors( flags );
            int length = argTypes is null ? 0 : argTypes.Length;
            foreach( var constructor in constructors )
            {
                ParameterInfo[] pi = constructor.GetParameters();

                // Parameter count must equal argument count. Optional and params parameters still
                // have to be supplied.
                if( length == pi.Length )
                {
                    bool acceptable = true;

                    for( int i = 0; i < pi.Length; i++ )
                    {
                        var argType = argTypes[ i ];
                        // A null type is accepted only for reference-type or Nullable<T>
                        // parameters.
                        if( argType is null )
                        {
                            if( !ActivatorCF.CanBeNull( pi[ i ].ParameterType ) )
                            {
                                acceptable = false;
                                break;
                            }
                        }
                        else if( !pi[ i ].ParameterType.IsAssignableFrom( argType ) )
                        {
                            // IsAssignableFrom accepts derived types and implemented interfaces
                            // but applies no numeric widening, so an int argument does not match a
                            // long parameter.
                            acceptable = false;
                            break;
                        }
                    }
                    if( acceptable )
                    {
                        sAcceptableConstructors.Add( constructor );
                    }
                }
            }

            if( sAcceptableConstructors.Count > 1 )
            {
                throw new InvalidOperationException( "Multiple matching constructors found" );
            }
            if( sAcceptableConstructors.Count == 0 )
            {
                throw new InvalidOperationException( "Unable to locate matching constructor" );
            }
            return sAcceptableConstructors[ 0 ];
        }
    }
}
