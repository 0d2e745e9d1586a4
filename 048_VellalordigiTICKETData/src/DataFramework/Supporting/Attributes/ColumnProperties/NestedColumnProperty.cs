/*
 * Exposes a column that lives on an object reached through another column: reads and writes first
 * ask the parent column for the intermediate object on the owner, then apply the child column to
 * that object. Column type, comparer, declaring type, null checks and the XSQL null value all come
 * straight from the child, so to callers the nested column behaves like the child column.
 */
using System;
using System.Collections;
using System.Globalization;

using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    class NestedColumnProperty : ColumnPropertyBase
    {
        #region Private Fields

        private readonly IColumnProperty _ChildColumnProperty;
        private readonly IColumnProperty _ParentColumnProperty;

        #endregion

        #region Properties

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override ColumnPropertyType ColumnPropertyType
        {
            get { return _ChildColumnProperty.ColumnPropertyType; }
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override IEqualityComparer Comparer
        {
            get { return _ChildColumnProperty.Comparer; }
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override Type DeclaringType
        {
            get { return _ChildColumnProperty.DeclaringType; }
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool IsXsqlNullSupported
        {
            get { return _ChildColumnProperty.IsXsqlNullSupported; }
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override Object XsqlNull
        {
            get { return _ChildColumnProperty.XsqlNull; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The base class receives the child's property and attribute, so this column carries the
        /// child's identity; the parent is null-checked only after that base call has run.
        /// </summary>
        public NestedColumnProperty(Int32 ordinal, [NotNull] IColumnProperty childColumnProperty, [NotNull] IColumnProperty parentColumnProperty) : base(ordinal, GetProperty(childColumnProperty), GetColumnAttribute(childColumnProperty))
        {
            if (parentColumnProperty == null) { throw new ArgumentNullException("parentColumnProperty"); }

            _ChildColumnProperty = childColumnProperty;
            _ParentColumnProperty = parentColumnProperty;
        }

        #endregion

        #region Methods

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override Object GetValue(Object owner)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }

            // For example, with a parent column returning an owner's address object and a child
            // column for its city, this returns that address's city.
            return _ChildColumnProperty.GetValue(_ParentColumnProperty.GetValue(owner));
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool IsNullOrEmpty(Object value)
        {
            return _ChildColumnProperty.IsNullOrEmpty(value);
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override bool IsXsqlNull(Object value)
        {
            return _ChildColumnProperty.IsXsqlNull(value);
        }
        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        public override void SetValue(Object owner, Object value)
        {
            if (owner == null) { throw new ArgumentNullException("owner"); }

            // The parent column is only read, never written back, so the new value lands in the
            // intermediate object the parent already holds.
            _ChildColumnProperty.SetValue(_ParentColumnProperty.GetValue(owner), value);
        }
        public override String ToString()
        {
            // Uses the parent's own ToString plus the child's Name, so nesting a nested column
            // yields a dotted chain such as Address.City.
            return String.Format(CultureInfo.InvariantCulture, "{0}.{1}", _ParentColumnProperty, _ChildColumnProperty.Name);
        }

        #endregion
    }
}
