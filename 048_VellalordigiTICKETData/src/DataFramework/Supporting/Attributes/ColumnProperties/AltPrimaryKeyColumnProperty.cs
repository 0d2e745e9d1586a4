/*
 * Column property for a property marked with AltPrimaryKeyColumnAttribute; it adds no behaviour to
 * KeyColumnProperty and only re-exposes the stored attribute under its specific type.
 */
using System.Reflection;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    class AltPrimaryKeyColumnProperty : KeyColumnProperty
    {
        #region Properties

        /// <summary>
        /// <inheritdoc/>
        /// </summary>
        new public AltPrimaryKeyColumnAttribute ColumnAttribute { get { return (AltPrimaryKeyColumnAttribute)base.ColumnAttribute; } }

        #endregion

        #region Constructors

        internal AltPrimaryKeyColumnProperty(int ordinal, PropertyInfo property, AltPrimaryKeyColumnAttribute column)
            : base(ordinal, property, column)
        {
        }

        #endregion
    }
}
