/*
 * Drives the MySQL tab of the shared form against a real server. Each test creates a database with
 * a random name, fills it with Bijoy-encoded latin1 text and numbers, and calls the form's
 * connect, database-pick and convert handlers through FormFixture. The server is then queried
 * directly to check the stored values, column types and nullability, and the message boxes each
 * step shows are compared with their expected wording. Connection settings come from environment
 * variables, with local fallbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Xunit;

namespace NikoshConverter.Tests
{
    /// <summary>
    /// Works on the server that NIKOSH_MYSQL_HOST, _PORT, _USER and _PASSWORD name (.ci/run starts one).
    /// </summary>
    [Collection("form")]
    public class MySqlTests
    {
        /// <summary>
        /// Read once when the type loads; any unset variable falls back to a local server on the
        /// default MySQL port.
        /// </summary>
        private static readonly string Host = Setting("HOST", "127.0.0.1"), Port = Setting("PORT", "3306"), User = Setting("USER", "x"), Password = Setting("PASSWORD", "x");
        private readonly FormFixture app;

        public MySqlTests(FormFixture app)
        {
            this.app = app;
        }

        private static string Setting(string name, string fallback)
        {
            return Environment.GetEnvironmentVariable("NIKOSH_MYSQL_" + name) ?? fallback;
        }

        /// <summary>
        /// Opens a new connection for each call and returns every row as its fields joined by "|";
        /// DBNull becomes an empty string through ToString, and statements that return no rows give
        /// an empty list.
        /// </summary>
        private static List<string> Query(string database, string sql)
        {
            List<string> rows = new List<string>();
            using (MySqlConnection conn = new MySqlConnection("server=" + Host + ";port=" + Port + ";user id=" + User + ";password=" + Password + ";database=" + database))
            {
                conn.Open();
                using (MySqlDataReader r = new MySqlCommand(sql, conn).ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r.GetValue(i).ToString())));
            }
            return rows;
        }

        /// <summary>
        /// A database with a keyed and a keyless table of latin1 Bijoy text and numbers (and a point,
        /// which is not offered), loaded and picked in the tab.
        /// </summary>
        private string Load()
        {
            // GetRandomFileName gives an 8.3 name; dropping the dot leaves eleven lowercase
            // letters or digits, so the name is a plain identifier and each call gets its own
            // database.
            string db = "nikosh" + Path.GetRandomFileName().Replace(".", "");
            // Run through the mysql system database because the new database does not exist yet.
            Query("mysql", "CREATE DATABASE " + db);
            // people has a primary key and notes has none; notes also has a POINT column, and only
            // body and n of notes get values.
            Query(db, "CREATE TABLE people (id INT PRIMARY KEY, name VARCHAR(50) CHARACTER SET latin1, city TEXT CHARACTER SET latin1 NOT NULL, age INT);" +
                "INSERT INTO people VALUES (1, 'Avgvi †mvbvi evsjv', 'evsjv‡`k', 30);" +
                "CREATE TABLE notes (body VARCHAR(50) CHARACTER SET latin1, n INT, pos POINT); INSERT INTO notes (body, n) VALUES ('wk¶v', 7), ('Kg©x', 8)");
            List<string> messages = app.Run(() =>
            {
                app.Get<TextBox>("txt_mysqlhost").Text = Host;
                app.Get<TextBox>("txt_mysqlport").Text = Port;
                app.Get<TextBox>("txt_mysqluser").Text = User;
                app.Get<TextBox>("txt_mysqlpass").Text = Password;
                // Handlers are called directly with a null sender and null event arguments.
                app.Call("btn_loadmysql_Click", null, null);
                ComboBox databases = app.Get<ComboBox>("cmbmysqldb");
                databases.SelectedItem = db;
                // Setting SelectedItem in code does not raise SelectionChangeCommitted, so its
                // handler is called by hand.
                app.Call("cmbmysqldb_SelectionChangeCommitted", null, null);
            });
            // Exactly one message is expected: the connection success box; picking the database
            // must show none.
            Assert.Equal(new[] { "Connection Successful. Select source database from the drop down." }, messages);
            return db;
        }

        private List<string> Convert(params string[] columns)
        {
            return app.Run(() =>
            {
                FormFixture.Tick(app.Get<TreeView>("tree_mysql"), columns);
                app.Get<ComboBox>("cmbFontNamemysql").Text = "SutonnyMJ";
                app.Call("btn_convertmysql_Click", null, null);
            });
        }

        [Fact]
        public void TickedColumnsBecomeUnicodeLongtext()
        {
            string db = Load();
            // Tables are listed in name order with notes first; people's key column id and the
            // notes POINT column pos are not offered.
            app.Run(() => Assert.Equal(new[] { "notes: body n", "people: name city age" },
                FormFixture.Listing(app.Get<TreeView>("tree_mysql"))));
            // Only the three text columns are ticked; the numeric columns age and n are left out.
            Assert.Equal(new[] { "Conversion Complete!" }, Convert("name", "city", "body"));

            // The keyed row keeps its id and age while both text columns now hold Unicode text.
            Assert.Equal(new[] { "1|আমার সোনার বাংলা|বাংলাদেশ|30" }, Query(db, "SELECT * FROM people"));
            // The keyless table is converted as well, with both rows still in insert order.
            Assert.Equal(new[] { "শিক্ষা|7", "কর্মী|8" }, Query(db, "SELECT body, n FROM notes"));
            // Only the first three SHOW COLUMNS fields are compared (name, type, Null): converted
            // columns become longtext and city keeps NOT NULL.
            Assert.Equal(new[] { "id|int(11)|NO", "name|longtext|YES", "city|longtext|NO", "age|int(11)|YES" }, Query(db, "SHOW COLUMNS FROM people").Select(c => string.Join("|", c.Split('|').Take(3))));
            // pos keeps its point type even though the table's text column changed.
            Assert.Equal(new[] { "body|longtext|YES", "n|int(11)|YES", "pos|point|YES" }, Query(db, "SHOW COLUMNS FROM notes").Select(c => string.Join("|", c.Split('|').Take(3))));
        }

        [Fact]
        public void WrongPasswordOrNothingTickedGivesItsMessage()
        {
            Load();
            // Calling Convert with no names unticks every column.
            Assert.Equal(new[] { "Please select atleast one column for conversion" }, Convert());
            List<string> messages = app.Run(() =>
            {
                app.Get<TextBox>("txt_mysqlpass").Text = "wrong";
                app.Call("btn_loadmysql_Click", null, null);
            });
            // Only the start of the message is checked.
            Assert.StartsWith("Error connecting to Server.", messages.Single());
        }
    }
}
