/*
 * Converts Word documents whose text is set in fonts listed in the fontnames table into Unicode
 * text, then saves the result; helpers load the conversion tables and write Word, spreadsheet or
 * slide files. convertdoc loads the file into Globals.Document and makes two passes over its runs.
 * These passes move prefix signs from a run's end into the next run, and postfix signs from a
 * run's start onto the previous run. A third pass converts each run through the eight-argument
 * convert_to_bangla and switches it to the chosen output font. That overload reports a character
 * it left unconverted through the shared fields mark and find, which convertdoc reads right after
 * the call to split out and shade that character before resetting mark. Saving goes through
 * SaveDocument, or through SaveDocument_Multiple for a "selection", and problems are appended to
 * errlog.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using Aspose.Words;
using Aspose.Cells;
using System.Text;
using ColorComboTestApp;

namespace NikoshConverter
{
    public partial class frm_main : Form
    {
        #region Convert Doc
        /// <summary>
        /// Converts one file. A non-blank outputfile becomes autosavename; the value "selection" is
        /// also copied there but saves beside the input through SaveDocument_Multiple. A blank
        /// outputfile leaves autosavename as it was, so SaveDocument reuses an earlier name or,
        /// when that is blank, takes one from Dialogs.SaveDocument.
        /// </summary>
        private void convertdoc(string inputfile,string outputfile)
        {
            // Any exception after loading ends the conversion with no save; like a failed load, it
            // is shown outside a batch and logged in errlog.
            try
            {
                // carried_prefix holds a prefix sign cut from the end of one run until the next
                // run takes it; carried_postfix holds a sign only for the moment it is moved onto
                // previous_run.
                string carried_prefix = "", carried_postfix = "";
                Aspose.Words.Document docsource = null;
                try {
                    docsource = new Aspose.Words.Document(inputfile);
                }
                catch (Exception ex1) {
                    msg = ex1.Message;
                    if (btn_convertbatch.Enabled)
                        MessageBox.Show("Not a Valid Document Path");
                    errlog = errlog + msg + "  FilePath : " + inputfile + "\r\n";
                    return;
                    
                }

                // Stored globally because SaveDocument and SaveDocument_Multiple save
                // Globals.Document rather than a parameter.
                Globals.Document = docsource;
                // This collection is live, so runs inserted by the marking step appear in later
                // iterations of the third pass; skip_runs skips them.
                NodeCollection successlist = docsource.GetChildNodes(NodeType.Run, true, false);
                status_pbarconv.Minimum = 0;
                status_pbarconv.Value = 0;
                // The bar counts the runs present now. Runs later inserted by marking are skipped
                // before PerformStep, so the steps taken match this maximum.
                status_pbarconv.Maximum = successlist.Count;
                status_pbarconv.Step = 1;
                status_txt.Text = "Pre Processing";
                // Lets the form repaint the status text before the long passes; the same call in
                // the third pass keeps the progress display moving.
                Application.DoEvents();
                DateTime start = DateTime.Now;
                // A leading postfix sign is appended to previous_run. Before the first run it is a
                // new run that is not placed in the document.
                Run previous_run = new Run(docsource);
                // Table key of the most recent run in a listed font. A run that receives a carried
                // prefix may be in another font, so its cleanup uses this key instead of its own;
                // carried_prefix is only ever set after this key is set.
                String fontname = "";
                                
                // First pass: moves signs across run boundaries and tidies the spaces around them.
                foreach (Run run1 in successlist)
                {
                   
                        // Example with X a prefix sign: a carried "X" and a run text " ab" become
                        // "X ab", and the prefix cleanup turns that into "Xab". Each Replace
                        // collapses a doubled pair only once, so "XXX" becomes "XX".
                        if (carried_prefix.Trim() != "")
                        {
                            run1.Text = carried_prefix + run1.Text;
                            foreach (string chr in (string[])conversion_table_prefix[fontname])
                            {
                                run1.Text = run1.Text.Replace(chr + " ", chr);
                                run1.Text = run1.Text.Replace(chr + chr, chr);
                            }
                            foreach (string chr in (string[])conversion_table_postfix[fontname])
                            {
                                run1.Text = run1.Text.Replace(" " + chr, chr);
                                run1.Text = run1.Text.Replace(chr + chr, chr);
                            }
                            carried_prefix = "";
                        }
                        // Runs whose lower-cased font name is not a key of fontnames only take
                        // carried signs; their text is otherwise untouched here.
                        if (checkifbanglafont(run1.Font.Name))
                        {
                            // nm is the key that selects every per-font table for this run.
                            string nm = (string)fontnames[run1.Font.Name.ToLower()];
                            
                            fontname = nm;
                            // The Trim test rules out empty text before Substring takes the last
                            // character; with one character, checkinarray is true when a table
                            // entry equals it.
                            if (run1.Text.Trim() != "" && checkinarray(run1.Text.Substring(run1.Text.Length - 1, 1), (string[])conversion_table_prefix[nm]))
                            {
                                carried_prefix = run1.Text.Substring(run1.Text.Length - 1, 1);
                                // A run made only of a prefix sign is left empty here, so the
                                // blank test below skips the postfix check for it.
                                run1.Text = run1.Text.Substring(0, run1.Text.Length - 1);
                            }
                            // Example with P a postfix sign and Q a prefix sign: run "PabQ" first
                            // loses "Q" to carried_prefix, then loses "P" to the end of
                            // previous_run, leaving "ab".
                            if (run1.Text.Trim() != "" && checkinarray(run1.Text.Substring(0, 1), (string[])conversion_table_postfix[nm]))
                            {
                                carried_postfix = run1.Text.Substring(0, 1);
                                run1.Text = run1.Text.Substring(1, run1.Text.Length - 1);
                                previous_run.Text += carried_postfix;
                                carried_postfix = "";
                            }
                            // Prefix signs lose a following space and postfix signs a preceding
                            // one, so a sign typed apart from its letter is joined to it again;
                            // doubled signs are collapsed as above.
                            foreach (string chr in (string[])conversion_table_prefix[nm])
                            {
                                run1.Text = run1.Text.Replace(chr + " ", chr);
                                run1.Text = run1.Text.Replace(chr + chr, chr);
                            }
                            foreach (string chr in (string[])conversion_table_postfix[nm])
                            {
                                run1.Text = run1.Text.Replace(" " + chr, chr);
                                run1.Text = run1.Text.Replace(chr + chr, chr);
                            }
                            
                        }
                        // Set for every run, whatever its font, so a postfix sign always goes to
                        // the run directly before it.
                        previous_run = run1;
                        
                        
                }
                
                
                // Second pass repeats the moves without the space cleanup. A run that still ends
                // in a prefix sign or starts with a postfix sign after the first pass gives up one
                // more; for example, a run "QQ" keeps one "Q" after the first pass.
                carried_prefix = "";
                carried_postfix = "";
                
                foreach (Run run1 in successlist)
                {
                    
                    // Carried prefixes are prepended here with no cleanup of spaces or doubled
                    // signs.
                    if (carried_prefix.Trim() != "")
                    {
                        run1.Text = carried_prefix + run1.Text;
                        carried_prefix = "";
                    }
                    if (checkifbanglafont(run1.Font.Name))
                    {
                        string nm = (string)fontnames[run1.Font.Name.ToLower()];
                        if (run1.Text.Trim() != "" && checkinarray(run1.Text.Substring(run1.Text.Length - 1, 1), (string[])conversion_table_prefix[nm]))
                        {
                            carried_prefix = run1.Text.Substring(run1.Text.Length - 1, 1);
                            run1.Text = run1.Text.Substring(0, run1.Text.Length - 1);
                        }
                        if (run1.Text.Trim() != "" && checkinarray(run1.Text.Substring(0, 1), (string[])conversion_table_postfix[nm]))
                        {
                            carried_postfix = run1.Text.Substring(0, 1);
                            run1.Text = run1.Text.Substring(1, run1.Text.Length - 1);
                            previous_run.Text += carried_postfix;
                            carried_postfix = "";
                        }
                        
                    }
                    previous_run = run1;
                    
                }
                
                // Third pass: converts the text and font of each run.
                status_txt.Text = "Converting";
                Application.DoEvents();
                String fontname_detect = "", first_char="", temp="";
                // Number of following runs in successlist to pass over. It is set after marking
                // splits a run, because the split-off runs are already converted and follow it in
                // the live collection.
                int skip_runs = 0;
               foreach (Run run in successlist)
               {
                    
                     if (skip_runs > 0)
                    {
                        skip_runs--;
                        continue;
                    }
                    // Reset for each run, so the charmap test below decides status for this run
                    // alone.
                    int already_unicode = 0;
                    // Unchecked, each run is converted with the tables of its own font. Checked,
                    // every run is converted with the tables of the first listed font found in the
                    // document.
                    if (!chk_multi_doc.Checked)
                    {
                        if (checkifbanglafont(run.Font.Name))
                        {

                            String nm = (string)fontnames[run.Font.Name.ToLower()];
                            temp = run.Text.Trim();
                            try
                            {
                                // When the run is blank, first_char keeps the previous run's
                                // first character.
                                if (temp != "")
                                    if (temp.Length >=1)
                                        first_char = temp.Substring(0, 1);
                                // Only the charmap's values are compared below, never its keys,
                                // and the loop runs to the end even after a match.
                                Hashtable charmap = (Hashtable)conversion_list_unicode_charmap[nm];
                                IDictionaryEnumerator enumerator_filter_unicode_catch = charmap.GetEnumerator();
                               
                                    
                                        try
                                        {
                                            // already_unicode becomes 1 when the first visible
                                            // character equals any value of the font's unicode
                                            // charmap.
                                            // Status 2 is then passed, which skips the
                                            // doubtful-character scan, so such runs are never
                                            // marked.
                                            while (enumerator_filter_unicode_catch.MoveNext())
                                            {
                                                if (enumerator_filter_unicode_catch.Value != null)
                                                {
                                                    if (first_char == enumerator_filter_unicode_catch.Value.ToString())
                                                    {
                                                        already_unicode = 1;
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ee)
                                        {
                                            MessageBox.Show(ee.ToString());
                                        }

                                    
                                if (already_unicode == 1)
                                {
                                    
                                   
                                        run.Text = convert_to_bangla(run.Text, (Hashtable)conversion_list_ansi[nm],
                                            (Hashtable)conversion_list_unicode[nm],
                                            (Hashtable)conversion_list_ansi_charmap[nm],
                                            (Hashtable)conversion_list_unicode_charmap[nm],
                                            (Hashtable)conversion_list_prefix[nm],
                                            (Hashtable)conversion_list_postfix[nm],(ArrayList)conversion_find_occurance[nm],2);
                                }
                                else
                                {
                                    // Status 0 lets the call scan its output, and it sets mark to
                                    // 1 and find to a leftover character when one is found.
                                    run.Text = convert_to_bangla(run.Text, (Hashtable)conversion_list_ansi[nm],
                                       (Hashtable)conversion_list_unicode[nm],
                                       (Hashtable)conversion_list_ansi_charmap[nm],
                                       (Hashtable)conversion_list_unicode_charmap[nm],
                                       (Hashtable)conversion_list_prefix[nm],
                                       (Hashtable)conversion_list_postfix[nm],(ArrayList) conversion_find_occurance[nm], 0);
                                }
                                
                                                                
                                
                                // mark was just written by the convert_to_bangla call for this
                                // run. The mark = 0 below clears it once the run is split.
                                if (mark == 1&&chk_markdoc.Checked)
                                {
                                    // temp1 is the unsearched rest of the converted text; it
                                    // shrinks past each occurrence while currun moves on to the
                                    // newest nxt.
                                    string temp1 = run.Text;
                                    int found_at = 0, splits = 0;
                                    found_at = temp1.IndexOf(find);
                                    Run currun = run;
                                    // Splits the run at each occurrence of find. currun keeps the
                                    // text before it, mrk holds the shaded character, nxt holds
                                    // the rest, and the loop continues on nxt. At the top of each
                                    // iteration currun.Text equals temp1, so found_at indexes both.
                                    // Example: "abXcdXe" with find "X" gives "ab", "X", "cd", "X",
                                    // "e", so splits = 2 and four runs are skipped afterwards.
                                    while (found_at != -1)
                                    {
                                        temp1 = temp1.Substring(found_at+1);
                                        // The deep clones carry currun's formatting, so mrk and
                                        // nxt start with its font before their own settings below.
                                        Run mrk =(Run)currun.Clone(true);
                                        Run nxt = (Run)currun.Clone(true);
                                        // The cut happens after cloning, so both clones still hold
                                        // the whole text until mrk and nxt are given their parts.
                                        currun.Text = currun.Text.Substring(0, found_at);
                                        mrk.Text = find;
                                        // Only the marked run gets shading, taken from the ARGB
                                        // values of highlightcolor.
                                        mrk.Font.Shading.BackgroundPatternColor =System.Drawing.Color.FromArgb(highlightcolor.color.A, highlightcolor.color.R, highlightcolor.color.G, highlightcolor.color.B);
                                        // The batch combo is used while a batch runs (button
                                        // disabled), the document combo otherwise. The new runs
                                        // get the font here because skip_runs keeps the loop from
                                        // reaching them.
                                        if (!btn_convertbatch.Enabled)
                                        {
                                            mrk.Font.Name = cmb_outputfontbatch.Text;
                                            mrk.Font.BoldBi = run.Font.Bold;
                                            mrk.Font.LocaleIdBi = 2117;
                                        }
                                        else
                                        {
                                            mrk.Font.Name = cmb_outputfontdoc.Text;
                                            mrk.Font.BoldBi = run.Font.Bold;
                                            mrk.Font.LocaleIdBi = 2117;
                                        }
                                        mrk.Font.ComplexScript = true;
                                        nxt.Text = temp1;
                                        if (!btn_convertbatch.Enabled)
                                        {
                                            nxt.Font.Name = cmb_outputfontbatch.Text;
                                            nxt.Font.BoldBi = run.Font.Bold;
                                            nxt.Font.LocaleIdBi = 2117;
                                        }
                                        else
                                        {
                                            nxt.Font.Name = cmb_outputfontdoc.Text;
                                            nxt.Font.BoldBi = run.Font.Bold;
                                            nxt.Font.LocaleIdBi = 2117;
                                        }
                                        nxt.Font.ComplexScript = true;
                                        // mrk goes right after currun and nxt right after mrk,
                                        // which keeps the text in order.
                                        currun.ParentParagraph.InsertAfter(mrk, currun);
                                        currun.ParentParagraph.InsertAfter(nxt, mrk);
                                        found_at = temp1.IndexOf(find);
                                        splits++;
                                        currun = nxt;
                                    }
                                    // Each split adds two runs (mrk and nxt), so splits*2
                                    // following runs are skipped; no split leaves skip_runs at 0
                                    // either way.
                                    if (splits == 0)
                                    {
                                        skip_runs = splits;
                                    }
                                    else
                                        skip_runs = splits * 2;
                                    
                                    mark = 0;
                                }
                                // The original run gets the same output font as the runs split
                                // from it; BoldBi copies Bold so the complex-script text keeps its
                                // weight.
                                if (!btn_convertbatch.Enabled)
                                {
                                    run.Font.Name = cmb_outputfontbatch.Text;
                                    run.Font.BoldBi = run.Font.Bold;
                                    run.Font.LocaleIdBi = 2117;
                                }
                                else
                                {
                                    run.Font.Name = cmb_outputfontdoc.Text;
                                    run.Font.BoldBi = run.Font.Bold;
                                    run.Font.LocaleIdBi = 2117;
                                }
                                run.Font.ComplexScript = true;
                            }
                            catch (Exception ef)
                            {
                                // An error in one run is shown, and the loop carries on with the
                                // next run, which still counts toward progress.
                                MessageBox.Show(ef.Message);
                            }
                        }
                    }
                    else
                    {
                        // Scans from the first run on every pass. fontname_detect is never
                        // cleared, so when a later scan finds no listed font it keeps the name
                        // found before.
                        foreach (Run run1 in successlist)
                        {
                            if (checkifbanglafont(run1.Font.Name))
                            {
                                fontname_detect = run1.Font.Name;
                                break;//selecting first of the font name to cnvert
                            }
                        }
                        if (fontname_detect != "")//font found
                        {
                            String nm = (String)fontnames[fontname_detect.ToLower()];
                            // Every run is converted here, whatever its own font, and always with
                            // status 0.
                            run.Text = convert_to_bangla(run.Text, (Hashtable)conversion_list_ansi[nm],
                                (Hashtable)conversion_list_unicode[nm],
                                (Hashtable)conversion_list_ansi_charmap[nm],
                                (Hashtable)conversion_list_unicode_charmap[nm],
                                (Hashtable)conversion_list_prefix[nm],
                                (Hashtable)conversion_list_postfix[nm], (ArrayList)conversion_find_occurance[nm],0);
                            // This branch always takes the document combo and changes only the
                            // font name.
                            run.Font.Name = cmb_outputfontdoc.Text;
                            if (mark == 1 && chk_markdoc.Checked)
                            {
                                // Here a flagged run is highlighted as a whole rather than split.
                                run.Font.HighlightColor = System.Drawing.Color.LimeGreen;
                            }
                        }
                    }
                    // no_converted is a form field that is not reset here, so it keeps counting
                    // across files.
                    no_converted++;
                    status_pbarconv.PerformStep();
                    // Percentage of runs processed, truncated to a whole number; the divisor is
                    // the live count.
                    status_progpercent.Text = ((int)(((float)status_pbarconv.Value / (float)successlist.Count) * 100)).ToString() + "%";
                    Application.DoEvents();

                
                    }
                    // Paragraph marks carry their own font, so those still in a listed font are
                    // switched too. List items get one fixed font for both the mark and the list
                    // level; other paragraphs get another.
                    NodeCollection paras = docsource.GetChildNodes(NodeType.Paragraph, true, false);
                    foreach (Paragraph par in paras)
                    {
                        if (par.IsListItem && (checkifbanglafont(par.ParagraphBreakFont.Name)))
                        {
                            par.ParagraphBreakFont.Name = "NikoshBAN";
                            par.ListFormat.ListLevel.Font.Name = "NikoshBAN";
                        }
                        else
                        {
                            if (checkifbanglafont(par.ParagraphBreakFont.Name))
                            {
                                par.ParagraphBreakFont.Name = "Times New Roman";
                            }
                        }
                    }
                DateTime end=DateTime.Now;
                TimeSpan total = end - start;
                // TimeSpan.Minutes and Seconds are components, so any whole hours are not shown.
                string timep = "Conv Time: " + total.Minutes+" mins "+total.Seconds+" secs";
                // autosavename is a form field that is not cleared here, so it stays set for later
                // conversions.
                if (outputfile.Trim() != "")
                {
                    autosavename = outputfile.Trim();
                }
                // A "selection" is saved beside its input only, and the document is let go as
                // SaveDocument does.
                if (outputfile.Trim() == "selection")
                {
                    // SaveDocument_Multiple writes only .doc and .docx inputs, and only while
                    // chk_opendoc is checked.
                    SaveDocument_Multiple(inputfile);
                    status_txt.Text = timep;
                    Globals.Document = null;
                }
                else
                    SaveDocument();
                // Set after saving, so it replaces any status text shown during the save.
                status_txt.Text = timep;
            }
            catch (Exception ex)
            {
                msg = ex.Message;
                if (btn_convertbatch.Enabled)
                    MessageBox.Show(msg);
                errlog = errlog + msg + "  FilePath : " + inputfile + "\r\n";
            }
        }
        #endregion

        #region Helper Function
        /// <summary>
        /// True when charac contains any entry of chartable. Callers pass single characters, so in
        /// practice an entry matches when it equals that character.
        /// </summary>
        private bool checkinarray(String charac,String[] chartable)
        {
            foreach (string chr in chartable)
            {
                if (charac.Contains(chr))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Lower-cases the name before the lookup, so fontnames must hold lower-case keys to match.
        /// </summary>
        private bool checkifbanglafont(String fontname)
        {
            if (fontnames.Contains(fontname.ToLower()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same test as checkifbanglafont, run against fontnamesu.
        /// </summary>
        private bool checkifbanglafontu(String fontname)
        {
            if (fontnamesu.Contains(fontname.ToLower()))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Replaces each key with its value in turn, in the Hashtable's enumeration order, on text
        /// already changed by earlier keys.
        /// </summary>
        private string convert_to_bangla(String non_uni_text, Hashtable conv_hash_table)
        {
            //Foreach both of them, if the non_uni_text contains any of the hashtable key,
            //simultaneous replace with the value. 
            IDictionaryEnumerator enumerator = conv_hash_table.GetEnumerator();
            while (enumerator.MoveNext())
            {
                non_uni_text = non_uni_text.Replace(enumerator.Key.ToString(), enumerator.Value.ToString());
            }
            
            return non_uni_text;
        }

        /// <summary>
        /// Each entry has the form "from+to", as built by populate_conv_tablea. Pairs are applied
        /// in list order, each on the result of the last.
        /// </summary>
        private string convert_to_bangla(String non_uni_text, ArrayList conv_array_list)
        {
            foreach (object str in conv_array_list)
            {
                string[] val = str.ToString().Split('+');
                non_uni_text = non_uni_text.Replace(val[0], val[1]);
            }
            
            return non_uni_text;
        }
        /// <summary>
        /// Converts one run's text in three steps. First come group replacements from paired ansi
        /// and unicode lists. Next, a per-character remap through conv_basic_unicode also moves
        /// prefix signs after the next character. When status is 0, a final scan leaves mark, find
        /// and len set for the caller. status is copied into mark first, so status 2 skips the scan
        /// and leaves mark at 2. On any exception, the error is added to errlog and null is
        /// returned.
        /// </summary>
        private string convert_to_bangla(string non_uni_text, Hashtable conv_hash_ansi, Hashtable conv_hash_unicode,
                            Hashtable conv_basic_ansi, Hashtable conv_basic_unicode, Hashtable conv_prefix, Hashtable conv_postfix, ArrayList conversion_occurance,int status)
        {

            try
            {
                mark = status;
                // charset is the trimmed input before any replacement. Both later steps act only
                // on characters found in it, so characters produced by the group replacements and
                // absent from the input are left alone.
                String charset = non_uni_text.Trim();
                string currvar = "";
                // conversion_occurance lists group keys. A group applies when its key occurs in
                // the text as changed so far, and key "1" always applies. Item i of the ansi list
                // under that key is replaced by item i of the unicode list under the same key.
                foreach (object o in conversion_occurance)
                {
                    currvar =o.ToString();
                    if (non_uni_text.Contains(currvar)|| currvar=="1")
                    {
                      

                        List<string> conv_array_list_ansi = (List<string>)conv_hash_ansi[currvar];
                        List<string> conv_array_list_unicode = (List<string>)conv_hash_unicode[currvar];

                        for (int i = 0; i < conv_array_list_ansi.Count; i++)
                        {
                            non_uni_text = non_uni_text.Replace(conv_array_list_ansi[i], conv_array_list_unicode[i]);
                        }
                    }
                }

                string currchar;
                // One slot per character of the replaced text; a slot may end up holding a longer
                // string, since mapped values need not be one character.
                string[] output_chars = new string[non_uni_text.Length];
                for (int i = 0; i < non_uni_text.Length; i++)
                {

                    currchar = non_uni_text[i].ToString();
                    output_chars[i] = non_uni_text[i].ToString();
                    // Whitespace, ASCII punctuation and digits, curly single quotes and Bengali
                    // digits fail the condition below and are copied through unchanged.
                    if (charset.Contains(currchar))
                    {
                        if (currchar != "" && currchar != " " && currchar != "," && currchar != "-" && currchar != "/" && currchar != "(" && currchar != ")" && currchar != ":" &&
                            currchar != "\t" && currchar != "." && currchar != "!"
                            && currchar != "#" && currchar != "$" && currchar != "%" && currchar != "&" && currchar != "'" && currchar != "*"
                            && currchar != "+" && currchar != ";" && currchar != "<" && currchar != "="
                            && currchar != ">" && currchar != "?" && currchar != "@" && currchar != "[" && currchar != "]" && currchar != "^"
                            && currchar != "_" && currchar != "`" && currchar != "0" && currchar != "1"
                            && currchar != "2" && currchar != "3" && currchar != "4" && currchar != "5" && currchar != "6" && currchar != "7" && currchar != "8" && currchar != "9"
                            && currchar != "‘" && currchar != "’" 
                            && currchar != "-" && currchar != "০" && currchar != "১" && currchar != "২" && currchar != "৩" && currchar != "৪" && currchar != "৫" && currchar != "৬" && currchar != "৭" && currchar != "৮" && currchar != "৯")
                        {
                            string mapped = "";

                            IDictionaryEnumerator val1 = conv_basic_unicode.GetEnumerator();

                            bool match = false;
                            int key_found = 0;
                            // Looks for the charmap key equal to the character; a character with
                            // no key is kept as it is, because key_found stays 0.
                            while (val1.MoveNext())
                            {
                                if (val1.Key.ToString() == currchar)
                                {

                                    key_found = 1;
                                    mapped = currchar.Replace(val1.Key.ToString(), val1.Value.ToString());


                                    // match ends true when any conv_prefix key contains the
                                    // character, and such a character is then written after the
                                    // one that follows it. Example: text "Pk", where P maps to "p"
                                    // and occurs in a prefix key, gives slot 0 "k" and slot 1 "p",
                                    // so the output is "kp". At the end of the text there is
                                    // nothing to swap with, so the original, unmapped character is
                                    // kept.
                                    IDictionaryEnumerator val = conv_prefix.GetEnumerator();
                                    while (val.MoveNext())
                                    {
                                        match = val.Key.ToString().Contains(currchar);
                                        if (match)
                                        {
                                            break;
                                        }
                                    }
                                    val.Reset();
                                    if (match)
                                    {
                                        if (i + 1 < non_uni_text.Length)
                                        {
                                            output_chars[i] = non_uni_text[i + 1].ToString();
                                            output_chars[i + 1] = mapped;
                                            // The next character now stands in slot i, so its
                                            // own pass is skipped and the sign is kept.
                                            i++;
                                        }
                                        else
                                            output_chars[i] = non_uni_text[i].ToString();
                                        break;
                                    }
                                    output_chars[i] = mapped;
                                    break;
                                }
                            }
                            if (key_found == 0)
                            {
                                output_chars[i] = currchar;
                            }

                        }

                    }

                }
                string output = "";
                // Joins the slots in order into the result string.
                for (int i = 0; i < output_chars.Length; i++)
                {
                    if (output_chars[i] != null)
                        output += output_chars[i];
                }
               
                // pos is a form field set to a space on every call.
                pos = " ";

                // A character of the output that also occurs in the input, and is outside the
                // copied-through set (here with a few extra characters), is taken as left
                // unconverted. The loop does not stop at a hit, so find ends as the last such
                // character. Example: input "ab", where only "a" maps (to "A"), gives "Ab". "A" is
                // not in charset but "b" is, so find = "b", mark = 1, and convertdoc splits the
                // run around each "b".
                if (mark == 0)
                {
                    string outchar;
                    for (int i = 0; i < output.Length; i++)
                    {
                        outchar = output[i].ToString();
                        if (charset.Contains(outchar))
                        {
                            if (outchar != "" && outchar != " " && outchar != "," && outchar != "-" && outchar != "/" && outchar != "(" && outchar != ")"
                                && outchar != ":" && outchar != "\t" && outchar != "." && outchar != "!" && outchar != "#" && outchar != "$"
                                && outchar != "%" && outchar != "&" && outchar != "'" && outchar != "*" && outchar != "+" && outchar != ";" && outchar != "<" && outchar != "="
                                && outchar != ">" && outchar != "?" && outchar != "@" && outchar != "[" && outchar != "]" && outchar != "^"
                                && outchar != "_" && outchar != "`" && outchar != "0"
                                && outchar != "1" && outchar != "2" && outchar != "3" && outchar != "4" && outchar != "5" && outchar != "6" && outchar != "7" && outchar != "8" && outchar != "9"
                                && outchar != "‘" && outchar != "’" && outchar != "\x0090" 
                                && outchar != "-" && !outchar.Contains(".")
                                && outchar != "০" && outchar != "১" && outchar != "২" && outchar != "৩" && outchar != "৪" && outchar != "৫" && outchar != "৬" && outchar != "৭" && outchar != "৮" && outchar != "৯"&&outchar!="Ò"&&outchar!="Ó")
                            {
                                len = output.Length - position;
                                find = outchar;
                                mark = 1;
                            }
                        }

                    }
                }

                return output;

                }
               catch (Exception e)
               {
                  errlog+=e.ToString()+"  Index Problem : \r\n";
               }
               return null;
        }

        /// <summary>
        /// Applies the two lists as pairs: item i of the first is replaced by item i of the second,
        /// each on the result of the last.
        /// </summary>
        private string convert_to_bangla(String non_uni_text, List<string> conv_array_list_ansi, List<string> conv_array_list_unicode)
        {
            for (int i = 0; i < conv_array_list_ansi.Count; i++)
            {
                non_uni_text = non_uni_text.Replace(conv_array_list_ansi[i], conv_array_list_unicode[i]);
            }
            
            return non_uni_text;
        }
        #endregion Helper Function

        #region stringReplace
        /// <summary>
        /// Returns a new string in which all occurrences of a specified string in the current instance are replaced with another specified string according the type of search to use for the specified string.  
        /// </summary> 
        /// <returns> 
        /// A string that is equivalent to the current string except that all instances of pattern are replaced with replacement.  
        /// If pattern is not found in the current instance, the method returns the current instance unchanged. 
        /// </returns> 
        /// <param name="original">The string performing the replace method.</param> 
        /// <param name="comparisonType">The type of search to use for the specified string. (Ignorecase)</param> 
        /// <param name="pattern">The string to be replaced.</param> 
        /// <param name="replacement">The string to replace all occurrences of pattern.</param>
        /// <filterpriority>1</filterpriority>
        /// <exception cref="T:System.ArgumentException">comparisonType is not a valid System.StringComparison value.</exception>
        public static string Replace(string original, string pattern, string replacement, System.StringComparison comparisonType)
        {
            // A null original gives null.
            if (original == null)
            {
                return null;
            }

            // IndexOf would find an empty pattern at every position, and lastPos would never
            // advance, so the original is returned as it is.
            if (String.IsNullOrEmpty(pattern))
            {
                return original;
            }

            int lenPattern = pattern.Length;
            int idx = -1;
            int lastPos = 0;
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            while (true)
            {
                // Searches from lastPos with the given comparison, so an ignore-case comparison
                // also replaces differently cased matches.
                idx = original.IndexOf(pattern, lastPos, comparisonType);
                if (idx < 0)
                {
                    result.Append(original, lastPos, original.Length - lastPos);
                    break;
                }

                result.Append(original, lastPos, idx - lastPos);
                result.Append(replacement);

                // Resumes after the match, so matches never overlap and replacement text is never
                // searched. Example with OrdinalIgnoreCase: "aAa", pattern "a" and replacement "b"
                // match at 0, 1 and 2, giving "bbb".
                lastPos = idx + lenPattern;
            }

            return result.ToString();
        }
        #endregion
        #region populatefunc
        /// <summary>
        /// Loads key/value pairs from a file in the application's startup folder. Each non-blank
        /// line is split on single spaces; the first token becomes the key and the second the
        /// value. A later line with the same key overwrites an earlier one. A line without a second
        /// token throws, the message is shown, and the pairs read so far are returned.
        /// </summary>
        Hashtable populate_conv_tableh(string filename)
        {
            Hashtable fontnames = new Hashtable();
            StreamReader file = null;
            try
            {
                String lineval;
                file = new StreamReader(Application.StartupPath + "\\" + filename);
                lineval = file.ReadLine();
                while (lineval != null)
                {
                    if (lineval.Trim() != "")
                    {
                        // Splitting on one space yields an empty token for each extra space, so "a
                        // b" gives key "a" an empty value.
                        string[] val = lineval.Split(' ');
                        fontnames[val[0].Trim()] = val[1].Trim();
                    }
                    lineval = file.ReadLine();
                }
                file.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Populating Conversion Table " + ex.Message);
            }
            finally
            {
                // The reader is closed in finally as well, so it is released when reading fails
                // part way.
                if (file != null)
                    file.Close();
            }
            
            return fontnames;
        }

        /// <summary>
        /// Reads the same line layout as populate_conv_tableh but stores the given value under
        /// every first token. If reading fails, the message is shown and the keys read so far are
        /// returned.
        /// </summary>
        Hashtable populate_conv_tableh1(string filename,int value)
        {
            Hashtable fontnames = new Hashtable();
            try
            {
                String lineval;
                StreamReader file = new StreamReader(Application.StartupPath + "\\" + filename);
                lineval = file.ReadLine();
                while (lineval != null)
                {
                    if (lineval.Trim() != "")
                    {
                        string[] val = lineval.Split(' ');
                        fontnames[val[0].Trim()] = value;
                    }
                    lineval = file.ReadLine();
                }
                file.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Populating Conversion Table " + ex.Message);
            }
            
            return fontnames;
        }


        /// <summary>
        /// Builds a "first+second" string from each non-blank line, the form that the ArrayList
        /// overload of convert_to_bangla splits on '+', then sorts the list with LengthCompSorter.
        /// </summary>
        ArrayList populate_conv_tablea(string filename)
        {
            ArrayList conv_list = new ArrayList();
            StreamReader file = null;
            try
            {
                file = new StreamReader(Application.StartupPath + "\\" + filename);
                string lineval;
                lineval = file.ReadLine();
                while (lineval != null)
                {
                    if (lineval.Trim() != "")
                    {
                        string[] val = lineval.Split(' ');
                        conv_list.Add(val[0].Trim() + "+" + val[1].Trim());
                    }
                    lineval = file.ReadLine();
                }
                file.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Populating Conversion Table " + ex.Message);
            }
            finally
            {
                if (file != null)
                    file.Close();
            }
            IComparer myComparer = new LengthCompSorter();
            conv_list.Sort(myComparer);
            return conv_list;
        }
        /// <summary>
        /// Keeps only the first token of each non-blank line, then sorts the list with
        /// LengthCompSorter.
        /// </summary>
        ArrayList populate_conv_tablea_val(string filename)
        {
            ArrayList conv_list = new ArrayList();
            try
            {
                StreamReader file = new StreamReader(Application.StartupPath + "\\" + filename);
                String lineval;
                lineval = file.ReadLine();
                while (lineval != null)
                {
                    if (lineval.Trim() != "")
                    {
                        string[] val = lineval.Split(' ');
                        conv_list.Add(val[0].Trim());
                    }
                    lineval = file.ReadLine();
                }
                file.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Populating Conversion Table " + ex.Message);
            }

            IComparer myComparer = new LengthCompSorter();
            conv_list.Sort(myComparer);
            return conv_list;
        }



        #endregion populate
        #region temp function
        /// <summary>
        /// Writes each item with its zero-based index, one per line, then writes a blank line to
        /// the console.
        /// </summary>
        public static void PrintIndexAndValues(IEnumerable myList)
        {
            int i = 0;
            foreach (Object obj in myList)
                Console.WriteLine("\t[{0}]:\t{1}", i++, obj);
            Console.WriteLine();
        }
        #endregion temp function

        #region Save Documents

        /// <summary>
        /// Writes Globals.Slide to autosavename or, when that is blank, to a name from
        /// Dialogs.SavePPTDocument. Only a ".ppt" extension is written; the file is then opened
        /// when chk_openppt is checked.
        /// </summary>
        private void SaveDocumentSlide()
        {
            string fileName = "";
            if (autosavename.Trim() == "")
            {
                fileName = Dialogs.SavePPTDocument();
            }
            else
            {
                fileName = autosavename;
            }
            // An empty name, or no slide loaded, ends the method before the cursor is changed.
            if (fileName.Equals(String.Empty)) return;
            if (Globals.Slide == null) return;
            if (Globals.Document != null)
            {
                Globals.Document.SaveOptions.ExportPrettyFormat = true;
            }
            Application.DoEvents();
            Cursor cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                //Saves the file
                switch (Path.GetExtension(fileName))
                {
                    case ".ppt":
                         Globals.Slide.Write(fileName);
                         if (chk_openppt.Checked)
                         {
                             System.Diagnostics.Process.Start(fileName);
                         }
                        break;
                }

            }
            catch (Exception)
            {
                // Write errors are reported only outside a batch, as in convertdoc.
                if (btn_convertbatch.Enabled)
                    MessageBox.Show("Could not save file. Probably file is already open");
            }
            Cursor.Current = cur;
            // Cleared on every path past the early returns, including after a failed write.
            Globals.Document = null;
        }
        /// <summary>
        /// Saves whichever of Globals.Document, Globals.Book and Globals.Slide is loaded, choosing
        /// the writer by file extension. The name comes from autosavename or, when that is blank,
        /// from the dialog matching the first loaded object in that order.
        /// </summary>
        private void SaveDocument()
        {
            // Firstly, we have to get the file name via Save File Dialog
            string fileName = "";
            if (autosavename.Trim() == "")
            {
                if (Globals.Document != null)
                {
                    fileName = Dialogs.SaveDocument();
                }
                else if (Globals.Book != null)
                {
                    fileName = Dialogs.SaveExcelDocument();
                }
                else if (Globals.Slide != null)
                {
                    fileName = Dialogs.SavePPTDocument();
                }

            }
            else
            {
                fileName = autosavename;
            }
            if (fileName.Equals(String.Empty)) return;
            if (Globals.Document == null && Globals.Book == null && Globals.Slide == null) return;
            if (Globals.Document != null)
            {
                Globals.Document.SaveOptions.ExportPrettyFormat = true;
            }
            Application.DoEvents();
            Cursor cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                //Saves the file
                switch (Path.GetExtension(fileName))
                {
                    // Extensions are matched exactly, case included; any extension not listed,
                    // upper-case ones among them, falls to default and saves the Word document
                    // without an explicit format.
                    case ".doc":
                        Globals.Document.Save(fileName, Aspose.Words.SaveFormat.Doc);
                        if (chk_opendoc.Checked)
                        {
                            // Process.Start on a file name opens it with the program the shell
                            // links to its extension.
                            System.Diagnostics.Process.Start(fileName);
                        }
                        break;
                    case ".docx":
                        Globals.Document.Save(fileName, Aspose.Words.SaveFormat.Docx);
                        if (chk_opendoc.Checked)
                        {
                            System.Diagnostics.Process.Start(fileName);
                        }
                        break;
                    case ".xls":
                        Globals.Book.Save(fileName, FileFormatType.Excel97To2003);
                        if (chk_openxls.Checked)
                        {
                            System.Diagnostics.Process.Start(fileName);
                        }
                        break;
                    case ".xlsx":
                        Globals.Book.Save(fileName, FileFormatType.Excel2007Xlsx);
                        if (chk_openxls.Checked)
                        {
                            System.Diagnostics.Process.Start(fileName);
                        }
                        break;
                    case ".ods":
                        Globals.Book.Save(fileName, FileFormatType.ODS);
                        if (chk_openxls.Checked)
                        {
                            System.Diagnostics.Process.Start(fileName);
                        }
                        break;
                    case ".ppt":
                        Globals.Slide.Write(fileName);
                        if (chk_openppt.Checked)
                        {
                            System.Diagnostics.Process.Start(fileName);
                        }
                        break;
                    case ".rtf":
                        Globals.Document.Save(fileName, Aspose.Words.SaveFormat.Rtf);
                        if (chk_opendoc.Checked)
                        {
                            System.Diagnostics.Process.Start(fileName);
                        }
                        break;
                    // XML, HTML and text outputs are never opened after saving.
                    case ".xml":
                        Globals.Document.Save(fileName, Aspose.Words.SaveFormat.WordML);
                        break;
                    case ".html":
                        Globals.Document.Save(fileName, Aspose.Words.SaveFormat.Html);
                        break;
                    case ".txt":
                        Globals.Document.Save(fileName, Aspose.Words.SaveFormat.Text);
                        break;
                    case ".pdf":
                        break;
                    case ".AsposePdf":
                        Globals.Document.Save(fileName, Aspose.Words.SaveFormat.AsposePdf);
                        break;
                    default:
                        Globals.Document.Save(fileName);
                        break;
                }

            }
            catch (Exception)
            {
                if (btn_convertbatch.Enabled)
                    MessageBox.Show("Could not save file. Probably file is already open");
            }
            Cursor.Current = cur;
            // As in SaveDocumentSlide, the Word document is let go only once the early returns are
            // passed.
            Globals.Document = null;
        }

          
        /// <summary>
        /// Saves Globals.Document beside the input with "_Unicode" added before the same extension;
        /// for example, report.docx becomes report_Unicode.docx, and Save picks the format from
        /// that extension. Only .doc and .docx inputs are written, and only while chk_opendoc is
        /// checked; Globals.Document is left for the caller to clear.
        /// </summary>
        private void SaveDocument_Multiple(string file)
        {
            string ext = Path.GetExtension(file);

                switch (ext)
                {
                    case ".doc":
                        if (chk_opendoc.Checked)
                        {
                            // LastIndexOf finds the extension's own dot, because the switch has
                            // already matched the extension, so dots in folder names do not affect
                            // the cut.
                            int leng = file.LastIndexOf(".");
                            string nm = file.Substring(0, leng) + "_Unicode";
                            Globals.Document.Save(nm+".doc");
                        }
                        break;
                    case ".docx":
                        if (chk_opendoc.Checked)
                        {
                            int leng1 = file.LastIndexOf(".");
                            string nm = file.Substring(0, leng1) + "_Unicode";
                            Globals.Document.Save(nm+".docx");
                        }
                        break;
                }
        }

        /// <summary>
        /// Writes the converted presentation beside the input as name_Unicode.ppt, as
        /// SaveDocument_Multiple does for Word.
        /// </summary>
        private void SaveDocument_ppt(string file)
        {
            // The name is cut at the last dot, which belongs to the matched ".ppt"; any other
            // extension writes nothing.
            if (Path.GetExtension(file) == ".ppt")
            {
                Globals.Slide.Write(file.Substring(0, file.LastIndexOf(".")) + "_Unicode.ppt");
            }
        }
    }
    #endregion Save Document
}
