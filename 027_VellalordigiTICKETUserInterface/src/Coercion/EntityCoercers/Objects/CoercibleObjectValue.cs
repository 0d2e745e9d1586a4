/*
 * Reads and writes one named public property of an associated object through reflection, as a
 * coercible value. The PropertyInfo is looked up lazily from the runtime type of the current
 * associated object and cached until that object changes. Type, ValueGet and ValueSet therefore
 * all resolve through the same cached metadata.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.ServiceModel;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Behaviors;
using Vellalor.digiTICKET.UserInterface.Coercion.CoercibleValues;

namespace Vellalor.digiTICKET.UserInterface.Coercion.EntityCoercers.Objects
{
    internal class CoercibleObjectValue<TSource> :
        CoercibleValueBase<TSource>,
        IReadableCoercibleValue<TSource>,
        IWritableCoercibleValue<TSource>
        where TSource : IExtensibleObject<TSource>
    {
        public CoercibleObjectValue(string name)
            : base(name)
        {
        }

        public override Type Type
        {
            get
            {
                return PropertyInfo.PropertyType;
            }
        }

        private PropertyInfo _PropertyInfo;

        /// <summary>
        /// The first access calls EnsureAssociatedObject and resolves the property on that object.
        /// Later accesses reuse the cache, so the metadata stays that of the object seen at first
        /// access until OnAssociatedObjectChanged clears it.
        /// </summary>
        private PropertyInfo PropertyInfo
        {
            get
            {
                if (_PropertyInfo == null)
                {
                    EnsureAssociatedObject();
                    _PropertyInfo = GetPropetyInfo(Name, AssociatedObject);
                }
                return _PropertyInfo;
            }
        }

        /// <summary>
        /// The cache is dropped whenever either side is non-null. The next access then looks the
        /// property up on the new object's runtime type, which may differ from the old object's
        /// type.
        /// </summary>
        protected override void OnAssociatedObjectChanged(TSource oldValue, TSource newValue)
        {
            if (!object.Equals(oldValue, null))
            {
                _PropertyInfo = null;
            }
            if (!object.Equals(newValue, null))
            {
                _PropertyInfo = null;
            }
            base.OnAssociatedObjectChanged(oldValue, newValue);
        }

        protected override object ValueGet()
        {
            return PropertyInfo.GetValue(AssociatedObject, null);
        }

        protected override void ValueSet(object value)
        {
            PropertyInfo.SetValue(AssociatedObject, value, null);
        }

        /// <summary>
        /// Type.GetProperty(name) matches public instance or static properties case-sensitively. It
        /// throws AmbiguousMatchException when more than one public property has that name, for
        /// example a property hidden with 'new' in a derived type.
        /// </summary>
        private static PropertyInfo GetPropetyInfo(string name, object owner)
        {
            // An empty name gets the same ArgumentNullException as a null name.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            var type = owner.GetType();
            var result = type.GetProperty(name);
            // A missing property becomes an InvalidOperationException that names both the owner's
            // type and the requested property.
            if (result == null)
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture,
                    "Type '{0}' does not contain property '{1}'",
                    type.FriendlyName(),
                    name));
            }
            return result;
        }
    }
}
