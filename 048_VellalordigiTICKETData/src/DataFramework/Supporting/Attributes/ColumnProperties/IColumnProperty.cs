/*
 * Describes one mapped column property of a data type. It carries the reflection PropertyInfo, its
 * declaring type, ordinal, converter, comparer and column attribute. It also reads or writes that
 * property on a given owner object.
 */
namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using Vellalor.digiTICKET.Utilities.Annotations;

    public interface IColumnProperty : IEquatable<IColumnProperty> {
        object AmbientValue { get; }
        bool ChangeTrackingIgnored { get; }
        ColumnAttribute ColumnAttribute { get; }
        ColumnPropertyType ColumnPropertyType { get; }
        IEqualityComparer Comparer { get; }
        TypeConverter TypeConverter { get; }
        Type DeclaringType { get; }
        bool HasAmbientValue { get; }
        bool IsCircularReference { get; }
        bool IsClientOnly { get; }
        bool IsXsqlNullSupported { get; }
        string Name { get; }
        int Ordinal { get; }
        PropertyInfo Property { get; }
        Type Type { get; }
        object XsqlNull { get; }
        /// <summary>
        /// GetActualValue, GetValue and the owner of SetValue are annotated NotNull, while
        /// IsNullOrEmpty, IsXsqlNull and the value passed to SetValue accept null.
        /// </summary>
        object GetActualValue([NotNull] object value);
        object GetValue([NotNull] object owner);
        bool IsNullOrEmpty([CanBeNull] object value);
        bool IsXsqlNull([CanBeNull] object value);
        void SetValue([NotNull] object owner, [CanBeNull] object value);
    }

}
