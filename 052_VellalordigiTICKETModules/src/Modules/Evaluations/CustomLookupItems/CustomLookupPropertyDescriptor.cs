using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Runtime.CompilerServices;
using Vellalor.digiTICKET.Data.DataFramework;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Modules.Modules.Evaluations.CustomLookupItems {
    /// <summary>
    /// The <see cref="ICustomLookupPropertyDescriptor" /> for a custom lookup items.
    /// </summary>
    public class CustomLookupPropertyDescriptor : ICustomLookupPropertyDescriptor {
        /// <summary>
        /// Set only in the constructors and never null afterwards, so Name, PropertyType and
        /// GetValue need no null check.
        /// </summary>
        private PropertyInfo _Property;

        /// <summary>
        /// Creates a new instance of <see cref="CustomLookupPropertyDescriptor" />.
        /// </summary>
        /// <param name="descriptor">The custom lookup type descriptor.</param>
        /// <param name="property">The property information.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="property" /> is <see langword="null" />.</para>
        /// <para>- or -</para>
        /// <para><paramref name="descriptor" /> is <see langword="null" />.</para>
        /// </exception>
        public CustomLookupPropertyDescriptor([NotNull] ICustomLookupDescriptor descriptor, [NotNull] PropertyInfo property) {
            // Null checks run in argument order, so when both are null the exception names the
            // descriptor.
            if ( descriptor == null ) {
                throw new ArgumentNullException("descriptor");
            }
            if ( property == null ) {
                throw new ArgumentNullException("property");
            }

            // The descriptor given here is stored as is; nothing checks that it matches the type
            // declaring the property.
            Descriptor = descriptor;
            _Property = property;
        }

        /// <summary>
        /// Creates a new instance of <see cref="CustomLookupPropertyDescriptor" />.
        /// </summary>
        /// <param name="customLookupType">The custom lookup type.</param>
        /// <param name="property">The property information.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="property" /> is <see langword="null" />.</para>
        /// <para>- or -</para>
        /// <para><paramref name="customLookupType" /> is <see langword="null" />.</para>
        /// </exception>
        public CustomLookupPropertyDescriptor([NotNull] IParameter customLookupType, [NotNull] PropertyInfo property) {
            // Both arguments are checked before any descriptor is built, so a null property never
            // reaches the DeclaringType read below.
            if ( customLookupType == null ) {
                throw new ArgumentNullException("customLookupType");
            }
            if ( property == null ) {
                throw new ArgumentNullException("property");
            }

            // The lookup type is paired with the type that declares the property, so an inherited
            // property yields the base class's type here, not the type it was obtained from.
            Descriptor = new CustomLookupDescriptor(customLookupType, property.DeclaringType);
            _Property = property;
        }

        /// <summary>
        /// Creates a new instance of <see cref="CustomLookupPropertyDescriptor" />.
        /// </summary>
        /// <param name="customLookupTypeKey">The property custom lookup type key.</param>
        /// <param name="property">The property information.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="property" /> is <see langword="null" />.</para>
        /// <para>- or -</para>
        /// <para><paramref name="customLookupTypeKey" /> is <see langword="null" />.</para>
        /// </exception>
        public CustomLookupPropertyDescriptor([NotNull] string customLookupTypeKey, [NotNull] PropertyInfo property) {
            if ( customLookupTypeKey == null ) {
                throw new ArgumentNullException("customLookupTypeKey");
            }
            if ( property == null ) {
                throw new ArgumentNullException("property");
            }

            // Same pairing as the IParameter overload, starting from the key string instead. The
            // string is only checked against null, so an empty key is passed on as it stands.
            Descriptor = new CustomLookupDescriptor(customLookupTypeKey, property.DeclaringType);
            _Property = property;
        }

        #region ICustomLookupPropertyDescriptor Members

        /// <summary>
        /// Gets the <see cref="ICustomLookupDescriptor" /> the property is a member of.
        /// </summary>
        /// <value>The <see cref="ICustomLookupDescriptor" /> the property is a member of.</value>
        public ICustomLookupDescriptor Descriptor { get; private set; }

        /// <summary>
        /// Gets the name of the property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string Name {
            get { return _Property.Name; }
        }

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <value>The type of the property.</value>
        public Type PropertyType {
            get { return _Property.PropertyType; }
        }

        /// <summary>
        /// Gets the value of the property for the specified item.
        /// </summary>
        /// <param name="value">The <see cref="object" /> to which the property value is returned.</param>
        /// <returns>The value of the property for the specified item.</returns>
        public object GetValue(object value) {
            // Reflection read: the null index array means only non-indexed properties work. A null
            // item throws for an instance property, an item of the wrong type throws as well, and
            // an exception raised by the getter comes back wrapped in TargetInvocationException.
            return _Property.GetValue(value, null);
        }

        #endregion
    }
}
