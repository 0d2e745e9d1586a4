/*
 * Each exported table supplies two commands: one that creates its table and one that inserts,
 * given all tables and a vehicle type.
 */
using System.Collections.Generic;
using System.Data.OleDb;

namespace Vellalor.Activity.Exporting.TELLEFEN {

	public interface ITableBase {

		OleDbCommand GetCreateTableCommand(OleDbConnection connection);

		OleDbCommand GetInsertStatement(OleDbConnection connection, IEnumerable<ITableBase> allTables, string vehType);

	}

}
