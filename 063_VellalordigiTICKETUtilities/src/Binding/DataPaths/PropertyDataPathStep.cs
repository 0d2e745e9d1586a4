/*
 * Resolves one segment of a binding path, such as "Name" or "Items[0][1]", to a public instance
 * property of a source type, then reads or writes that property on source objects. TryParse splits
 * the segment text, finds the property by name ignoring case and, when brackets follow, wraps the
 * property step in one IndexedDataPathStep per bracket group. The resolved PropertyInfo is the
 * only state. When the base class reports a new source type, the property is looked up again by
 * name on that type.
 */
namespace Vellalor.digiTICKET.Utilities.Binding.DataPaths
{
    using Vellalor.digiTICKET.Utilities.Exceptions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Represents a single data binding path step that refers to a property on a source object.
    /// </summary>
    /// <seealso cref="Vellalor.digiTICKET.Utilities.Binding.DataPaths.DataPathStep" />
    internal class PropertyDataPathStep : DataPathStep
    {
        #region Fields

        // Binding flags for getting  a property.
        internal const BindingFlags GET_PROPERTY_BINDING_FLAGS = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance;

        // Stores a reference to the property.
        private PropertyInfo _Property;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the property to which this step refers.
        /// </summary>
        public PropertyInfo Property
        {
            get { return _Property; }
        }

        /// <inheritdoc />
        public override string StepPath
        {
            // Returns the declared property name, not the parsed text, so a segment typed as
            // "items" reports "Items" once resolved, because lookups ignore case.
            get { return _Property.Name; }
        }

        /// <inheritdoc />
        public override Type TargetType
        {
            get { return _Property.PropertyType; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDataPathStep"/> class.
        /// </summary>
        /// <param name="sourceType">Type of the source object.</param>
        /// <param name="property">The property.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="sourceType"/> is null.
        /// or
        /// <paramref name="property"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="property"/> refers to a type that is not implemented or inherited by <paramref name="sourceType"/>.
        /// </exception>
        internal PropertyDataPathStep(Type sourceType, PropertyInfo property)
            : base(sourceType)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }
            // A property with no declaring type cannot be checked against the source type below,
            // so it is rejected.
            if (property.DeclaringType == null)
            {
                throw new ArgumentOutOfRangeException("property");
            }
            // The source type must be the declaring type or derive from it or implement it, so
            // that the property can be read from instances of the source type.
            if (!property.DeclaringType.IsAssignableFrom(sourceType))
            {
                throw new ArgumentOutOfRangeException("sourceType");
            }
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            _Property = property;
        }

        #endregion Constructors

        #region Methods

        /// <inheritdoc />
        protected override void OnSourceTypeChanged(Type type)
        {
            // A null type keeps the current property, and the lookup is repeated only when the new
            // type differs from the declaring type. For example, a change from a base type to a
            // derived type looks up the same name on the derived type, which may return a member
            // that hides the base one. If the name is not found on the new type, the step throws.
            if (type != null && type != _Property.DeclaringType)
            {
                if (!TryGetProperty(type, _Property.Name, out _Property))
                {
                    throw new InvalidOperationException();
                }
            }
        }

        /// <inheritdoc />
        protected override bool TryGetValue(object source, out object result)
        {
            // A null source gives false and a null result instead of an exception, so an
            // incomplete chain reports that it has no value. Writing, by contrast, throws on a
            // null source.
            if (source == null)
            {
                result = null;
                return false;
            }
            // No index arguments are passed here, because indexing is done by separate
            // IndexedDataPathStep wrappers.
            result = _Property.GetValue(source, null);
            return true;
        }

        /// <inheritdoc />
        protected override bool TrySetValue(object source, object value)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            _Property.SetValue(source, value, null);
            return true;
        }

