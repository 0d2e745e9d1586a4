/*
 * Builds the column metadata for a key column, passing the base class three helpers looked up by
 * the property's type from default providers: a null-or-empty key checker, an Xsql null checker
 * and a key value comparer.
 */
using System.Reflection;

using Vellalor.digiTICKET.Utilities.Annotations;
using Vellalor.digiTICKET.Utilities.Providers;

using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;




namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties
{
    internal class KeyColumnProperty : ColumnProperty
    {

        /// <summary>
        /// GetPropertyType(property) is evaluated separately for each of the three lookups.
        /// </summary>
        internal KeyColumnProperty( int ordinal, [NotNull] PropertyInfo property, [NotNull] KeyColumnAttribute column )
            : base( ordinal, property, column, NullOrEmptyKeyCheckerProvider.Default.GetItem( GetPropertyType( property ) ),
            XsqlNullCheckerProvider.Default.GetItem( GetPropertyType( property ) ),
            ColumnValueKeyComparerProvider.Default.GetItem( GetPropertyType( property ) ) )
        { }

    }
}
