using System;

namespace Vellalor.digiTICKET.Data.DataFramework.Supporting.Attributes
{
    /// <summary>
    /// Marks the column holding another row's key: PrimaryKeyName on PrimaryKeyDeclaringType, held
    /// here as ForeignKeyName and exposed as the object property ObjectName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyColumnAttribute : KeyColumnAttribute
    {
        public Type PrimaryKeyDeclaringType { get; set; }

        public string PrimaryKeyName { get; set; }

        public string ForeignKeyName { get; set; }

        public string ObjectName { get; set; }
    }
}
