/*
 * Describes one ordinary column. It reads and writes the value by reflection on the property, and
 * hands null/empty tests, XSQL-null tests and equality to a checker or comparer chosen for the
 * property's type. The short constructor looks each of these up in the default providers. The long
 * one takes them directly, and a null comparer falls back to a provider lookup.
 * ColumnPropertyProvider creates this class for any column that is not a key, a core column or a
 * collection of entities.
 */
using System;
using System.Collections;
using System.Reflection;
using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;
using Vellalor.digiTICKET.Utilities.Comparers;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    /// <summary>
    /// A column read and written straight through its property, with the null/empty, XSQL-null and
    /// comparer rules of the property's type.
    /// </summary>
    internal class ColumnProperty : ColumnPropertyBase
    {
        /// <summary>
        /// Equality rule for this column's values, fixed at construction.
        /// </summary>
        private readonly IEqualityComparer _Comparer;
        private readonly INullOrEmptyChecker _NullOrEmptyChecker;
        private readonly IXsqlNullChecker _XsqlNullChecker;

        internal ColumnProperty(int ordinal, [NotNull] PropertyInfo property, [NotNull] ColumnAttribute column)
            : this(ordinal, property, column, NullOrEmptyCheckerProvider.Default.GetItem(GetPropertyType(property)),
                XsqlNullCheckerProvider.Default.GetItem(GetPropertyType(property)), GetComparer(ColumnValueComparerProvider.Default, GetPropertyType(property)))
        {
        }

        internal ColumnProperty(int ordinal, [NotNull] PropertyInfo property, [NotNull] ColumnAttribute column,
            [NotNull] INullOrEmptyChecker nullOrEmptyChecker, [NotNull] IXsqlNullChecker xsqlNullChecker, [CanBeNull] IEqualityComparer comparer)
            : base(ordinal, property, column)
        {
            _NullOrEmptyChecker = nullOrEmptyChecker;
            _XsqlNullChecker = xsqlNullChecker;
            // A null comparer is resolved with the same lookup the short constructor uses, but
            // keyed on property.PropertyType: the provider's registered comparer, else the type's
            // default comparer.
            _Comparer = comparer ?? GetComparer(ColumnValueComparerProvider.Default, property.PropertyType);
        }

        public override ColumnPropertyType ColumnPropertyType
        {
            // A column whose Type is assignable to IDataFramework holds a nested entity and is
            // reported as a DataFramework column; any other type is Normal.
            get { return typeof(IDataFramework).IsAssignableFrom(Type) ? ColumnPropertyType.DataFramework : ColumnPropertyType.Normal; }
        }

        public override IEqualityComparer Comparer
        {
            get { return _Comparer; }
        }

        /// <summary>
        /// The type the column was found on, which for an inherited property is the derived type.
        /// </summary>
        public override Type DeclaringType
        {
            get { return Property.ReflectedType; }
        }

        public override bool IsXsqlNullSupported
        {
            get { return _XsqlNullChecker.CanBeXsqlNull; }
        }

        public override object XsqlNull
        {
            get { return _XsqlNullChecker.XsqlNullValue; }
        }

        public override object GetValue(object owner)
        {
            // The property is read with no index arguments. A null owner is rejected here rather
            // than surfacing later as a reflection error.
            if (owner == null) throw new ArgumentNullException("owner");

            return Property.GetValue(owner, null);
        }

        public override bool IsNullOrEmpty(object value)
        {
            return _NullOrEmptyChecker.IsNullOrEmpty(value);
        }

        public override bool IsXsqlNull(object value)
        {
            return _XsqlNullChecker.IsXsqlNull(value);
        }

        public override void SetValue(object owner, object value)
        {
            if (owner == null) throw new ArgumentNullException("owner");

            // The value goes to the setter as is, with no conversion here, so it must already be
            // assignable to the property's type.
            Property.SetValue(owner, value, null);
        }

        private static IEqualityComparer GetComparer(Utilities.Providers.IAssociatedItemProvider<Type, IEqualityComparer> provider, Type type)
        {
            IEqualityComparer result;
            // A comparer registered with the provider for this type takes precedence; the type's
            // default comparer applies only when TryGetItem finds none.
            return provider.TryGetItem(type, out result) ? result : EqualityComparer.GetDefault(type);
        }
    }
}
