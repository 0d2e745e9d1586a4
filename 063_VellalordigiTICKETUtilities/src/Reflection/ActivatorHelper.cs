/*
 * Creates objects from Type values through reflection. The bulk methods use parameterless
 * constructors via Activator, and the single methods pick a constructor that fits the given
 * arguments. The bulk methods build complete results before returning. The Try methods report
 * success by whether an instance came back. The generic forms route through the Type-based ones
 * and cast.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Reflection
{
    /// <summary>
    /// System.Activator based assistence methods.
    /// </summary>
    public static class ActivatorHelper
    {
        #region Public Methods

        /// <exception cref="ArgumentNullException"/>
        public static IEnumerable<object> CreateInstances(IEnumerable<Type> types)
        {
            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            // The list is filled eagerly, so an exception from any one type aborts the whole call
            // and no partial result is returned.
            var components = new List<object>();

            foreach (Type type in types)
            {
                components.Add(Activator.CreateInstance(type));
            }
            
            return components;
        }

        /// <exception cref="ArgumentNullException"/>
        public static IEnumerable<T> CreateInstancesOf<T>(IEnumerable<Type> types)
        {
            // ToArray forces the casts now. A created object that is not a T therefore throws
            // InvalidCastException here, not during later enumeration.
            return CreateInstances(types)
                   .Cast<T>()
                   .ToArray();
        }

        public static bool TryCreateInstance(Type type, out object result)
        {
            return TryCreateInstance(type, new object[0], out result);
        }
        
        /// <exception cref="TargetInvocationException"/>
        /// <exception cref="MemberAccessException"/>
        /// <exception cref="MissingMethodException"/>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="TypeLoadException"/>
        public static bool TryCreateInstance(Type type, object[] args, out object result)
        {
            ConstructorInfo constructor;

            if (type.TryGetConstructor(args, out constructor))
            {
                // The constructor lookup sees the args as passed, which may be null. Only the
                // invocation gets an empty array in their place.
                args = args ?? new object[0];

                result = constructor.Invoke(args);
            }
            else
            {
                result = null;
            }

            return result != null;
        }

        public static bool TryCreateInstance<T>(out T result)
        {
            return TryCreateInstance(new object[0], out result);
        }

        /// <exception cref="TargetInvocationException"/>
        /// <exception cref="MemberAccessException"/>
        /// <exception cref="MissingMethodException"/>
        /// <exception cref="ArgumentException"/>
        /// <exception cref="TypeLoadException"/>
        public static bool TryCreateInstance<T> (object[] args, out T result)
        {
            object intermediateResult;

            if (TryCreateInstance(typeof(T), args, out intermediateResult))
            {
                result = (T)intermediateResult;

                return true;
            }
            else
            {
                result = default(T);

                return false;
            }
        }

        #endregion
    }
}
