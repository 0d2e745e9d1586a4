/*
 * Compares fields by table name and field name, ignoring case by uppercasing both and reading null
 * names as empty. Two fields count as equal when their combined hash codes match.
 */
using System;
using System.Collections.Generic;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
    [Obsolete("Is this used", true)]
    public class FieldComparer : IEqualityComparer<Field>
    {
        public static readonly FieldComparer Default = new FieldComparer();

        public bool Equals(Field x, Field y)
        {
            return GetHashCode(x) == GetHashCode(y);
        }

        public int GetHashCode(Field obj)
        {
            return (obj.Table.Name ?? string.Empty).ToUpper().GetHashCode() * 397 ^
                   (obj.Name ?? string.Empty).ToUpper().GetHashCode() * 397;
        }
    }
}
