/*
 * Converts the text in chosen database columns, either in a copy of an Access .mdb file or
 * directly in a MySQL database. The user ticks columns in a tree that has one root node per table
 * and one child node per column. Each ticked column is first widened to a long text type. The
 * table is then read into a DataTable, each ticked cell is passed through convert_to_bangla using
 * the tables chosen by the selected font, and the rows are written back. Writing back needs a
 * primary key, so a table without one gets a temporary auto-increment key column, which is dropped
 * after the update. For MySQL, loading the server and then picking a database fills tree_mysql and
 * tablefieldnull, and the convert click depends on both. The drag-drop handlers fill path boxes
 * from dropped files or folders.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;

using System.Data.OleDb;

using System.IO;
using Aspose.Words;
using System.Diagnostics;

using MySql.Data.MySqlClient;


namespace NikoshConverter
{
    public partial class frm_main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Works on a copy, so the source file is never altered: picking C:\data\shop.mdb writes
        /// C:\data\shop_U.mdb. The button stays disabled for the whole run and is re-enabled in the
        /// finally block, even after an early return or an exception.
        /// </summary>
        private void btn_convertaccess_Click(object sender, EventArgs e)
        {
            // Declared outside the try so the finally block can close it whatever path the method
            // leaves by.
            OleDbConnection conn = null;
            try
            {
                btn_convertaccess.Enabled = false;
                status_txt.Text = "Initializing...";
                // Lets the status label repaint before the blocking file and database work starts.
                Application.DoEvents();

                string filepath = txt_mdbpath.Text;

                string filename_no_ext = Path.GetFileNameWithoutExtension(filepath);
                string filename_ext = Path.GetExtension(filepath);
                string filename_path = Path.GetDirectoryName(filepath);

                string new_filepath = filename_path + "\\" + filename_no_ext + "_U" + filename_ext;

                // Both checks run before anything touches the disk, so a rejected request leaves
                // no copy behind.
                if (cmbFontNamedb.Text == "")
                {
                    MessageBox.Show("Please select font name");
                    return;
                }

                // Path.GetExtension keeps the dot and the comparison is case-sensitive, so "a.mdb"
                // passes but "a.MDB" is rejected.
                if (filename_ext != ".mdb")
                {
                    MessageBox.Show("Not a valid db");
                    return;
                }

                // check if exists and delete if found
                if (File.Exists(new_filepath))
                {
                    // Removes any output from an earlier run, because File.Copy without the
                    // overwrite flag throws when the target already exists.
                    File.Delete(new_filepath);
                }

                // copy
                File.Copy(filepath, new_filepath);

                // fontnames maps a lowercased font name to a conversion key. That key selects the
                // matching entry from each conversion_list_* table when the cells are converted.
                string conversion = (string)fontnames[cmbFontNamedb.Text.ToLower()];

                // init connection
                connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + new_filepath;
                // The connection opens the copy, never the source, so every ALTER and update below
                // lands in the _U file.
                conn = new OleDbConnection(connectionString);

                conn.Open();

                // One command object is reused for every schema statement on this connection; only
                // its CommandText changes.
                OleDbCommand testmodify = new OleDbCommand();
                testmodify.Connection = conn;

                int converted_auto = 0;
                int tablecount = 0;

                // First pass counts only the tables that have at least one ticked column, for the
                // "Table i of n" text. The break makes each table count once: with columns ticked
                // twice in A, none in B and once in C, tablecount is 2.
                for (int tablec = 0; tablec < tree_db.Nodes.Count; tablec++)
                {
                    TreeNode root = tree_db.Nodes[tablec];

                    for (int fld = 0; fld < root.Nodes.Count; fld++)
                    {
                        if (root.Nodes[fld].Checked)
                        {
                            tablecount += 1;
                            break;
                        }
                    }
                }

                // Counts from 1 and only advances on converted tables, so it matches tablecount.
                int table_i = 1;

                for (int tablec = 0; tablec < tree_db.Nodes.Count; tablec++)
                {
                    TreeNode root = tree_db.Nodes[tablec];

                    bool convert = false;

                    for (int fld = 0; fld < root.Nodes.Count; fld++)
                    {
                        if (root.Nodes[fld].Checked)
                        {

                            // Each ticked column is changed to Memo before its rows are rewritten,
                            // so the converted text is not held to the column's former type or
                            // length.
                            string command = "ALTER TABLE " + quote_access(root.Text) + " ALTER " + quote_access(root.Nodes[fld].Text) + " Memo";
                            
                            convert = true;

                            // Counts altered columns across all tables; it stays zero only when
                            // nothing in the tree was ticked.
                            converted_auto += 1;

                            testmodify.CommandText = command;
                            testmodify.ExecuteNonQuery();
                        }
                        
                    }

                    if (convert == true)
                    {
                        status_txt.Text = "Start Pre Converting...";
                        Application.DoEvents();

                        OleDbDataAdapter mydata = new OleDbDataAdapter();
                        OleDbCommand cmd = new OleDbCommand("SELECT * from " + quote_access(root.Text), conn);

                        mydata.SelectCommand = cmd;
                        // The command builder derives the UPDATE statement used by mydata.Update
                        // from the SELECT. That generated update needs a primary key to find each
                        // row.
                        OleDbCommandBuilder cb = new OleDbCommandBuilder(mydata);

                        DataSet dbData = new DataSet(root.Text);
                        // AddWithKey copies the table's primary key into the DataTable schema, so
                        // PrimaryKey is empty exactly when the table has no key.
                        mydata.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        mydata.Fill(dbData, root.Text);

                        DataTable table_inst = dbData.Tables[0];

                        // Tells the cleanup after the update whether the temporary key column has
                        // to be removed.
                        bool primaryadded = false;

                        // important for update
                        if (table_inst.PrimaryKey.Length == 0)
                        {
                            // readd fill
                            dbData = new DataSet(root.Text);

                            // An AutoIncrement column numbers every existing row, which gives the
                            // update a key to match on. The table is then filled again into a
                            // fresh DataSet so the DataTable contains the new column and its key.
                            string command = "ALTER TABLE " + quote_access(root.Text) + " add column nikosh_aid AutoIncrement CONSTRAINT pk_nikosh PRIMARY KEY";

                            testmodify.CommandText = command;
                            testmodify.ExecuteNonQuery();

                            mydata.Fill(dbData, root.Text);
                            table_inst = dbData.Tables[0];

                            primaryadded = true;
                        }

                        // The bar runs over the rows of the current table and restarts for each
                        // table.
                        status_pbarconv.Minimum = 0;
                        status_pbarconv.Value = 0;
                        status_pbarconv.Maximum = table_inst.Rows.Count;
                        status_pbarconv.Step = 1;

                        // Rows change only in memory here; nothing reaches the file until
                        // mydata.Update runs after the loop.
                        foreach (DataRow row in table_inst.Rows)
                        {
                            for (int fld = 0; fld < root.Nodes.Count; fld++)
                            {
                                if (root.Nodes[fld].Checked)
                                {

                                    // Each ticked cell's text is passed to convert_to_bangla with
                                    // the seven tables picked by the conversion key and a final 0.
                                    // A DBNull cell gives "" through ToString. Assigning the
                                    // returned string marks the row as modified, so Update will
                                    // write it.
                                    row[root.Nodes[fld].Text] = convert_to_bangla(row[root.Nodes[fld].Text].ToString(), (Hashtable)conversion_list_ansi[conversion], (Hashtable)conversion_list_unicode[conversion], (Hashtable)conversion_list_ansi_charmap[conversion], (Hashtable)conversion_list_unicode_charmap[conversion], (Hashtable)conversion_list_prefix[conversion], (Hashtable)conversion_list_postfix[conversion], (ArrayList)conversion_find_occurance[conversion], 0);
                                   
                                }

                            }

                            // One step a row, as the maximum counts rows.
                            status_txt.Text = "Processing Table " + table_i + " of  " + tablecount;
                            status_pbarconv.PerformStep();

                            // Value divided by the row count as a float, times 100, truncated: 7
                            // of 9 rows gives 77.77, shown as 77%. A table with no rows never
                            // enters this loop, so nothing is divided by zero.
                            status_progpercent.Text = (int)((status_pbarconv.Value / ((float)table_inst.Rows.Count)) * 100) + "%";

                            Application.DoEvents();
                            
                        }

                        table_i += 1;
                        Application.DoEvents();
                        
                        status_txt.Text = "Wait Updating Table...";
                        // Writes back every modified row with the builder's command, matching rows
                        // on the primary key.
                        mydata.Update(table_inst);

                        if (primaryadded)
                        {

                            // The temporary key is removed in two steps: first its index
                            // pk_nikosh, then the nikosh_aid column the index covers. Apart from
                            // the Memo columns, this returns the table to the shape it had before
                            // the run.
                            string command = "DROP INDEX pk_nikosh ON " + quote_access(root.Text);

                            testmodify.CommandText = command;
                            testmodify.ExecuteNonQuery();

                            command = "ALTER TABLE " + quote_access(root.Text) + " drop column nikosh_aid";

                            testmodify.CommandText = command;
                            testmodify.ExecuteNonQuery();
                        }
                    }

                    // table_i has already moved past the finished table, so table_i - 1 is the
                    // number of tables converted so far.
                    status_txt.Text = "Processing Table " + (table_i - 1).ToString() + " of  " + tablecount;
                }

                // With nothing ticked, no column was altered, but the copy made above stays on
                // disk; the finally block closes the connection.
                if (converted_auto == 0)
                {
                    MessageBox.Show("Please select atleast one column for conversion");
                    return;
                }

                // Closes the connection before the file is opened in its default program, so this
                // process no longer holds the file open.
                conn.Close();

                if (chk_opendb.Checked)
                {
                    Process.Start(new_filepath);
                }


            }
            catch (Exception er)
            {
                // Any failure in copying, altering or updating ends up here. Tables already
                // updated stay converted in the copy, because each table's Update is written as
                // soon as that table is done.
                MessageBox.Show(er.Message ?? "");
            }
            finally
            {
                // The early return and a failure close the copy too.
                if (conn != null)
                    conn.Close();
                btn_convertaccess.Enabled = true;
            }
        }

        /// <summary>
        /// Wraps a table or column name in square brackets so names with spaces or reserved words
        /// still parse: Order Details becomes [Order Details].
        /// </summary>
        private string quote_access(string name)
        {
            return "[" + name + "]";
        }

        private string quote_mysql(string name)
        {
            // Wraps a name in backticks and doubles any backtick inside it, so a`b becomes `a``b`.
            return "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>
        /// Ticking or unticking a table node sets all its column nodes to the same state. Setting a
        /// child raises this event again for that child, but a column node has no children, so that
        /// nested call does nothing.
        /// </summary>
        private void tree_db_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeNode RootNode = e.Node;
            bool Checked = RootNode.Checked;

            for (int fld = 0; fld < RootNode.Nodes.Count; fld++)
            {
                RootNode.Nodes[fld].Checked = Checked;
            }
        }

        private void btn_loadmysql_Click(object sender, EventArgs e)
        {
            // No database is named here, because this connection only lists the databases on the
            // server.
            connectionString = "server=" + txt_mysqlhost.Text + ";port=" + txt_mysqlport.Text + ";user id=" + txt_mysqluser.Text + "; password=" + txt_mysqlpass.Text + "; pooling=false";

            // Created outside the try so the Close after the catch blocks runs on success and on
            // failure alike.
            MySqlConnection conn = new MySqlConnection(connectionString);
            try
            {
                conn.Open();
                string command = "SHOW DATABASES";

                MySqlCommand dbcmd = new MySqlCommand(command, conn);
                MySqlDataReader reader = dbcmd.ExecuteReader();

                cmbmysqldb.Items.Clear();

                while (reader.Read())
                {
                    if (!reader.IsDBNull(0))
                    {
                        // NULL names are skipped; each listed name becomes a choice in cmbmysqldb,
                        // which drives the table tree.
                        cmbmysqldb.Items.Add(reader.GetValue(0));
                    }
                }

                reader.Close();

                MessageBox.Show("Connection Successful. Select source database from the drop down.");
            }
            catch (MySqlException ex)
            {
                MessageBox.Show("Error connecting to Server. " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error. " + ex.Message);
            }

            conn.Close();
        }

        /// <summary>
        /// Uses two connections because a MySQL connection cannot run another command while a
        /// reader is open on it. conn walks SHOW TABLES, and conn2 runs SHOW COLUMNS for each table
        /// during that walk.
        /// </summary>
        private void cmbmysqldb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Allow Zero Datetime lets rows holding zero dates be read without an error. The same
            // connection settings are used again in the convert click.
            connectionString = "server=" + txt_mysqlhost.Text + ";port=" + txt_mysqlport.Text + ";user id=" + txt_mysqluser.Text + "; password=" + txt_mysqlpass.Text + "; database=" + cmbmysqldb.Text + "; pooling=false; Allow Zero Datetime=True;";

            MySqlConnection conn = new MySqlConnection(connectionString);
            MySqlConnection conn2 = new MySqlConnection(connectionString);

            try
            {
                conn.Open();
                conn2.Open();

                // Both are cleared together so that the tree and the nullability table always
                // describe the database just chosen.
                tablefieldnull.Clear();
                tree_mysql.Nodes.Clear();
                
                string command2 = "SHOW TABLES";

                MySqlCommand dbcmd2 = new MySqlCommand(command2, conn);

                MySqlDataReader reader2 = dbcmd2.ExecuteReader();

                while (reader2.Read())
                {
                    if (!reader2.IsDBNull(0))
                    {
                        // Maps each offered column's name to the Null field from SHOW COLUMNS
                        // ("YES" or "NO"). The convert step reads it to keep the column's
                        // nullability.
                        System.Collections.Hashtable fieldnull = new System.Collections.Hashtable();

                        TreeNode node = tree_mysql.Nodes.Add((string)reader2.GetValue(0));

                        // SHOW COLUMNS returns Field, Type, Null, Key, Default and Extra in that
                        // order, which is what the indexes below read.
                        string command3 = "SHOW COLUMNS IN " + quote_mysql(reader2.GetValue(0).ToString());
                        MySqlCommand dbcmd3 = new MySqlCommand(command3, conn2);

                        MySqlDataReader reader3 = dbcmd3.ExecuteReader();

                        while (reader3.Read())
                        {

                            string column = reader3.GetString(0);
                            string type = reader3.GetString(1);

                            string nullable = reader3.GetString(2);
                            string key = reader3.GetString(3);

                            string extra = reader3.GetString(5);

                            // Only columns that are not a primary key ("PRI") and not the first
                            // column of a non-unique index ("MUL"), and whose type
                            // isvalidmysqltype accepts, are offered. So `id int` with key PRI is
                            // hidden, `name varchar(50)` with an empty key is shown, and a
                            // datetime column is hidden.
                            if (!(key.Equals("PRI") || key.Equals("MUL")) && isvalidmysqltype(type))
                            {
                                node.Nodes.Add(column);
                                fieldnull.Add(column,nullable);
                            }

                        }

                        // Keyed by table name, the same text as the root node, which is how the
                        // convert step finds a table's column map.
                        tablefieldnull.Add((string)reader2.GetValue(0), fieldnull);

                        reader3.Close();
                    }

                }

                // Check boxes are turned on after the tree is filled, then every table is expanded
                // to show its columns.
                tree_mysql.CheckBoxes = true;
                tree_mysql.ExpandAll();

                reader2.Close();

            }
            catch (MySqlException ex)
            {
                MessageBox.Show("Error connecting to Server. " + ex.Message);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show("Error. " + ex.Message);
            }

            conn.Close();
            conn2.Close();
        }

        /// <summary>
        /// Same cascade as the Access tree: a table node's checked state is copied to each of its
        /// column nodes.
        /// </summary>
        private void tree_mysql_AfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeNode RootNode = e.Node;
            bool Checked = RootNode.Checked;

            for (int fld = 0; fld < RootNode.Nodes.Count; fld++)
            {
                RootNode.Nodes[fld].Checked = Checked;
            }
        }

        /// <summary>
        /// Matches the type's name, before any "(" or space, so "int(11) unsigned" passes as "int"
        /// and "varchar(255)" as "varchar", but "point" does not pass as "int". Returns false for
        /// any other name.
        /// </summary>
        private bool isvalidmysqltype(string type)
        {
            // Covers whole-number, decimal and character or text types. Dates, binaries, enums and
            // other types are never offered for conversion.
            string[] types = new string[] {
                "int",
                "tinyint",
                "smallint",
                "mediumint",
                "bigint",
                "decimal",
                "float",
                "double",
                "char",
                "varchar",
                "tinytext",
                "text",
                "mediumtext",
                "longtext"
            };

            foreach (var item in types)
            {
                if (type.Split('(', ' ')[0] == item)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Follows the same steps as the Access conversion but changes the live database in place,
        /// with no copy. A successful run ends with a completion message.
        /// </summary>
        private void btn_convertmysql_Click(object sender, EventArgs e)
        {
            MySqlConnection conn = null;
            try
            {
                btn_convertmysql.Enabled = false;
                status_txt.Text = "Initializing...";
                Application.DoEvents();

                if (cmbFontNamemysql.Text == "")
                {
                    MessageBox.Show("Please select font name");
                    return;
                }

                // Looks up the conversion key from the lowercased font name, as in the Access
                // path.
                string conversion = (string)fontnames[cmbFontNamemysql.Text.ToLower()];

                connectionString = "server=" + txt_mysqlhost.Text + ";port=" + txt_mysqlport.Text + ";user id=" + txt_mysqluser.Text + "; password=" + txt_mysqlpass.Text + "; database=" + cmbmysqldb.Text + "; pooling=false; Allow Zero Datetime=True;";
                conn = new MySqlConnection(connectionString);

                conn.Open();

                MySqlCommand testmodify = new MySqlCommand();
                testmodify.Connection = conn;

                int converted_auto = 0;
                int tablecount = 0;

                // Counts only tables with a ticked column; the break counts each table once.
                for (int tablec = 0; tablec < tree_mysql.Nodes.Count; tablec++)
                {
                    TreeNode root = tree_mysql.Nodes[tablec];

                    for (int fld = 0; fld < root.Nodes.Count; fld++)
                    {
                        if (root.Nodes[fld].Checked)
                        {
                            tablecount += 1;
                            break;
                        }
                    }
                }

                int table_i = 1;

                for (int tablec = 0; tablec < tree_mysql.Nodes.Count; tablec++)
                {
                    TreeNode root = tree_mysql.Nodes[tablec];

                    bool convert = false;

                    for (int fld = 0; fld < root.Nodes.Count; fld++)
                    {
                        if (root.Nodes[fld].Checked)
                        {
                            string command = "ALTER TABLE " + quote_mysql(root.Text) + " CHANGE " + quote_mysql(root.Nodes[fld].Text) + " " + quote_mysql(root.Nodes[fld].Text) + " longtext character set utf8 collate utf8_general_ci NOT NULL";

                            // The nullability recorded when the database was picked decides the
                            // new definition: a varchar(100) with Null "YES" becomes utf8 longtext
                            // NULL, and one with "NO" becomes longtext NOT NULL. This map exists
                            // only if a database was picked in this session.
                            Hashtable fieldnull = (Hashtable)tablefieldnull[root.Text];

                            if ((string)fieldnull[root.Nodes[fld].Text] == "YES")
                            {
                                command = "ALTER TABLE " + quote_mysql(root.Text) + " CHANGE " + quote_mysql(root.Nodes[fld].Text) + " " + quote_mysql(root.Nodes[fld].Text) + " longtext character set utf8 collate utf8_general_ci NULL";
                            }
                            else
                            {
                                command = "ALTER TABLE " + quote_mysql(root.Text) + " CHANGE " + quote_mysql(root.Nodes[fld].Text) + " " + quote_mysql(root.Nodes[fld].Text) + " longtext character set utf8 collate utf8_general_ci NOT NULL";
                            }

                            convert = true;

                            converted_auto += 1;

                            testmodify.CommandText = command;
                            testmodify.ExecuteNonQuery();
                        }

                    }

                    if (convert == true)
                    {

                        status_txt.Text = "Initializing...";
                        Application.DoEvents();

                        MySqlDataAdapter mydata = new MySqlDataAdapter();
                        MySqlCommand cmd = new MySqlCommand("SELECT * from " + quote_mysql(root.Text), conn);

                        mydata.SelectCommand = cmd;
                        MySqlCommandBuilder cb = new MySqlCommandBuilder(mydata);

                        DataSet dbData = new DataSet(root.Text);
                        // AddWithKey loads the table's primary key into the schema, so an empty
                        // PrimaryKey means the table has none.
                        mydata.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                        mydata.Fill(dbData, root.Text);

                        DataTable table_inst = dbData.Tables[0];

                        bool primaryadded = false;

                        // important for update
                        if (table_inst.PrimaryKey.Length == 0)
                        {
                            // readd fill
                            dbData = new DataSet(root.Text);

                            // An AUTO_INCREMENT BIGINT primary key numbers every existing row, so
                            // the command builder has a key to update by. The table is then filled
                            // into a fresh DataSet so the DataTable includes it.
                            string command = "ALTER TABLE " + quote_mysql(root.Text) + " ADD nikosh_aid BIGINT(20) NOT NULL AUTO_INCREMENT PRIMARY KEY";

                            testmodify.CommandText = command;
                            testmodify.ExecuteNonQuery();

                            mydata.Fill(dbData, root.Text);
                            table_inst = dbData.Tables[0];

                            primaryadded = true;
                        }

                        status_pbarconv.Minimum = 0;
                        status_pbarconv.Value = 0;
                        status_pbarconv.Maximum = table_inst.Rows.Count;
                        status_pbarconv.Step = 1;

                        foreach (DataRow row in table_inst.Rows)
                        {
                            for (int fld = 0; fld < root.Nodes.Count; fld++)
                            {
                                if (root.Nodes[fld].Checked)
                                {

                                    row[root.Nodes[fld].Text] = convert_to_bangla(row[root.Nodes[fld].Text].ToString(), (Hashtable)conversion_list_ansi[conversion], (Hashtable)conversion_list_unicode[conversion], (Hashtable)conversion_list_ansi_charmap[conversion], (Hashtable)conversion_list_unicode_charmap[conversion], (Hashtable)conversion_list_prefix[conversion], (Hashtable)conversion_list_postfix[conversion], (ArrayList)conversion_find_occurance[conversion], 0);
                                    
                                }

                            }

                            status_txt.Text = "Processing Table " + table_i + " of  " + tablecount;
                            status_pbarconv.PerformStep();

                            // Same truncated percentage as the Access path: 3 of 8 rows gives 37%.
                            status_progpercent.Text = (int)((status_pbarconv.Value / ((float)table_inst.Rows.Count)) * 100) + "%";

                            Application.DoEvents();
                            
                        }

                        table_i += 1;
                        Application.DoEvents();

                        status_txt.Text = "Updating Table...";
                        // Sends back every modified row with the command the builder generated,
                        // matched on the key.
                        mydata.Update(table_inst);

                        if (primaryadded)
                        {
                            // drop it now, not needed
                            string command = "ALTER TABLE " + quote_mysql(root.Text) + " DROP nikosh_aid";

                            testmodify.CommandText = command;
                            testmodify.ExecuteNonQuery();
                        }

                    }

                    status_txt.Text = "Processing Table " + (table_i - 1).ToString() + " of  " + tablecount;
                }

                // Reached only when no column was ticked in any table, in which case no ALTER was
                // run.
                if (converted_auto == 0)
                {
                    MessageBox.Show("Please select atleast one column for conversion");
                    return;
                }

                conn.Close();
                MessageBox.Show("Conversion Complete!");
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message ?? "");
            }
            finally
            {
                if (conn != null)
                    conn.Close();
                btn_convertmysql.Enabled = true;
            }

        }
        #region drag drop support

        /// <summary>
        /// Takes dropped paths that are files ending in .doc or .docx and puts one in txt_docpath;
        /// if several match, the last one wins. A path that no longer exists makes GetAttributes
        /// throw, which stops the loop and shows the message.
        /// </summary>
        private void txt_docpath_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                foreach (string path in files)
                {
                    // test if file or directory

                    FileAttributes attr = File.GetAttributes(path);
                    if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        // The extension is taken from the last dot to the end, dot included:
                        // C:\r\a.docx gives .docx. For C:\v1.2\readme it gives .2\readme, which
                        // matches nothing.
                        int dotlocation = path.LastIndexOf(".");

                        if (dotlocation == -1)
                            continue;

                        string extension = path.Substring(dotlocation, path.Length - dotlocation);

                        // Case-sensitive, so A.DOC is ignored.
                        if (extension == ".doc" || extension == ".docx")
                        {
                            txt_docpath.Text = path;
                        }
                    }
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Shows the copy cursor only for file drops; for anything else the effect is None, so no
        /// drop reaches the DragDrop handler.
        /// </summary>
        private void txt_docpath_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Same as the document handler, but only .xls or .xlsx paths fill txt_excelpath.
        /// </summary>
        private void txt_excelpath_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                foreach (string path in files)
                {
                    // test if file or directory

                    FileAttributes attr = File.GetAttributes(path);
                    if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        int dotlocation = path.LastIndexOf(".");

                        if (dotlocation == -1)
                            continue;

                        string extension = path.Substring(dotlocation, path.Length - dotlocation);

                        if (extension == ".xls" || extension == ".xlsx")
                        {
                            txt_excelpath.Text = path;
                        }
                    }
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        private void txt_excelpath_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Same pattern, but only .ppt paths are taken.
        /// </summary>
        private void txt_pptpath_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                foreach (string path in files)
                {
                    // test if file or directory

                    FileAttributes attr = File.GetAttributes(path);
                    if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        int dotlocation = path.LastIndexOf(".");

                        if (dotlocation == -1)
                            continue;

                        string extension = path.Substring(dotlocation, path.Length - dotlocation);

                        if (extension == ".ppt")
                        {
                            txt_pptpath.Text = path;
                        }
                    }
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        private void txt_pptpath_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Here only folders are taken and dropped files are ignored; if several folders are
        /// dropped, the last one fills txt_docpathi.
        /// </summary>
        private void txt_docpathi_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                foreach (string path in files)
                {
                    // test if file or directory

                    FileAttributes attr = File.GetAttributes(path);
                    if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        txt_docpathi.Text = path;
                    }
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        private void txt_docpathi_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Fills txt_mdbpath from a dropped .mdb or .mdbx path; the extension match is
        /// case-sensitive.
        /// </summary>
        private void txt_mdbpath_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);

                foreach (string path in files)
                {
                    // test if file or directory

                    FileAttributes attr = File.GetAttributes(path);
                    if ((attr & FileAttributes.Directory) != FileAttributes.Directory)
                    {
                        int dotlocation = path.LastIndexOf(".");

                        if (dotlocation == -1)
                            continue;

                        string extension = path.Substring(dotlocation, path.Length - dotlocation);

                        if (extension == ".mdb" || extension == ".mdbx")
                        {
                            txt_mdbpath.Text = path;
                        }
                    }
                }

            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        private void txt_mdbpath_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                    e.Effect = DragDropEffects.Copy;
                else
                    e.Effect = DragDropEffects.None;
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created non-control components; base.Dispose releases
            // the form and its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
