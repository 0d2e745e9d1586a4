using System;
using System.Linq;

namespace Vellalor.digiTICKET.Utilities.Attributes
{
    /// <summary>
    /// An attribute that can be used to specify whether a type can be used in a particular situation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class IsValidAttribute : Attribute
    {
        // Fields
        private bool _IsValid;

        // Properties
        /// <summary>
        /// Gets whether the type the attribute is attached to is valid.
        /// </summary>
        /// <value>
        /// <c>true</c> if the type the attribute is attached to is valid; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsValid
        { get { return _IsValid; } }

        // Constructors
        /// <summary>
        /// Initializes a new <see cref="IsValidAttribute"/> instance.
        /// </summary>
        /// <param name="isValid"><c>true</c> if the specified type is ok to use; otherwise, <c>false</c>.</param>
        public IsValidAttribute(bool isValid)
        { _IsValid = isValid; }

        /// <summary>
        /// For derived types.
        /// </summary>
        protected IsValidAttribute()
        { }

        // Methods
        /// <summary>
        /// Gets whether the specified <paramref name="type"/> is valid.
        /// </summary>
        /// <param name="type">The Type.</param>
        /// <returns>
        /// True if the Type is valid; otherwise false.
        /// </returns>
        public static bool GetIsValid(Type type)
        {
            // Without any attributes, a type counts as valid unless the configuration lists it.
            bool isValid = true;
            // The configured never-valid list is checked first and overrides any attribute.
            if (!IsTypeValid(type))
            { isValid = false; }
            else
            {
                // Inherited attributes are not considered, which matches Inherited = false on the
                // usage.
                IsValidAttribute[] attributes = type.GetCustomAttributes<IsValidAttribute>(false);
                // With several attributes, one valid attribute is enough to make the type valid.
                if (attributes.Length > 0)
                { isValid = attributes.Any(x => x.IsValid); }
            }
            return isValid;
        }

        /// <summary>
        /// Returns false when any configured provider name resolves to exactly this type.
        /// </summary>
        private static bool IsTypeValid(Type value)
        {
            // This method reads the configuration section on every call.
            bool isValid = true;
            NeverValidTypeProvidersConfigurationSection nvtpcs = NeverValidTypeProvidersConfigurationSection.GetConfig();
            // Type.GetType is called with throwOnError false, so unresolved names give null and
            // match nothing. This is also why a name must be assembly-qualified unless the type is
            // in the calling assembly or mscorlib.
            if (nvtpcs.NeverValidTypeProviders.Cast<NeverValidTypeProvider>().Any(item => (Type.GetType(item.Name, false) == value)))
            { isValid = false; }
            return isValid;
        }
    }
}
