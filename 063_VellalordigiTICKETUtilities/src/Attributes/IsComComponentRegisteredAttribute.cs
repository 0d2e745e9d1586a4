using System;
using System.Native;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
    /// <summary>
    /// An attribute that can be used to specify whether a object implementing 
    /// a COM class type does/should exist in a type library.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class IsComComponentRegisteredAttribute : IsValidAttribute
    {
        // Fields
        Guid _ClassId;
        /// <summary>
        /// When a component type is set, it takes precedence over the class id.
        /// </summary>
        readonly Type _ComponentType;
        /// <summary>
        /// This field hides the base field of the same name; the base value is never used by this
        /// class.
        /// </summary>
        bool _IsValid;
        /// <summary>
        /// This flag caches the registration check, so the check runs at most once per attribute
        /// instance, until the cache fills.
        /// </summary>
        bool _IsValidKnown;
        
        // Properties
        /// <summary>
        /// Gets whether the COM class type the attribute is attached to is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if the specified COM class type is valid; otherwise, <c>false</c>.
        /// </value>
        public override bool IsValid
        {
            // The registration state is read lazily, because reflection creates attribute
            // instances without asking for validity.
            get
            {
                // The check and the store are not synchronized, so concurrent first reads may both
                // query the registration state.
                if (!_IsValidKnown)
                {
                    // With the string constructor the class id is used; with the Type constructor
                    // the type is used.
                    _IsValid = (_ComponentType != null) 
                        ? Win32.IsComComponentRegistered(_ComponentType)
                        : Win32.IsComComponentRegistered(_ClassId);
                    // A result that says not registered is cached too, so a later registration is
                    // not seen by the same instance.
                    _IsValidKnown = true;
                }
                return _IsValid;
            }
        }

        // Constructors
        /// <summary>
        /// Initializes a new <see cref="IsComComponentRegisteredAttribute"/> instance.
        /// </summary>
        /// <param name="classId">The guid representing a COM class id.</param>
        public IsComComponentRegisteredAttribute(String classId)
        {
            // An id that is not in Guid format throws here. That failure shows up when the
            // attribute is read through reflection.
            _ClassId = new Guid(classId);
        }

        /// <summary>
        /// Initializes a new <see cref="IsComComponentRegisteredAttribute"/> instance.
        /// </summary>
        /// <param name="componentType">The <see cref="Type"/>.</param>
        public IsComComponentRegisteredAttribute(Type componentType)
        {
            // A null type leaves the empty class id as the value to check.
            _ComponentType = componentType;
        }
        
    }
}
