// Stand-in for System.Data.OleDb with the Jet engine (Mono's OleDb throws NotImplementedException, and no Jet
// engine exists here): an Access database ".mdb" is a SQLite file, read and written through Mono.Data.Sqlite.
// It runs the Jet SQL and DDL that the program sends, with only the members that the program calls.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = Guid.NewGuid();
        public static readonly Guid Columns = Guid.NewGuid();
        public static readonly Guid Primary_Keys = Guid.NewGuid();
    }

    public class OleDbConnection
    {
        internal readonly SqliteConnection inner;

        /// <summary>
        /// Takes the Data Source of an OLE DB connection string; the other keys are Jet's.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            string file = Regex.Match(connectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value.Trim();
            inner = new SqliteConnection("Data Source=" + file + ";FailIfMissing=True");
        }

        public void Open()
        {
            inner.Open();
        }

        public void Close()
        {
            inner.Close();
        }

        /// <summary>
        /// Tables: the user tables, TABLE_NAME at index 2. Columns and Primary_Keys of the table
        /// restrictions[2] names: COLUMN_NAME at index 3, with ORDINAL_POSITION.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable result = new DataTable();
            foreach (string name in new[] { "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", schema == OleDbSchemaGuid.Tables ? "TABLE_TYPE" : "COLUMN_NAME" })
                result.Columns.Add(name);
            result.Columns.Add("ORDINAL_POSITION", typeof(long));
            if (schema == OleDbSchemaGuid.Tables)
            {
                using (SqliteDataReader r = new SqliteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite%' ORDER BY name", inner).ExecuteReader())
                    while (r.Read())
                        result.Rows.Add(null, null, r.GetString(0), "TABLE", 0);
                return result;
            }
            foreach (OleDbCommand.Column c in OleDbCommand.Columns(inner, (string)restrictions[2]))
                if (schema == OleDbSchemaGuid.Columns || c.Key)
                    result.Rows.Add(null, null, restrictions[2], c.Name, c.Ordinal);
            return result;
        }
    }

    public class OleDbParameterCollection : List<object>
    {
        /// <summary>
        /// Parameters are bound by position to the ? markers; the name is not used.
        /// </summary>
        public void AddWithValue(string name, object value)
        {
            Add(value);
        }
    }

    public class OleDbCommand
    {
        internal class Column
        {
            public string Name, Definition;
            public bool Key;
            public long Ordinal;
        }

        public OleDbCommand()
        {
            Parameters = new OleDbParameterCollection();
        }

        public OleDbCommand(string commandText, OleDbConnection connection) : this()
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public OleDbConnection Connection { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        /// <summary>
        /// Jet's len() is SQLite's length(); [names] and ? parameters are SQLite's too.
        /// </summary>
        internal SqliteCommand ToSqlite()
        {
            SqliteCommand command = new SqliteCommand(Regex.Replace(CommandText, @"\blen\(", "length(", RegexOptions.IgnoreCase), Connection.inner);
            foreach (object value in Parameters)
                command.Parameters.Add(new SqliteParameter { Value = value });
            return command;
        }

        /// <summary>
        /// SQLite cannot change a column's type, add a key column or drop one in place, so this
        /// Jet DDL makes the table again with the new columns and copies the rows.
        /// </summary>
        public int ExecuteNonQuery()
        {
            Match m = Regex.Match(CommandText, @"^ALTER TABLE \[(.+)\] ALTER \[(.+)\] (\w+)$", RegexOptions.IgnoreCase);
            if (m.Success)
                return Rebuild(m.Groups[1].Value, cols => cols.Find(c => c.Name.Equals(m.Groups[2].Value, StringComparison.OrdinalIgnoreCase)).Definition = m.Groups[3].Value.Equals("Memo", StringComparison.OrdinalIgnoreCase) ? "TEXT" : m.Groups[3].Value);
            m = Regex.Match(CommandText, @"^ALTER TABLE \[(.+)\] add column (\w+) AutoIncrement CONSTRAINT \w+ PRIMARY KEY$", RegexOptions.IgnoreCase);
            if (m.Success)
                return Rebuild(m.Groups[1].Value, cols => cols.Add(new Column { Name = m.Groups[2].Value, Definition = "INTEGER PRIMARY KEY AUTOINCREMENT" }));
            m = Regex.Match(CommandText, @"^ALTER TABLE \[(.+)\] drop column \[?(\w+)\]?$", RegexOptions.IgnoreCase);
            if (m.Success)
                return Rebuild(m.Groups[1].Value, cols => cols.RemoveAll(c => c.Name.Equals(m.Groups[2].Value, StringComparison.OrdinalIgnoreCase)));
            // The key of an AutoIncrement column that was added above is part of its column: it
            // goes when the column is dropped.
            if (Regex.IsMatch(CommandText, @"^DROP INDEX \w+ ON ", RegexOptions.IgnoreCase))
                return 0;
            return ToSqlite().ExecuteNonQuery();
        }

        internal static List<Column> Columns(SqliteConnection connection, string table)
        {
            List<Column> cols = new List<Column>();
            using (SqliteDataReader r = new SqliteCommand("PRAGMA table_info(" + Quote(table) + ")", connection).ExecuteReader())
                while (r.Read())
                    cols.Add(new Column { Name = r.GetString(1), Definition = r.GetString(2) + (r.GetInt64(3) != 0 ? " NOT NULL" : "") + (r.IsDBNull(4) ? "" : " DEFAULT " + r.GetString(4)), Key = r.GetInt64(5) > 0, Ordinal = r.GetInt64(0) + 1 });
            return cols;
        }

        private int Rebuild(string table, Action<List<Column>> change)
        {
            List<Column> cols = Columns(Connection.inner, table);
            List<string> old = cols.ConvertAll(c => Quote(c.Name));
            change(cols);
            List<string> kept = cols.ConvertAll(c => Quote(c.Name)).FindAll(old.Contains);
            List<string> keys = cols.FindAll(c => c.Key).ConvertAll(c => Quote(c.Name));
            string definitions = string.Join(", ", cols.ConvertAll(c => Quote(c.Name) + " " + c.Definition)) + (keys.Count > 0 ? ", PRIMARY KEY (" + string.Join(", ", keys) + ")" : "");
            using (SqliteTransaction transaction = Connection.inner.BeginTransaction())
            {
                foreach (string sql in new[] {
                    "CREATE TABLE nikosh_rebuild (" + definitions + ")",
                    "INSERT INTO nikosh_rebuild (" + string.Join(", ", kept) + ") SELECT " + string.Join(", ", kept) + " FROM " + Quote(table),
                    "DROP TABLE " + Quote(table),
                    "ALTER TABLE nikosh_rebuild RENAME TO " + Quote(table) })
                    new SqliteCommand(sql, Connection.inner, transaction).ExecuteNonQuery();
                transaction.Commit();
            }
            return 0;
        }

        private static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }

    public class OleDbDataAdapter
    {
        private SqliteDataAdapter inner;
        internal bool buildCommands;

        public OleDbDataAdapter()
        {
            MissingSchemaAction = MissingSchemaAction.Add;
        }

        public OleDbDataAdapter(OleDbCommand selectCommand) : this()
        {
            SelectCommand = selectCommand;
        }

        public OleDbCommand SelectCommand { get; set; }

        public MissingSchemaAction MissingSchemaAction { get; set; }

        private SqliteDataAdapter Inner()
        {
            inner = new SqliteDataAdapter(SelectCommand.ToSqlite());
            inner.MissingSchemaAction = MissingSchemaAction;
            if (buildCommands)
                new SqliteCommandBuilder(inner);
            return inner;
        }

        public int Fill(DataTable table)
        {
            return Inner().Fill(table);
        }

        public int Fill(DataSet data, string srcTable)
        {
            return Inner().Fill(data, srcTable);
        }

        /// <summary>
        /// Writes the changed rows back through the commands that the builder makes from the
        /// last Fill's key.
        /// </summary>
        public int Update(DataTable table)
        {
            return inner.Update(table);
        }
    }

    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter)
        {
            adapter.buildCommands = true;
        }
    }
}