        /// <summary>
        /// Tries to parse the specified data path step.
        /// </summary>
        /// <param name="sourceType">Type of the source object.</param>
        /// <param name="stepPath">The data path step path.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// <c>true</c> if the property data path step was successfully parsed; otherwise, <c>false</c>.
        /// </returns>
        public static bool TryParse(Type sourceType, string stepPath, out IDataPathStep result)
        {
            result = null;
            if (sourceType != null && !string.IsNullOrEmpty(stepPath))
            {
                string name;
                string[] indexGroups;
                // For example, "Items[0][1]" gives the name "Items" and the groups "[0]" and
                // "[1]". Text without brackets gives only a name.
                if (TryParseStepPath(stepPath, out name, out indexGroups))
                {
                    PropertyInfo property;
                    if (indexGroups == null || indexGroups.Length == 0)
                    {
                        // The step refers to a non-indexed property.
                        if (TryGetProperty(sourceType, name, out property))
                        {
                            result = new PropertyDataPathStep(sourceType, property);
                        }
                    }
                    else
                    {
                        IDataPathStep step;
                        // With index groups, every public instance property whose name matches
                        // ignoring case is tried, since more than one can share the name. The
                        // first whose step accepts the first bracket group wins, and each failed
                        // candidate resets result to null.
                        foreach (var property_ in GetProperties(sourceType, name, GET_PROPERTY_BINDING_FLAGS))
                        {
                            step = new PropertyDataPathStep(sourceType, property_);
                            if (IndexedDataPathStep.TryParse(step, indexGroups[0], out result))
                            {
                                break;
                            }

                            result = null;
                        }

                        // Each remaining group wraps the previous step. So "Items[0][1]" becomes a
                        // "[1]" index step around a "[0]" index step around the property step. If
                        // any group fails, the whole result is dropped.
                        if (indexGroups.Length > 1)
                        {
                            for (int i = 1; i < indexGroups.Length; i++)
                            {
                                if (!IndexedDataPathStep.TryParse(result, indexGroups[i], out result))
                                {
                                    result = null;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result != null;
        }

        private static bool TryParseStepPath(string stepPath, out string name, out string[] indexGroups)
        {
            name = null;
            indexGroups = null;

            if (!string.IsNullOrEmpty(stepPath))
            {
                // Splitting on '[' gives the name, then bucket texts that still carry their
                // closing bracket: "Items[0][1]" splits into "Items", "0]" and "1]".
                var propertyBucketStrings = stepPath.Split(new []{'['});
                if (propertyBucketStrings.Length == 1)
                {
                    name = stepPath;
                }
                else
                {
                    name = propertyBucketStrings[0];
                    indexGroups = new string[propertyBucketStrings.Length - 1];
                    for (int i = 1; i < propertyBucketStrings.Length; i++)
                    {
                        var bucketString = propertyBucketStrings[i];

                        // An empty bucket comes from a trailing or doubled '[', as in "Items[" or
                        // "Items[[0]". Clearing the name makes the parse fail.
                        if (string.IsNullOrEmpty(bucketString))
                        {
                            name = null;
                            break;
                        }

                        // Each bucket must end with ']', so "Items[0" and "Items[0]x" are
                        // rejected.
                        if (bucketString[bucketString.Length - 1] != ']')
                        {
                            name = null;
                            break;
                        }

                        // The '[' removed by Split is put back, so the groups reach
                        // IndexedDataPathStep in bracketed form, such as "[0]".
                        indexGroups[i - 1] = '[' + bucketString;
                    }
                }
            }
            return name != null;
        }

        private static bool TryGetProperty(Type sourceType, string name, out PropertyInfo property)
        {
            // A null type or an empty name gives false and a null property without doing any
            // lookup.
            if (sourceType != null && !string.IsNullOrEmpty(name))
            {
                // Uses the same flags as the indexed branch of TryParse, so case is ignored and
                // only public instance properties are found.
                property = ExtensionMethods.GetProperty(sourceType, name, null, GET_PROPERTY_BINDING_FLAGS);
            }
            else
            {
                property = null;
            }
            return property != null;
        }

        private static IEnumerable<PropertyInfo> GetProperties(Type sourceType, string name, BindingFlags flags)
        {
            if (sourceType == null)
            {
                throw new ArgumentNullException("sourceType");
            }
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            if (name.Length == 0)
            {
                throw new ArgumentEmptyException("name");
            }

            // The string comparison follows the IgnoreCase flag, so with
            // GET_PROPERTY_BINDING_FLAGS "items" matches "Items". The arguments are checked when
            // the method is called, because it returns a query instead of yielding. The name
            // filter runs only when the result is enumerated.
            var comparison = (flags & BindingFlags.IgnoreCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return from x in sourceType.GetProperties(flags)
                   where string.Equals(x.Name, name, comparison)
                   select x;
        }

        #endregion Methods
    }
}
