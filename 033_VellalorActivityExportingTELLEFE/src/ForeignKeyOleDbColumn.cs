/*
 * Builds a column value from another table in the same set. The abstract base only declares
 * GetValue over all tables. The three-type subclass takes the name of its key enum, finds the
 * table with the matching type name, and returns what that table holds for the key field, with
 * optional prefixing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Vellalor.Activity.Exporting.TELLEFEN
{
    public abstract class ForeignKeyOleDbColumn<TEnum> : OleDbColumn<TEnum>
        where TEnum : struct
    {
        /// <summary>
        /// Implementations work out the column's text from the full list of tables built for one
        /// record.
        /// </summary>
        public abstract string GetValue(IEnumerable<ITableBase> allTables);

        protected ForeignKeyOleDbColumn(TEnum field, object primaryKey, ILeadsDbType type, int length)
            : base(field, type, false, length, 0)
        {         
        }
    }
    
    public class ForeignKeyOleDbColumn<TEnum, TEnumPrimary,TPrefix> : ForeignKeyOleDbColumn<TEnum>
        where TEnum : struct
        where TEnumPrimary : struct
    {
        public ForeignKeyOleDbColumn(TEnum field, TEnumPrimary primaryKey, string prefixText, ILeadsDbType type, int length) 
            : base(field, primaryKey, type, length)
        {
            _PrimaryKey = primaryKey;
            _Prefix = prefixText;
        }

        private string _Prefix;
        private TEnumPrimary _PrimaryKey;

        public override string GetValue(IEnumerable<ITableBase> allTables)
        {
            string tabletTypeName;
            try
            {
                string tableName = typeof(TEnumPrimary).Name;
                // For example, a key enum named TcMainField is cut to TcMain, which must equal a
                // table's runtime type name. An enum name without the suffix is rejected.
                if (tableName.EndsWith("Field"))
                {
                    tabletTypeName = tableName.Substring(0, tableName.Length - "Field".Length);                    
                }
                else
                {
                    throw new InvalidOperationException("Unknown Table Name : " + tableName);
                }

                // Single throws when no table or several tables have that name, and the cast fails
                // unless the match is a TableBase of the same enum.
                TableBase<TEnumPrimary> table = (TableBase<TEnumPrimary>)allTables.Single(x => x.GetType().Name == tabletTypeName);

                var tempvar = table[_PrimaryKey];
                if (!string.IsNullOrEmpty(this._Prefix))
                {
                        tempvar = "TC" + tempvar;
                }
                return tempvar;
                
            }
            catch (Exception ex)
            {
                // Each failure, including the ones thrown above, is rethrown with the caught
                // exception's text in the message.
                throw new InvalidOperationException("Unable to get the primary key value : " + ex);
            }
        }
    }
}
