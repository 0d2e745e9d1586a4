/*
 * Builds OLE DB commands that create a table and insert one row into it, with the row held as a
 * dictionary from a field enum to string values. A subclass supplies the column list, the table
 * name and the primary-key field. A constructor first stores a fresh counter-based key, then can
 * overlay values from a dictionary or an XML element. GetInsertStatement walks the columns in
 * order: it takes foreign-key values from the other tables, rewrites certain fields by column or
 * table name, and leaves out empty nullable columns. VEHSTYLE state carries across calls, so the
 * order in which rows and columns are processed affects VEHTYPE.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;
using System.Xml.Linq;
using System.Text;
using System;

namespace Vellalor.Activity.Exporting.TELLEFEN
{
	/// <summary>
	/// base class for a table in an ILeads data base
	/// </summary>
	public abstract class TableBase<TEnum> : Dictionary<TEnum, string>, ITableBase
		where TEnum : struct
	{

		/// <summary>
		/// Static in a generic class, so each TEnum has its own counter. It is incremented before
		/// use, so the first key handed out is "2".
		/// </summary>
		private static int _PrimaryKey = 1;
		/// <summary>
		/// Holds the last non-empty VEHSTYLE value seen by GetInsertStatement until a VEHTYPE
		/// column reads it and clears it. Like _PrimaryKey, it is shared by all rows with the same
		/// TEnum.
		/// </summary>
		private static string VEHSTYLE;

		/// <summary>
		/// alternate constructor.  Read values from xml element.  Element should be in the form
		/// <TableName
		///		<FieldName1>FieldValue1</FieldName1>
		///		<FieldName2>FieldValue2</FieldName2>
		///		<etc...>
		///	/TableName>
		/// </summary>
		/// <param name="element"></param>
		protected TableBase(XElement element) : this(IlmxElementHelper.GetChildValues(element))
		{
		}

		/// <summary>
		/// alternate constructor.  Default values are already loaded, but they're overwritten by values passed in dictionary
		/// </summary>
		/// <param name="values"></param>
		protected TableBase(Dictionary<string, string> values)
			: this()
		{
			// Runs after this() has stored the generated primary key, so an incoming entry for the
			// key field replaces it.
			foreach (var kvp in values)
			{
				TEnum fieldEnum; 
				// Enum.TryParse is case-sensitive here and also accepts numeric strings. Keys that
				// fail to parse are skipped without error.
				if (Enum.TryParse(kvp.Key, out fieldEnum)) //make sure Column exists in TEnum
				{
					this[fieldEnum] = kvp.Value;
				}             
			}
		}

		/// <summary>
		/// constructor
		/// </summary>
		protected TableBase()
		{
			Add(PrimaryKey, GetPrimaryKey());
		}

		/// <summary>
		/// gets a unique, auto-increment primary key
		/// </summary>
		/// <returns></returns>
		private static string GetPrimaryKey()
		{
			_PrimaryKey++;
			return _PrimaryKey.ToString();
		}

		/// <summary>
		/// list of columns for the table
		/// </summary>
		public abstract IEnumerable<OleDbColumn<TEnum>> Columns { get; }

		/// <summary>
		/// enum value of the primary key for this table
		/// </summary>
		protected abstract TEnum PrimaryKey { get; }

		/// <summary>
		/// the name of the table
		/// </summary>
		protected abstract string TableName { get; }

		/// <summary>
		/// create a SQL statement to create the data table
		/// </summary>
		/// <returns></returns>
		public OleDbCommand GetCreateTableCommand(OleDbConnection connection)
		{
			StringBuilder structureScript = new StringBuilder();
            try
            {
                structureScript.AppendFormat("CREATE TABLE {0} (", TableName);
                foreach (var column in Columns)
                {
                    structureScript.AppendFormat("{0} {1},", column.Name, column.GetColumnType());
                }

                // PrimaryKey.ToString() yields the enum member name, e.g. "UNIQUE TCCHRGID TAG
                // primKey". Every column entry already ends with a comma, so this clause closes
                // the list without any trimming.
                structureScript.Append("UNIQUE " + PrimaryKey.ToString() + " TAG primKey");
                structureScript.Append(")");
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error in GetCreateTableCommand()", ex);
            }
			return new OleDbCommand(structureScript.ToString(), connection);
		}

		/// <summary>
		/// create an insert object for the table.  Pass in all the tables in case we need to do a lookup for a 
		/// foreign key column
		/// </summary>
		/// <param name="allTables"></param>
		/// <returns></returns>
		public OleDbCommand GetInsertStatement(OleDbConnection connection, IEnumerable<ITableBase> allTables, string vehType)
		{

			StringBuilder scriptInsert = new StringBuilder();
            try
            {
                scriptInsert.AppendFormat("INSERT INTO {0} (", TableName);

                List<object> values = new List<object>();

                foreach (var column in Columns)
                {
                    bool insert = true;
                    string value;

                    // A foreign-key column ignores this row's own value and is filled by looking
                    // across allTables.
                    var fk = column as ForeignKeyOleDbColumn<TEnum>;
                    if (fk != null)
                    {
                        value = fk.GetValue(allTables);
                    }
                    else if (!this.TryGetValue(column.Field, out value))
                    {
                        value = null;
                    }

                    var col = column.Field.ToString();

                    // Timestamp columns are always overwritten with the local time, in a 12-hour
                    // format with AM/PM. They are therefore never empty and always inserted.
                    if (col.Equals("DOWNLOADTS", StringComparison.CurrentCultureIgnoreCase) ||
                        col.Equals("ADDTIME", StringComparison.CurrentCultureIgnoreCase) ||
                        col.Equals("MODTIME", StringComparison.CurrentCultureIgnoreCase))
                    {
                        value = DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss tt");
                    }
                    // For TCMAIN only, CHARGE and STATUTE come from TellefenInterface static
                    // fields, so those must be set before this call. Any value held in the row is
                    // discarded.
                    if (col.Equals("CHARGE", StringComparison.CurrentCultureIgnoreCase) && TableName.Equals("TCMAIN", StringComparison.CurrentCultureIgnoreCase))
                    {
                        value = TellefenInterface.mostSeriousOffenseStatuteDesc;
                    }
                    if (col.Equals("STATUTE", StringComparison.CurrentCultureIgnoreCase) && TableName.Equals("TCMAIN", StringComparison.CurrentCultureIgnoreCase))
                    {
                        value = TellefenInterface.mostSeriousOffenseStatuteId;
                    }
                    // "0" to "5" map to two-letter codes, and anything else, including a missing
                    // value, becomes "SA". This column is therefore never left out.
                    if (col.Equals("TC_DOW", StringComparison.CurrentCultureIgnoreCase) && TableName.Equals("TCMAIN", StringComparison.CurrentCultureIgnoreCase))
                    {
                        value = GetAbbvDayOfWeek(value);
                    }
                    if (col.Equals("AGE", StringComparison.CurrentCultureIgnoreCase))
                    {
                    }
                    // A VHSTATUS row (exact-case name match) takes the vehType argument. Any other
                    // table maps the stored VEHSTYLE, e.g. "4D" gives "PASS". Both paths clear
                    // VEHSTYLE, so one style feeds at most one VEHTYPE.
                    if (col.Equals("VEHTYPE", StringComparison.CurrentCultureIgnoreCase))
                    {
                        if (TableName.Equals("VHSTATUS"))
                        {
                            value = vehType;
                            TableBase<TEnum>.VEHSTYLE = string.Empty;
                            TellefenInterface.vehType = string.Empty;
                        }
                        else
                        {
                            // Yields a value only if a VEHSTYLE column with a value was processed
                            // earlier for the same TEnum, so VEHSTYLE must come before VEHTYPE in
                            // Columns. An empty or unmatched style gives an empty string.
                            value = GetVehicleType(TableBase<TEnum>.VEHSTYLE);
                            TableBase<TEnum>.VEHSTYLE = string.Empty;
                            TellefenInterface.vehType = value;
                        }
                    }

                    // Null and empty are treated alike. A present value is formatted for its type,
                    // a non-nullable column gets its type default, and a nullable column is
                    // dropped from both the name list and the value list.
                    if (!string.IsNullOrEmpty(value))
                    {
                        // Captured after all rewrites and only when non-empty, so an empty
                        // VEHSTYLE leaves any earlier stored style in place.
                        if(col.Equals("VEHSTYLE", StringComparison.CurrentCultureIgnoreCase))
                        {
                            TableBase<TEnum>.VEHSTYLE = value;
                        }
                        values.Add(column.GetColumnTextValue(column.Type, value));
                    }
                    else if (!column.IsNullable) //if value is empty
                    {
                        values.Add(column.GetDefaultValue(column.Type).ToString());
                    }
                    else //leave out entirely)
                    {
                        insert = false;
                    }

                    if (insert)
                    {
                        scriptInsert.AppendFormat("{0},", column.Name);
                    }

                }

                scriptInsert.Remove(scriptInsert.ToString().Length - 1, 1);

                // Values are joined with comma and space, in the same order as the names appended
                // in the loop, giving "INSERT INTO T (A,B) VALUES (a, b)".
                scriptInsert.AppendFormat(") VALUES ({0})", string.Join(", ", values));
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Error in GetInsertStatement()", ex);
            }
            
			return new OleDbCommand(scriptInsert.ToString(), connection);
		}

        /// <summary>
        /// E.g. "3" becomes "WE", while "6", "" or null all fall through to "SA".
        /// </summary>
        private static string GetAbbvDayOfWeek(string dayNumber)
        {
            string day = string.Empty;
            switch (dayNumber)
            {
                case "0":
                    day = "SU";
                    break;
                case "1":
                    day = "MO";
                    break;
                case "2":
                    day = "TU";
                    break;
                case "3":
                    day = "WE";
                    break;
                case "4":
                    day = "TH";
                    break;
                case "5":
                    day = "FR";
                    break;
                default:
                    day = "SA";
                    break;
            } 
            return day;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "suv", null or any unlisted code yields an
        /// empty string.
        /// </summary>
        private static string GetVehicleType(string vehStyle)
        {
            string str = string.Empty;
            switch (vehStyle)
            {
                case "2D":
                case "3D":
                case "4D":
                case "5D":
                case "CV":
                case "CP":
                case "HB":
                case "LM":
                case "SW":
                case "SUV":
                case "VAN":
                    str = "PASS";
                    break;
                case "MD": 
                case "MC":
                    str = "MTCY";
                    break;
                case "PK":
                case "TK":
                case "DS":
                case "DP":
                case "FB":
                case "TT":
                case "UTIL":
                    str = "TRCK";
                    break;
                default:
                    str = string.Empty;
                    break;
            }
            
            return str;
        }
	}
}
