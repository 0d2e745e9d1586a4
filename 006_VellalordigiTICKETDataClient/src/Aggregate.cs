/*
 * Static factory helpers that wrap a column name in a new QueryColumn tagged with one
 * ColumnAggregate kind (Max, Count, Min or None).
 */
using System;
using Vellalor.digiTICKET.Data.Client.DataStores;

namespace Vellalor.digiTICKET.Data.Client
{
    public static class Aggregate
    {
        public static QueryColumn Max(string columnName)
        {
            // Each call builds a fresh QueryColumn, so no instance is shared between callers.
            return new QueryColumn(columnName, ColumnAggregate.Max);
        }

        public static QueryColumn Count(string columnName)
        {
            return new QueryColumn(columnName, ColumnAggregate.Count);
        }

        public static QueryColumn Min(string columnName)
        {
            return new QueryColumn(columnName, ColumnAggregate.Min);
        }

        /// <summary>
        /// Uses ColumnAggregate.None instead of an aggregate kind.
        /// </summary>
        public static QueryColumn None(string columnName)
        {
            return new QueryColumn(columnName, ColumnAggregate.None);
        }
    }
}
