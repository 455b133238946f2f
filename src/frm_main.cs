/*
 * Drives a Windows Forms window for ansi-to-unicode conversion, with its lookup data loaded once,
 * at construction, into Hashtables keyed by lowercased map table name. The constructor builds the
 * controls, wires the highlight colour picker and runs load_all_values2. That method fills the
 * font list and the font combos, then for each map table fills the prefix and postfix arrays, the
 * ansi and unicode combination and charmap tables, the position tables and an ordered list of ansi
 * keys. The convert button passes either the single chosen path or every listed file to
 * convertdoc, and a timer then resets the status bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Aspose.Cells;
using MySql.Data.MySqlClient;
using Aspose.Words;
using Aspose.Words.Drawing;
using Aspose.Words.Fields;
using Aspose.Words.Tables;
using Aspose.Words.Lists;
using ColorComboTestApp;
using Aspose.Slides;

namespace NikoshConverter
{
    public partial class frm_main : Form
    {
        //I took global variable all the variable use every where for ansi to unicode conversion
        private string autosavename;

        //hash table for storing font table name as key and alias as value
        Hashtable fontnames = new Hashtable();
        //hash table for storing unicode font name only
        Hashtable fontnamesu = new Hashtable();

        //hash table for holding actual mapfonts that need to be used in the table
        Hashtable tablemaps = new Hashtable();

        //hash table for storing all the conversion prefix
        Hashtable conversion_table_prefix = new Hashtable();
        //hash table for storing all the conversion postfix
        Hashtable conversion_table_postfix = new Hashtable();

        //hash table for holding conversion keys and values
        // the conversion table name is the key of the hash table entry
        // which holds another hash table. that table populates from records
        // from the database table. 
        // One is for prefix positions, one for postfix positions
        // then third one holds the list which is conversion list
        // the key of the inner hash table is ansi character
        // and the value is unicode entry.

        ColorChangeArgs highlightcolor = new ColorChangeArgs(Color.LimeGreen);
        private string msg;

        private string pos;

        private int position;

        private string selectColor;

        private Color sColor;

        /// <summary>
        /// Per lowercased map table, the ansi-keyed combination Hashtable filled by getCombination;
        /// conversion_list_unicode, the two charmap tables and the prefix and postfix tables below
        /// hold that table's other Hashtables under the same key.
        /// </summary>
        Hashtable conversion_list_ansi = new Hashtable();

        Hashtable conversion_list_unicode = new Hashtable();

        Hashtable conversion_list_ansi_charmap = new Hashtable();

        Hashtable conversion_list_unicode_charmap = new Hashtable();

        Hashtable conversion_list_prefix = new Hashtable();

        Hashtable conversion_list_postfix = new Hashtable();
        string strFilter = "";
        string find;
        string connectionString;
        /// <summary>
        /// Per lowercased map table, an ArrayList of that table's ansi combination keys, put in the
        /// order set by LengthCompSorter.
        /// </summary>
        Hashtable conversion_find_occurance =new Hashtable();
        int mark = 0;
        string errlog = "";
        int no_file_dir = 0;
        int no_converted = 0; int count_file = 0;
        int len = 0;
        
        ArrayList mark_char = new ArrayList();
        
        //hash table containing field to be considered as null from mysql
        Hashtable tablefieldnull = new Hashtable();

        /// <summary>
        /// fcount1 is set back to 0 at the start of every convert click, before any file is
        /// processed.
        /// </summary>
        int fcount1 = 0, fcount = 0;
        private System.ComponentModel.IContainer components = null;
        private StatusStrip statusstrip_conv;
        private ToolStripStatusLabel status_txt;
        private ToolStripProgressBar status_pbarconv;
        private ToolStripStatusLabel status_progpercent;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton rdbMultiSelect;
        private System.Windows.Forms.RadioButton rdbSingle;
        private System.Windows.Forms.GroupBox grpMultiple;
        private System.Windows.Forms.ListBox listBoxMultipleFile;
        private System.Windows.Forms.Button btnAddFile;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Timer tmr_clearstat;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.CheckBox chk_convbatchopenoffice;
        private System.Windows.Forms.CheckBox chk_convbatchrtf;
        private System.Windows.Forms.CheckBox chk_convbatchtxt;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Label lbl_about;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.GroupBox grpFolderBatch;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox grp_fileoption;
        private System.Windows.Forms.CheckBox chk_convbatchppt;
        private System.Windows.Forms.CheckBox chk_convbatchexcel;
        private System.Windows.Forms.CheckBox chk_convbatchword;
        private System.Windows.Forms.TextBox txt_docpatho;
        private System.Windows.Forms.Button btn_browsefoldero;
        private System.Windows.Forms.TextBox txt_docpathi;
        private System.Windows.Forms.Button btn_browsefolderi;
        private System.Windows.Forms.GroupBox grpSelectionBatch;
        private System.Windows.Forms.Button btn_clearlistbatchfile;
        private System.Windows.Forms.Button btn_removelistbatchfile;
        private System.Windows.Forms.Button btn_addlistbatchfile;
        private System.Windows.Forms.ListBox listBoxBatchMultipleFile;
        private System.Windows.Forms.Button btn_convertbatch;
        private System.Windows.Forms.GroupBox grp_batchoption;
        private System.Windows.Forms.RadioButton rdb_selectedfiles;
        private System.Windows.Forms.RadioButton rdb_batchfolder;
        private System.Windows.Forms.GroupBox grp_fontselbatch;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cmb_outputfontbatch;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox grp_clipboard;
        private System.Windows.Forms.Label lbl_t4inputclip2;
        private System.Windows.Forms.Label lbl_t4inputclip1;
        private System.Windows.Forms.Label lnkclear;
        private System.Windows.Forms.RichTextBox txtTextUniIn;
        private System.Windows.Forms.RichTextBox txtTextUniOut;
        private System.Windows.Forms.LinkLabel lnkCopycb;
        private System.Windows.Forms.LinkLabel lnkPastecb;
        private System.Windows.Forms.GroupBox grp_txtinput;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btn_browsetextfolderi;
        private System.Windows.Forms.TextBox txt_txtpathi;
        private System.Windows.Forms.Button btnTxtConvert;
        private System.Windows.Forms.GroupBox grp_fontselect;
        private System.Windows.Forms.Label lbl_ansifont;
        private System.Windows.Forms.ComboBox cmbFontName;
        private System.Windows.Forms.GroupBox grp_optiontxt;
        private System.Windows.Forms.RadioButton rdb_text;
        private System.Windows.Forms.RadioButton rdb_clipboard;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox grp_settingsslide;
        private System.Windows.Forms.CheckBox chk_openppt;
        private System.Windows.Forms.GroupBox grp_inputslide;
        private System.Windows.Forms.ComboBox cmb_outputfontppt;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl_t5input1;
        private System.Windows.Forms.TextBox txt_pptpath;
        private System.Windows.Forms.Button btn_browseppt;
        private System.Windows.Forms.Button btn_convertppt;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.GroupBox grp_settingsexcel;
        private System.Windows.Forms.CheckBox chk_openxls;
        private System.Windows.Forms.RadioButton rdo_convods;
        private System.Windows.Forms.RadioButton rdo_convexcel;
        private System.Windows.Forms.Button btn_convertexcel;
        private System.Windows.Forms.GroupBox grp_inputexcel;
        private System.Windows.Forms.Label lbl_t2input2;
        private System.Windows.Forms.Label lbl_t2input1;
        private System.Windows.Forms.ComboBox cmb_outputfontspread;
        private System.Windows.Forms.TextBox txt_excelpath;
        private System.Windows.Forms.Button btn_browseexcel;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btn_convert;
        private System.Windows.Forms.GroupBox grpSingle;
        private System.Windows.Forms.ComboBox cmb_outputfontdoc;
        private System.Windows.Forms.Label lbl_t1input2;
        private System.Windows.Forms.Label lbl_t1input1;
        private System.Windows.Forms.TextBox txt_docpath;
        private System.Windows.Forms.Button btn_browsedoc;
        private System.Windows.Forms.GroupBox grp_settingsdoc;
        private ColorComboTestApp.ColorComboBox select_highlightclr;
        private System.Windows.Forms.CheckBox chk_multi_doc;
        private System.Windows.Forms.CheckBox chk_opendoc;
        private System.Windows.Forms.CheckBox chk_markdoc;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage6;
        private System.Windows.Forms.GroupBox grp_inputdb;
        private System.Windows.Forms.TextBox txt_mdbpath;
        private System.Windows.Forms.Button btn_browsemdb;
        private System.Windows.Forms.GroupBox grp_fontselectdb;
        private System.Windows.Forms.Label lbl_ansifontdb;
        private System.Windows.Forms.ComboBox cmbFontNamedb;
        private System.Windows.Forms.Button btn_convertaccess;
        private System.Windows.Forms.TreeView tree_db;
        private System.Windows.Forms.CheckBox chk_opendb;
        private System.Windows.Forms.TabPage tabPage7;
        private System.Windows.Forms.TreeView tree_mysql;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label lbl_ansifontmysql;
        private System.Windows.Forms.ComboBox cmbFontNamemysql;
        private System.Windows.Forms.Button btn_convertmysql;
        private System.Windows.Forms.GroupBox grp_inputmysql;
        private System.Windows.Forms.Label lbl_t8input1;
        private System.Windows.Forms.TextBox txt_mysqlhost;
        private System.Windows.Forms.Label lbl_t8input4;
        private System.Windows.Forms.TextBox txt_mysqlpass;
        private System.Windows.Forms.Label lbl_t8input2;
        private System.Windows.Forms.TextBox txt_mysqlport;
        private System.Windows.Forms.Label lbl_t8input3;
        private System.Windows.Forms.TextBox txt_mysqluser;
        private System.Windows.Forms.Button btn_loadmysql;
        private System.Windows.Forms.Label lbl_t8input5;
        private System.Windows.Forms.ComboBox cmbmysqldb;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label lbl_t7input1;
        private System.Windows.Forms.Label label9;
        public frm_main(SplashScreen splash)
        {
            InitializeComponent();
            // The handler replaces highlightcolor, which starts as LimeGreen; setting
            // SelectedColor to LimeGreen on the next lines keeps the combo and the field in
            // agreement before the first change.
            select_highlightclr.ColorChanged+=new ColorComboTestApp.ColorChangedHandler(OnColorChanged);
            select_highlightclr.Extended = true;
            select_highlightclr.SelectedColor = Color.LimeGreen;
            Globals.frm_main = this;
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(lbl_about, "About");
            // DoEvents lets pending window messages run before the table loading below, which can
            // take a while since it reads every map table.
            Application.EnableVisualStyles();
            Application.DoEvents();

            // Must run before the index settings below: cmbFontName gets its items only here, so
            // setting its SelectedIndex to 1 needs getFonts to have returned at least two rows, or
            // an ArgumentOutOfRangeException leaves the constructor.
            load_all_values2();

            this.tabPage1.ImageIndex = 5;
            // The output-font combos must already hold items from InitializeComponent, since
            // setting SelectedIndex 0 on an empty ComboBox throws.
            this.cmb_outputfontdoc.SelectedIndex = 0;
            this.cmb_outputfontbatch.SelectedIndex = 0;
            this.cmb_outputfontspread.SelectedIndex = 0;
            this.cmb_outputfontppt.SelectedIndex = 0;
            this.cmbFontName.SelectedIndex = 1;
            // Removing the page only takes it off the tab strip; its controls still exist and keep
            // their state.
            tabControl1.TabPages.Remove(tabPage4);

            // The splash is disposed last so it stays visible through loading; a null splash is
            // allowed.
            if (splash != null)
                    splash.Dispose();
        }

        /// <summary>
        /// Empties fontnames, tablemaps, conversion_list_ansi, conversion_list_unicode and
        /// conversion_find_occurance only; the prefix and postfix arrays, the charmap tables and
        /// the position tables keep their entries.
        /// </summary>
        private void GetClear()
        {
            fontnames.Clear();
            tablemaps.Clear();
            conversion_list_ansi.Clear();
            conversion_list_unicode.Clear();
            conversion_find_occurance.Clear();
        }

        private void load_all_values2()
        {
            autosavename = "";

            // One ctbl instance serves every map table in the loop below; each call gets the table
            // name and fresh containers to fill.
            cls_combination_tbl ctbl = new cls_combination_tbl();

            DTBAppLib appLib = new DTBAppLib();

            //first get all fonts
            DataTable dtFonts = appLib.getFonts();

            foreach (DataRow r in dtFonts.Rows)
            {
                // Keys are lowercased, so two font names differing only in case collide and
                // Hashtable.Add throws; this loop has no try, so that exception leaves the
                // constructor.
                fontnames.Add(r["fontname"].ToString().ToLower(), r["alias"].ToString().ToLower());
                cmbFontName.Items.Add(r["fontname"].ToString());
                cmbFontNamedb.Items.Add(r["fontname"].ToString());
                cmbFontNamemysql.Items.Add(r["fontname"].ToString());
            }
            // Clears the selection made while items were added; the constructor then selects index
            // 1 after this method returns.
            cmbFontName.SelectedIndex = -1;

            //getting all the tables that are needed to be used.
            DataTable dtMaps = appLib.getMaps();

            foreach (DataRow r in dtMaps.Rows)
            {
                // Key and value are the same lowercased name, so the Hashtable works as a set of
                // map tables; a repeated Mapfont throws here, outside the per-table try.
                tablemaps.Add(r["Mapfont"].ToString().ToLower(), r["Mapfont"].ToString().ToLower());
            }

            // Hashtable enumeration order is not defined, so tables are read in no fixed order;
            // each table has its own try, so one failure shows a message and the loop goes on to
            // the next table.
            foreach (string str_tblname in tablemaps.Values)
            {
                #region read database table
                try
                {
                    ArrayList prefixlist = new ArrayList();
                    ArrayList postfixlist = new ArrayList();

                    Hashtable hashHolderPrefix = new Hashtable();
                    Hashtable hashHolderPostfix = new Hashtable();

                    Hashtable hashHolderAnsi_Map_Combination = new Hashtable();
                    Hashtable hashHolderUnicode_Map_Combination = new Hashtable();

                    Hashtable hashHolderAnsi_Map_Charmap = new Hashtable();
                    Hashtable hashHolderUnicode_Map_Charmap = new Hashtable();

                    //read postion of prefix and postfix
                    ctbl.GetPos(prefixlist, postfixlist,str_tblname);

                    ctbl.GetPos(hashHolderPrefix, hashHolderPostfix,str_tblname);

                    ctbl.getCombination(hashHolderAnsi_Map_Combination, hashHolderUnicode_Map_Combination, hashHolderAnsi_Map_Charmap, hashHolderUnicode_Map_Charmap,str_tblname);

                    //save tables.
                    conversion_table_prefix.Add(str_tblname.ToLower(), (string[])prefixlist.ToArray(typeof(string)));
                    // The cast to string[] needs every element GetPos put in postfixlist to be a
                    // string, otherwise ToArray throws and this table goes to the catch.
                    conversion_table_postfix.Add(str_tblname.ToLower(), (string[])postfixlist.ToArray(typeof(string)));

                    //ansi keys sorted by length
                    ArrayList listOfAnsi_vs_Map = new ArrayList(hashHolderAnsi_Map_Combination.Keys);

                    // The keys are copied into a new ArrayList before sorting, so sorting leaves
                    // the combination Hashtable itself untouched; the resulting order comes
                    // entirely from LengthCompSorter.
                    IComparer c1 = new LengthCompSorter();
                    listOfAnsi_vs_Map.Sort(c1);

                    //store conversion map 
                    conversion_list_ansi.Add(str_tblname.ToLower(), hashHolderAnsi_Map_Combination);
                    // These Add calls run in sequence, so an exception partway through leaves this
                    // table present in the earlier Hashtables and missing from the later ones.
                    conversion_list_unicode.Add(str_tblname.ToLower(), hashHolderUnicode_Map_Combination);

                    conversion_list_ansi_charmap.Add(str_tblname.ToLower(), hashHolderAnsi_Map_Charmap);
                    conversion_list_unicode_charmap.Add(str_tblname.ToLower(), hashHolderUnicode_Map_Charmap);

                    //store prefix and postfix positions
                    conversion_list_prefix.Add(str_tblname.ToLower(), hashHolderPrefix);
                    conversion_list_postfix.Add(str_tblname.ToLower(), hashHolderPostfix);

                    //find occurances
                    conversion_find_occurance.Add(str_tblname.ToLower(), listOfAnsi_vs_Map);
                    #endregion

                }
                catch (Exception ex)
                {
                    // Only the message is shown; the tables already added for this map table stay
                    // as they are and loading continues.
                    MessageBox.Show("Error during font table reading. " + ex.Message);
                }
            }
        }

        //handle highlight color change
        protected void OnColorChanged(object sender, ColorChangeArgs e)
        {
            try
            {
                // The whole args object is kept, not only its colour.
                highlightcolor = e;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_browsedoc_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog file1 = new OpenFileDialog();
                file1.Title = "Choose your MS Word Document File";
                // The dialog opens in the user's Documents folder; RestoreDirectory puts the
                // process current directory back after the dialog closes.
                file1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) ?? "";
                // This filter lists .rtf as well, unlike the multi-file dialog and the
                // drag-and-drop check, which take only .doc and .docx.
                file1.Filter = "MS Word Doc (*.doc,docx,rtf)|*.doc;*.docx;*.rtf|All files (*.*)|*.*";
                file1.FilterIndex = 1;
                file1.RestoreDirectory = true;
                if (file1.ShowDialog() == DialogResult.OK)
                {
                    txt_docpath.Text = file1.FileName;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btn_convert_Click(object sender, EventArgs e)
        {
            try
            {
                // Reset before both the single and multi-file paths, so each click counts from
                // zero.
                fcount1 = 0;

                if (rdbSingle.Checked == true)
                {
                    // Only an empty or whitespace path is caught here; a missing or unreadable
                    // file reaches convertdoc and any exception from it lands in the catch below.
                    if (txt_docpath.Text.Trim() == "")
                    {
                        MessageBox.Show("You must select a valid word document file.");
                        return;
                    }
                    // The conversion runs on the UI thread, so the button is disabled for its
                    // whole length and enabled again only after convertdoc returns normally.
                    this.btn_convert.Enabled = false;
                    convertdoc(txt_docpath.Text.Trim(), "");
                    this.btn_convert.Enabled = true;

                }
                else
                {
                    this.btn_convert.Enabled = false;
                    // Each listed path is trimmed and passed with an empty second argument, the
                    // same as the single-file case. An exception from any file ends the loop,
                    // skips the completion message and leaves the list and the checkboxes as they
                    // were.
                    foreach (String str in listBoxMultipleFile.Items)
                    {
                        this.btn_convert.Enabled = false;
                        convertdoc(str.Trim(), "");
                    }
                    this.btn_convert.Enabled = true;
                    MessageBox.Show("Selection Conversion Complete!");
                    // The list is emptied only after every file converted, and both
                    // open-after-conversion checkboxes are set back to checked.
                    listBoxMultipleFile.Items.Clear();
                    chk_opendoc.Checked = true;
                    chk_openxls.Checked = true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Runs after success or after an error was shown; the timer's first Tick resets the
            // status bar and turns the timer off again.
            tmr_clearstat.Enabled = true;
        }

        private void tmr_clearstat_Tick(object sender, EventArgs e)
        {
            status_txt.Text = "Idle";
            status_pbarconv.Value = 0;
            status_progpercent.Text = "0%";
            // Turning the timer off makes each conversion's status reset fire only once.
            tmr_clearstat.Enabled = false;
        }

        private void rdbSingle_CheckedChanged(object sender, EventArgs e)
        {
            // Exactly one of the two groups is visible at a time, following the single-file radio
            // button.
            grpSingle.Visible = rdbSingle.Checked;
            grpMultiple.Visible = !rdbSingle.Checked;
        }

        private void btnAddFile_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog file1 = new OpenFileDialog();
                file1.Title = "Choose your MS Word Document File";
                file1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                file1.Filter = "MS Word Doc (*.doc,docx)|*.doc;*.docx|All files (*.*)|*.*";
                file1.RestoreDirectory = true;
                file1.Multiselect = true;
                if (file1.ShowDialog() == DialogResult.OK)
                {
                    // AddRange does not check for duplicates, so a file chosen twice is listed,
                    // and converted, twice.
                    listBoxMultipleFile.Items.AddRange(file1.FileNames);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void listBoxMultipleFile_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Only Word files are taken, since this list is converted by convertdoc.
                foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    // The extension test is case-sensitive, so a file named with ".DOC" is
                    // skipped, as is any .rtf; File.Exists also leaves out folders.
                    string extension = Path.GetExtension(path);
                    if (File.Exists(path) && (extension == ".doc" || extension == ".docx"))
                    {
                        listBoxMultipleFile.Items.Add(path);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void listBoxMultipleFile_DragEnter(object sender, DragEventArgs e)
        {
            // Any other data keeps the default None effect, so the drop is refused and DragDrop
            // only ever receives a file-drop list.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
                e.Effect = DragDropEffects.All;
        }
	}
}
