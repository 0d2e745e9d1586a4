/*
 * Gives typed access to table metadata and query building blocks for entity type T. Static fields
 * are separate for each closed generic type, so each T keeps its own primary-key column property
 * and table-info attribute. The property getters fill these from Table on first use through the
 * Ensure methods. Create, CreateRandomAlias, Field and BitmaskField pass typeof(T) on to the
 * non-generic Table, Field and BitmaskField types, so callers name the entity only once, as the
 * type argument.
 */
using System;
using System.ComponentModel;

using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes;
using Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes.ColumnProperties;
using Vellalor.digiTICKET.Utilities;
using Vellalor.digiTICKET.Utilities.Annotations;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Xsql
{
  public static class Table<T>
    where T : IDataFramework
  {
    #region Fields

    private static IColumnProperty _PrimaryKeyColumnProperty;

    private static TableInfoAttribute _TableInfo;

    #endregion

    #region Properties

    /// <summary>
    /// Builds a new Field on every read, naming the primary-key column, and so triggers the
    /// primary-key metadata lookup.
    /// </summary>
    public static Field PrimaryKey
    {
      get { return new Field(typeof(T), PrimaryKeyName); }
    }

    private static IColumnProperty PrimaryKeyColumnProperty
    {
      get
      {
        EnsurePrimaryKeyColumnProperty();

        return _PrimaryKeyColumnProperty;
      }
    }

    public static System.Collections.IEqualityComparer PrimaryKeyComparer
    {
      get { return PrimaryKeyColumnProperty.Comparer; }
    }

    internal static TypeConverter PrimaryKeyConverter
    {
      get { return PrimaryKeyColumnProperty.TypeConverter; }
    }

    public static string PrimaryKeyName
    {
      get { return PrimaryKeyColumnProperty.Name; }
    }

    public static Type PrimaryKeyType
    {
      get { return PrimaryKeyColumnProperty.Type; }
    }

    private static string RandomAlias
    {
      // Joins the table name with the first 8 of the 32 hex digits of a fresh GUID, so a table
      // named Order gives something like Order3f9a1c07, and each read gives a new value.
      get { return string.Concat(TableInfo.Name, Guid.NewGuid().ToString("N").Substring(0, 8)); }
    }

    private static TableInfoAttribute TableInfo
    {
      get
      {
        EnsureTableInfo();

        return _TableInfo;
      }
    }

    #endregion

    #region Methods

    public static BitmaskField<TEnum> BitmaskField<TEnum>([NotNull] string name) where TEnum : struct
    {
      if (name == null)
        throw new ArgumentNullException("name");

      return new BitmaskField<TEnum>(typeof(T), name);
    }

    public static Table Create()
    {
      return Create(null);
    }

    public static Table Create([CanBeNull] string alias)
    {
      return Table.Create(typeof(T), Platform.Client, alias);
    }

    public static Table CreateRandomAlias()
    {
      return Create(RandomAlias);
    }

    private static void EnsurePrimaryKeyColumnProperty()
    {
      // A null result leaves the field null, so the lookup repeats on the next read until Table
      // returns a value.
      if (_PrimaryKeyColumnProperty == null)
        _PrimaryKeyColumnProperty = Table.GetPrimaryKeyColumnProperty(typeof(T));
    }

    private static void EnsureTableInfo()
    {
      if (_TableInfo == null)
        _TableInfo = Table.GetTableInfo(typeof(T));
    }

    public static Field Field([NotNull] string name)
    {
      if (name == null)
        throw new ArgumentNullException("name");

      return new Field(typeof(T), name);
    }

    public static bool IsPrimaryKeyNullOrEmpty([CanBeNull] object value)
    {
      return PrimaryKeyColumnProperty.IsNullOrEmpty(value);
    }

    #endregion
  }
}
