namespace Vellalor.digiTICKET.Utilities.Attributes
{
    using System;
    using System.Linq;
    using System.ServiceModel;

    /// <summary>
    /// Specifies a method that determines for what types a particular extension method is implemented.
    /// </summary>
    /// <seealso cref="System.Attribute" />
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public class IsValidForAttribute : Attribute
    {
        #region Fields

        /// <summary>
        /// Attribute arguments must be constants, so this constructor cannot be used directly from
        /// an attribute declaration; the delegate has to be supplied some other way.
        /// </summary>
        private Func<object, bool> _IsValidForDelegate;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IsValidForAttribute"/> class.
        /// </summary>
        /// <param name="isValidForDelegate">The is valid for delegate.</param>
        public IsValidForAttribute(Func<object, bool> isValidForDelegate)
        {
            _IsValidForDelegate = isValidForDelegate;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Indicates whether an extension is valid for a particular value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// <c>true</c> if the extension is valid for the value; otherwise, <c>false</c>.
        /// </returns>
        public bool IsValidFor(object value)
        {
            // Throws if no delegate was given.
            return _IsValidForDelegate(value);
        }

        /// <summary>
        /// Gets the extension method valid for value indicator.
        /// </summary>
        /// <param name="extensionType">Type of the extension.</param>
        /// <param name="owner">The owner.</param>
        public static bool GetIsValidFor<T>(Type extensionType, T owner) where T : IExtensibleObject<T>
        {
            var result = true;
            // Only attributes declared directly on the extension type count, because inherit is
            // false.
            var attributes = extensionType.GetCustomAttributes<IsValidForAttribute>(false);
            // An extension with no IsValidFor attributes applies to every owner; with several,
            // matching any one is enough.
            if (attributes.Length > 0)
            {
                result = attributes.Any(x => x.IsValidFor(owner));
            }
            return result;
        }

        #endregion Methods
    }
}
