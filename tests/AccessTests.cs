/*
 * Checks the Access tab end to end. Each test writes a SQLite file with an .mdb name and loads it
 * through the browse handler, with the fixture's Answer as the chosen path. It then ticks columns
 * in the tree and runs the convert handler on the form's thread. Query reads either file straight
 * through Mono.Data.Sqlite, so results compare as plain strings. Load must come before Convert,
 * because Convert ticks the tree that the loaded database fills.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

namespace NikoshConverter.Tests
{
    /// <summary>
    /// Classes in the "form" collection run their tests one after another against the same fixture.
    /// </summary>
    [Collection("form")]
    public class AccessTests
    {
        private readonly FormFixture app;

        public AccessTests(FormFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// The connection has no FailIfMissing, so SQLite creates the file at a new path; Load
        /// relies on this to make the database and run its statements.
        /// </summary>
        private static List<string> Query(string mdb, string sql)
        {
            List<string> rows = new List<string>();
            using (SqliteConnection conn = new SqliteConnection("Data Source=" + mdb))
            {
                conn.Open();
                using (SqliteDataReader r = new SqliteCommand(sql, conn).ExecuteReader())
                    while (r.Read())
                        rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => r.GetName(i) + "=" + r.GetValue(i))));
            }
            return rows;
        }

        // A table with a primary key and one without, with Bijoy text columns and a number column.
        private const string Shop = "CREATE TABLE people (id INTEGER PRIMARY KEY, name TEXT(20), city TEXT, age INTEGER);" +
            "INSERT INTO people VALUES (1, 'Avgvi †mvbvi evsjv', 'evsjv‡`k', 30);" +
            "CREATE TABLE notes (body TEXT, n INTEGER); INSERT INTO notes VALUES ('wk¶v', 7); INSERT INTO notes VALUES ('Kg©x', 8)";

        /// <summary>
        /// A stand-in Access database made by sql; the tab shows it in the tree.
        /// </summary>
        private string Load(string sql)
        {
            // A random name in the temp folder gives each call a fresh database and leaves earlier
            // files alone.
            string mdb = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".mdb");
            Query(mdb, sql);
            app.Run(() =>
            {
                // Answer is set before the click, so the handler gets mdb as the file picked in
                // its dialog.
                app.Answer = mdb;
                app.Call("btn_browsemdb_Click", null, null);
            });
            return mdb;
        }

        private List<string> Convert(params string[] columns)
        {
            return app.Run(() =>
            {
                // Ticks only the named columns; with no names none are ticked, which the message
                // test relies on.
                FormFixture.Tick(app.Get<TreeView>("tree_db"), columns);
                app.Get<ComboBox>("cmbFontNamedb").Text = "SutonnyMJ";
                app.Get<CheckBox>("chk_opendb").Checked = false;
                // The list that Run returns holds the messages shown during the click; an empty
                // list means none were.
                app.Call("btn_convertaccess_Click", null, null);
            });
        }

        [Fact]
        public void TickedColumnsConvertInTheCopy()
        {
            // The second load replaces the first. The expected listing has no staff table, lists
            // tables by name (notes before people) and does not list people's key column id.
            Load("CREATE TABLE staff (name TEXT)");
            string mdb = Load(Shop);
            app.Run(() => Assert.Equal(new[] { "notes: body n", "people: name city age" },
                FormFixture.Listing(app.Get<TreeView>("tree_db"))));
            Assert.Empty(Convert("name", "city", "body"));

            // The copy keeps the name and adds _U, e.g. /tmp/abc.mdb gives /tmp/abc_U.mdb.
            string copy = Path.ChangeExtension(mdb, null) + "_U.mdb";
            // Ticked text columns come out as Unicode, while id, age and n keep their values. The
            // original's notes stay in Bijoy, so only the copy changes.
            Assert.Equal(new[] { "id=1|name=আমার সোনার বাংলা|city=বাংলাদেশ|age=30" }, Query(copy, "SELECT * FROM people"));
            Assert.Equal(new[] { "body=শিক্ষা|n=7", "body=কর্মী|n=8" }, Query(copy, "SELECT * FROM notes"));
            Assert.Equal(new[] { "body=wk¶v|n=7", "body=Kg©x|n=8" }, Query(mdb, "SELECT * FROM notes"));
        }

        [DllImport("libc")]
        private static extern int readlink(string path, byte[] buffer, int size);

        /// <summary>
        /// The files that this process holds open.
        /// </summary>
        private static IEnumerable<string> OpenFiles()
        {
            // readlink writes no terminating zero and returns the byte count, or -1 on failure.
            // Only n bytes are decoded, and entries that fail are skipped.
            byte[] buffer = new byte[4096];
            // On Linux, /proc/self/fd holds one link per descriptor this process has open.
            foreach (string fd in Directory.GetFiles("/proc/self/fd"))
            {
                int n = readlink(fd, buffer, buffer.Length);
                if (n > 0)
                    yield return Encoding.UTF8.GetString(buffer, 0, n);
            }
        }

        [Fact]
        public void NothingTickedOrNotAnMdbGivesItsMessage()
        {
            string mdb = Load(Shop);
            Assert.Contains("Please select atleast one column for conversion", Convert());
            // With nothing ticked, no _U copy may be left open by this process.
            Assert.DoesNotContain(Path.ChangeExtension(mdb, null) + "_U.mdb", OpenFiles());
            Assert.Contains("Not a valid db", app.Run(() =>
            {
                // The same path with a .txt extension must be refused with its message.
                app.Get<TextBox>("txt_mdbpath").Text = Path.ChangeExtension(mdb, ".txt");
                app.Call("btn_convertaccess_Click", null, null);
            }));
        }
    }
}
