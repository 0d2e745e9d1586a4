// Stand-in for the Visual FoxPro OLE DB provider (VFPOLEDB.1) that 033's TellefenInterface reaches
// through System.Data.OleDb, which Mono does not implement. Compiled into the TELLEFEN assembly only,
// with the members it calls: each table's CREATE and INSERT statements are written to
// <Data Source>/<table>.sql in place of the FoxPro .dbf files.
using System.IO;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; }

        internal string DataSource => Regex.Match(ConnectionString, @"Data Source=([^;]*)").Groups[1].Value.Trim();

        public void Open()
        {
            if (!Directory.Exists(DataSource))
                throw new InvalidOperationException("Invalid path or file name: " + DataSource);
        }

        public void Dispose() { }
    }

    public class OleDbCommand : IDisposable
    {
        private readonly OleDbConnection _Connection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            _Connection = connection;
        }

        public string CommandText { get; }

        public int ExecuteNonQuery()
        {
            var table = Regex.Match(CommandText, @"^\s*(?:CREATE\s+TABLE|INSERT\s+INTO)\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            if (table.Length == 0)
                throw new InvalidOperationException("Command contains unrecognized phrase/keyword.");
            File.AppendAllText(Path.Combine(_Connection.DataSource, table + ".sql"), CommandText + ";" + Environment.NewLine);
            return 1;
        }

        public void Dispose() { }
    }
}
