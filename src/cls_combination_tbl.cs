/*
 * Builds, for one font, lookup tables that map each ANSI base glyph to a list of ANSI glyph
 * sequences and a list of Unicode sequences whose entries match by index. getCombination reads
 * character groups through dtbApp and writes each combination as a pair of four-slot patterns into
 * cTableListUnicode and cTableListAnsi. It then expands every pattern with every base into the
 * caller's hashtables. getPosition and getCategory answer per-character questions from _uTable, so
 * they work only after getCombination has loaded it for the font. The GetPos overloads separately
 * copy a font's left and right ANSI glyphs into caller collections, and the DataView, DataTable
 * and DataRow fields are shared scratch state overwritten by each lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace NikoshConverter
{
    public class cls_combination_tbl
    {
        /// <summary>
        /// The font's character table, set by getCombination. getPosition and getCategory filter it
        /// by charunicode and read its positions and type columns; before it is set, both lookups
        /// return null.
        /// </summary>
        private DataTable _uTable;
        /// <summary>
        /// Scratch table and row written by every filtered lookup. Their contents hold only until
        /// the next getPosition, getCategory or sspmod lookup runs.
        /// </summary>
        private DataTable dt;
        private DataRow _row1;
        /// <summary>
        /// Always taken from _uTable.DefaultView, so each lookup replaces the RowFilter left by the
        /// previous one.
        /// </summary>
        private DataView _dataView;
        
        string str = string.Empty;
        string ansiMark = string.Empty;
        string str1;
        string pos;
        string cat;
        /// <summary>
        /// Unicode and ANSI text of the first _uTable row of type sspmod, read once per
        /// getCombination call and used in every pattern that carries that character.
        /// </summary>
        string sCharuni, sCharbj;
        string spchar;
        string uCode1, uCode2, uCode3, nuCodeLeft , nuCode1 , nuCode2 , nuCodeRight , uniCode , nonUnicode;
        string type, left, right;
        string uniBase, ansiBase;

        /// <summary>
        /// Lists of GroupList pairs (uniCode, nonUnicode) loaded per font from dtbApp. Each list is
        /// cleared before it is refilled, so a second getCombination call does not accumulate
        /// entries.
        /// </summary>
        List<GroupList> groupList_modifier_all = new List<GroupList>(); //mod & sm
        List<GroupList> groupList_modifier_only = new List<GroupList>();
        List<GroupList> groupList_smodifier_spmod = new List<GroupList>();
        List<GroupList> groupList_smodifier_spmodx = new List<GroupList>();
        List<GroupList> groupList_smodifier_spmodp = new List<GroupList>();
        List<GroupList> groupList_symbol = new List<GroupList>();
        /// <summary>
        /// Entries are string[2], with the Unicode text at index 0 and the ANSI text at index 1.
        /// </summary>
        ArrayList groupList_base = new ArrayList();
        ArrayList groupList_charecter_map = new ArrayList();

        /// <summary>
        /// Parallel pattern lists: every Add to one is paired with an Add to the other, so entry j
        /// of each describes the same combination. Unicode entries are {type, u1, u2, u3} and ANSI
        /// entries are {left, a1, a2, right}; empty strings mark unused slots.
        /// </summary>
        ArrayList cTableListAnsi = new ArrayList();
        ArrayList cTableListUnicode = new ArrayList();
        DTBAppLib dtbApp;


        public cls_combination_tbl()
        {
            dtbApp = new DTBAppLib();
           
        }

        /// <summary>
        /// Clears and fills the four caller tables for font. conversion_table_ansi and
        /// conversion_table_unicode are keyed by ANSI base text, and the two lists under a key have
        /// the same length and order, one entry per pattern; the "1" key holds the symbol lists.
        /// The basic tables come from the character map and are also keyed by ANSI text.
        /// </summary>
        public void getCombination(Hashtable conversion_table_ansi, Hashtable conversion_table_unicode,Hashtable conversion_table_ansi_basic,Hashtable conversion_table_unicode_basic,string font)
        {
            try
            {
                // The caller's tables are emptied first, so entries from a previously converted
                // font do not remain alongside the new ones.
                conversion_table_ansi.Clear();
                conversion_table_unicode.Clear();

                conversion_table_ansi_basic.Clear();
                conversion_table_unicode_basic.Clear();

                groupList_charecter_map.Clear();

                // Must run before the getPosition and getCategory calls below, which read this
                // table.
                _uTable = dtbApp.getUnicodeTable(font);

                #region mod&sm only
                groupList_modifier_all.Clear();

                foreach (DataRow r in dtbApp.getModifiersUnicode(font).Rows)
                {
                    // Values are trimmed, so padding in the source columns never reaches a
                    // pattern.
                    groupList_modifier_all.Add(new GroupList(r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim()));
                }

                //chareter map...
                foreach (DataRow r in dtbApp.getCharectermap(font).Rows)
                {
                    groupList_charecter_map.Add(new string[] { r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim()});
                }

                #endregion

                groupList_modifier_only.Clear();

                foreach (DataRow r in dtbApp.getModifiersOnlyUnicode(font).Rows)
                {
                    groupList_modifier_only.Add(new GroupList(r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim()));
                }

                groupList_smodifier_spmod.Clear();
                foreach (DataRow r in dtbApp.getSpModifierHighUnicode(font).Rows)
                {
                    groupList_smodifier_spmod.Add(new GroupList(r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim()));
                }

                groupList_smodifier_spmodx.Clear();
                foreach (DataRow r in dtbApp.getSModifierMultipleUnicode(font).Rows)
                {
                    groupList_smodifier_spmodx.Add(new GroupList(r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim()));
                }

                groupList_smodifier_spmodp.Clear();
                foreach (DataRow r in dtbApp.getModifierPlusUnicode(font).Rows)
                {
                    groupList_smodifier_spmodp.Add(new GroupList(r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim()));
                }


                groupList_symbol.Clear();
                foreach (DataRow r in dtbApp.getsymbol(font).Rows)
                {
                    groupList_symbol.Add(new GroupList(r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim()));
                }

                groupList_base.Clear();
                foreach (DataRow r in dtbApp.getBaseUni(font).Rows)
                {
                    // The base list supplies the keys of the final tables; every pattern is later
                    // expanded once per entry here.
                    groupList_base.Add(new string[] { r["charunicode"].ToString().Trim(), r["charansi"].ToString().Trim() });
                }

                // The filter stays on the shared view until getPosition or getCategory replaces
                // it.
                _dataView = _uTable.DefaultView;
                _dataView.RowFilter = "type='sspmod' ";
                dt = _dataView.ToTable();
                // A font without any sspmod row makes Rows[0] throw, and getCombination fails.
                _row1 = dt.Rows[0];
                sCharuni = _row1["charunicode"].ToString();
                sCharbj = _row1["charansi"].ToString();

                #region work
                cTableListUnicode.Clear();
                cTableListAnsi.Clear();

                // First family: a spmodx entry whose category is not modx, combined with each
                // spmod entry and each modifier_only entry. In Unicode it reads base, g1, g2, g;
                // in ANSI the spmod glyph ansiMark and g's glyph are tried in both orders.
                foreach (GroupList g in groupList_smodifier_spmodx)
                {
                    cat = getCategory(g.uniCode);
                    if (!cat.Equals("modx"))
                    {
                        foreach (GroupList g1 in groupList_smodifier_spmod)
                        {
                            foreach (GroupList g2 in groupList_modifier_only)
                            {
                                left = "";
                                right = "";
                                ansiMark = "";

                                // Splits g2's ANSI glyph around the base. Position "L" puts the
                                // whole glyph before the base. Otherwise a two-character glyph has
                                // its first character before the base and its second after it (for
                                // "PQ": left "P", right "Q"), and a single character goes after.
                                // Characters past the second are not used.
                                pos = getPosition(g2.uniCode);
                                if (pos.Equals("L"))
                                {
                                    left = g2.nonUnicode;
                                    ansiMark = g1.nonUnicode;
                                }
                                else
                                {
                                    if (g2.nonUnicode.Length > 1)
                                    {
                                        left = g2.nonUnicode.Substring(0, 1);
                                        ansiMark = g1.nonUnicode;
                                        right = g2.nonUnicode.Substring(1, 1);
                                    }
                                    else
                                    {
                                        right = g2.nonUnicode;
                                        ansiMark = g1.nonUnicode;
                                    }
                                }
                                
                                // Without a right part two ANSI orders are emitted; with one, a
                                // third order puts g's glyph after the right part.
                                if (right.Equals(""))
                                {
                                    cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, g.uniCode });
                                    cTableListAnsi.Add(new string[] { left, ansiMark, g.nonUnicode, right });

                                    cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, g.uniCode });
                                    cTableListAnsi.Add(new string[] { left, g.nonUnicode, ansiMark, right });
                                }
                                else
                                {
                                    cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, g.uniCode });
                                    cTableListAnsi.Add(new string[] { left, ansiMark, g.nonUnicode, right });

                                    cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, g.uniCode });
                                    cTableListAnsi.Add(new string[] { left, g.nonUnicode, ansiMark, right });

                                    cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, g.uniCode });
                                    cTableListAnsi.Add(new string[] { left, ansiMark, right, g.nonUnicode });
                                }
                            }
                        }
                    }
                }

                // Same split as above, but without any spmodx entry; the sspmod character takes
                // the slot g held.
                foreach (GroupList g1 in groupList_smodifier_spmod)
                {
                    foreach (GroupList g2 in groupList_modifier_only)
                    {
                        left = "";
                        right = "";
                        ansiMark = "";
                        pos = getPosition(g2.uniCode);

                        if (pos.Equals("L"))
                        {
                            left = g2.nonUnicode;
                            ansiMark = g1.nonUnicode;
                        }
                        else
                        {
                            if (g2.nonUnicode.Length > 1)
                            {
                                left = g2.nonUnicode.Substring(0, 1);
                                ansiMark = g1.nonUnicode;
                                right = g2.nonUnicode.Substring(1, 1);
                            }
                            else
                            {
                                right = g2.nonUnicode;
                                ansiMark = g1.nonUnicode;
                            }
                        }
                        if (right.Equals(""))
                        {
                            // sCharuni always precedes the base in Unicode ("*"). Its ANSI glyph
                            // sCharbj may sit before or after ansiMark, or after the right glyph.
                            cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, g2.uniCode });
                            cTableListAnsi.Add(new string[] { left, ansiMark, sCharbj, right });

                            cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, g2.uniCode });
                            cTableListAnsi.Add(new string[] { left, sCharbj, ansiMark, right });
                        }
                        else
                        {
                            cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, g2.uniCode });
                            cTableListAnsi.Add(new string[] { left, ansiMark, sCharbj, right });

                            cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, g2.uniCode });
                            cTableListAnsi.Add(new string[] { left, sCharbj, ansiMark, right });

                            cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, g2.uniCode });
                            cTableListAnsi.Add(new string[] { left, ansiMark, right, sCharbj });
                        }
                    }
                }

                // Base with one spmod and one modifier_only entry and nothing else. It emits a
                // single ANSI order, with ansiMark directly after the base.
                foreach (GroupList g1 in groupList_smodifier_spmod)
                {
                    foreach (GroupList g2 in groupList_modifier_only)
                    {
                        left = "";
                        right = "";
                        ansiMark = "";
                        pos = getPosition(g2.uniCode);

                        if (pos.Equals("L"))
                        {
                            left = g2.nonUnicode;
                            ansiMark = g1.nonUnicode;
                        }
                        else
                        {
                            if (g2.nonUnicode.Length > 1)
                            {
                                left = g2.nonUnicode.Substring(0, 1);
                                ansiMark = g1.nonUnicode;
                                right = g2.nonUnicode.Substring(1, 1);
                            }
                            else
                            {
                                right = g2.nonUnicode;
                                ansiMark = g1.nonUnicode;
                            }
                        }
                        cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, "" });
                        cTableListAnsi.Add(new string[] { left, ansiMark, "", right });
                    }
                }

                // Every spmod entry with every spmodx entry, with no category filter here. Both
                // ANSI orders are emitted, and there are no left or right parts.
                foreach (GroupList g1 in groupList_smodifier_spmod)
                {
                    foreach (GroupList g2 in groupList_smodifier_spmodx)
                    {
                        cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, "" });
                        cTableListAnsi.Add(new string[] { "", g1.nonUnicode, g2.nonUnicode, "" });

                        cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, "" });
                        cTableListAnsi.Add(new string[] { "", g2.nonUnicode, g1.nonUnicode, "" });
                    }
                }

                // Each modifier_only entry alone with the sspmod character, split around the base
                // by its position as above.
                foreach (GroupList g1 in groupList_modifier_only)
                {
                    left = "";
                    right = "";
                    ansiMark = "";
                    pos = getPosition(g1.uniCode);
                    if (pos.Equals("L"))
                    {
                        left = g1.nonUnicode;
                    }
                    else
                    {
                        if (g1.nonUnicode.Length > 1)
                        {
                            left = g1.nonUnicode.Substring(0, 1);
                            right = g1.nonUnicode.Substring(1, 1);
                        }
                        else
                        {
                            right = g1.nonUnicode;
                        }
                    }
                    // ansiMark stays empty here, so the only variation is where sCharbj sits relative
                    // to the right glyph. A modifier with only a left part gets a single order.
                    if (left.Equals(""))
                    {
                        cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                        cTableListAnsi.Add(new string[] { left, sCharbj, "", right });

                        cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                        cTableListAnsi.Add(new string[] { left, right, "", sCharbj });
                    }
                    else if ((!left.Equals("")) && (!right.Equals("")))
                    {
                        cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                        cTableListAnsi.Add(new string[] { left, sCharbj, "", right });

                        cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                        cTableListAnsi.Add(new string[] { left, right, "", sCharbj });
                    }
                    else
                    {
                        cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                        cTableListAnsi.Add(new string[] { left, sCharbj, "", right });
                    }
                }

                // Each spmod entry alone with the sspmod character, in both ANSI orders. With base
                // "b", sCharbj "S" and entry glyph "m", the two ANSI strings are "bSm" and "bmS",
                // and both match sCharuni, base, entry in Unicode.
                foreach (GroupList g1 in groupList_smodifier_spmod)
                {
                    cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                    cTableListAnsi.Add(new string[] { "", sCharbj, "", g1.nonUnicode });

                    cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                    cTableListAnsi.Add(new string[] { "", g1.nonUnicode, "", sCharbj });
                }

                // Same two orders for each spmodx entry, this time without a category check.
                foreach (GroupList g1 in groupList_smodifier_spmodx)
                {
                    cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                    cTableListAnsi.Add(new string[] { "", sCharbj, "", g1.nonUnicode });

                    cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                    cTableListAnsi.Add(new string[] { "", g1.nonUnicode, "", sCharbj });
                }

                // Same two orders for each spmodp entry; spmodp is used only here.
                foreach (GroupList g1 in groupList_smodifier_spmodp)
                {
                    cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                    cTableListAnsi.Add(new string[] { "", sCharbj, "", g1.nonUnicode });

                    cTableListUnicode.Add(new string[] { "*", sCharuni, g1.uniCode, "" });
                    cTableListAnsi.Add(new string[] { "", g1.nonUnicode, "", sCharbj });
                }

                ///rulata
                foreach (GroupList g1 in groupList_smodifier_spmodx)
                {
                    // A modifier_only entry g2 with a spmodx entry g1 that is not modx. Unlike the
                    // first family, the Unicode order is base, g2, g1. ansiMark holds g1's glyph
                    // and goes before or after the right part.
                    foreach (GroupList g2 in groupList_modifier_only)
                    {
                        left = "";
                        right = "";
                        ansiMark = "";
                        cat = getCategory(g1.uniCode);
                        if (!cat.Equals("modx"))
                        {
                            pos = getPosition(g2.uniCode);
                            if (pos.Equals("L"))
                            {
                                left = g2.nonUnicode;
                                ansiMark = g1.nonUnicode;
                            }
                            else
                            {
                                if (g2.nonUnicode.Length > 1)
                                {
                                    left = g2.nonUnicode.Substring(0, 1);
                                    ansiMark = g1.nonUnicode;
                                    right = g2.nonUnicode.Substring(1, 1);
                                }
                                else
                                {
                                    right = g2.nonUnicode;
                                    ansiMark = g1.nonUnicode;
                                }
                            }

                            // An entry with only a left part gets a single order, since there is
                            // no right part to swap with.
                            if (left.Equals(""))
                            {
                                cTableListUnicode.Add(new string[] { "#", g2.uniCode, g1.uniCode, "" });
                                cTableListAnsi.Add(new string[] { left, ansiMark, "", right });

                                cTableListUnicode.Add(new string[] { "#", g2.uniCode, g1.uniCode, "" });
                                cTableListAnsi.Add(new string[] { left, right, "", ansiMark });
                            }
                            else if ((!left.Equals("")) && (!right.Equals("")))
                            {
                                cTableListUnicode.Add(new string[] { "#", g2.uniCode, g1.uniCode, "" });
                                cTableListAnsi.Add(new string[] { left, ansiMark, "", right });

                                cTableListUnicode.Add(new string[] { "#", g2.uniCode, g1.uniCode, "" });
                                cTableListAnsi.Add(new string[] { left, right, "", ansiMark });
                            }
                            else
                            {
                                cTableListUnicode.Add(new string[] { "#", g2.uniCode, g1.uniCode, "" });
                                cTableListAnsi.Add(new string[] { left, ansiMark, "", right });
                            }
                        }
                    }
                }

                // Ordered pairs of spmodx entries, including an entry paired with itself, where
                // the second is not modx. Both ANSI orders are emitted.
                foreach (GroupList g1 in groupList_smodifier_spmodx)
                {
                    foreach (GroupList g2 in groupList_smodifier_spmodx)
                    {
                        cat = getCategory(g2.uniCode);
                        if (!cat.Equals("modx"))
                        {
                            cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, "" });
                            cTableListAnsi.Add(new string[] { "", g1.nonUnicode, "", g2.nonUnicode });

                            cTableListUnicode.Add(new string[] { "#", g1.uniCode, g2.uniCode, "" });
                            cTableListAnsi.Add(new string[] { "", g2.nonUnicode, "", g1.nonUnicode });
                        }
                    }
                }

                // Single-modifier patterns from modifier_all. An entry equal to sCharuni becomes a
                // "*" pattern: base "b" with sCharbj "S" gives ANSI "bS" and Unicode sCharuni
                // followed by the Unicode base. Any other entry is a "#" pattern split by
                // position; a two-character glyph "PQ", for example, gives ANSI "PbQ".
                foreach (GroupList g1 in groupList_modifier_all)
                {
                    left = "";
                    right = "";
                    if (!g1.uniCode.Equals(sCharuni))
                    {
                        type = "#";
                        pos = getPosition(g1.uniCode);
                        if (pos.Equals("L"))
                        {
                            left = g1.nonUnicode;
                        }
                        else
                        {
                            if (g1.nonUnicode.Length > 1)
                            {
                                left = g1.nonUnicode.Substring(0, 1);
                                right = g1.nonUnicode.Substring(1, 1);
                            }
                            else
                            {
                                right = g1.nonUnicode;
                            }
                        }
                    }
                    else
                    {
                        type = "*";
                        right = sCharbj;
                    }
                    cTableListUnicode.Add(new string[] { type, g1.uniCode, "", "" });
                    cTableListAnsi.Add(new string[] { left, "", "", right });
                }

                // Empty pattern: every base expands to its own ANSI text and its own Unicode text,
                // as the last entry of each list.
                cTableListUnicode.Add(new string[] { "#", "", "", "" });
                cTableListAnsi.Add(new string[] { "", "", "", "" });
                
                // lstTemp1 collects symbol Unicode text and lstTemp2 symbol ANSI text; both are
                // filled only by the symbol loop at the end.
                List<string> lstTemp1 = new List<string>();
                List<string> lstTemp2 = new List<string>();

                // Maps ANSI base to Unicode base and drives both expansion loops below.
                Hashtable conversion_table_ansi_short = new Hashtable();

                foreach (var temp in groupList_base) //base loop
                {
                    string[] ss1 = (string[])temp;
                    uniBase = ss1[0];
                    ansiBase = ss1[1];
                    // Hashtable.Add throws on a repeated ANSI base. The catch below then passes the
                    // failure on to the caller.
                    conversion_table_ansi_short.Add(ansiBase, uniBase);
                }

                foreach (var temp in groupList_charecter_map) //charecter map
                {
                    string[] ss1 = (string[])temp;
                    uniBase = ss1[0];
                    ansiBase = ss1[1];
                    // Hashtable.Add throws here too if the character map repeats an ANSI value.
                    // The basic ANSI table maps each ANSI value to itself.
                    conversion_table_ansi_basic.Add(ansiBase, ansiBase);
                    conversion_table_unicode_basic.Add(ansiBase, uniBase);
                }

                // Builds one ANSI list per base. A pattern with an empty left slot starts with the
                // base; otherwise the left glyph comes first. With base "b" and pattern {"P", "m",
                // "", "Q"}, the result is "PbmQ".
                IDictionaryEnumerator enumerateD1 = conversion_table_ansi_short.GetEnumerator();
                while (enumerateD1.MoveNext())
                {
                    List<string> lnonU = new List<string>();
                    nonUnicode = enumerateD1.Key.ToString();
                    for (int j = 0; j < cTableListAnsi.Count; j++)
                    {
                        string[] ss2 = (string[])cTableListAnsi[j];
                        nuCodeLeft = ss2[0];
                        nuCode1 = ss2[1];
                        nuCode2 = ss2[2];
                        nuCodeRight = ss2[3];

                        if (nuCodeLeft.Equals(""))
                        {
                            str1 = nonUnicode + nuCode1 + nuCode2 + nuCodeRight;
                        }
                        else
                        {
                            str1 = nuCodeLeft + nonUnicode + nuCode1 + nuCode2 + nuCodeRight;
                        }
                        lnonU.Add(str1);
                    }
                    conversion_table_ansi.Add(enumerateD1.Key.ToString(), lnonU);
                }

                // Enumerates the same table again. Key is the ANSI base and Value the Unicode
                // base, so conversion_table_unicode is also keyed by ANSI text, and its lists line
                // up with conversion_table_ansi by pattern index.
                IDictionaryEnumerator enumerateD2 = conversion_table_ansi_short.GetEnumerator();
                while (enumerateD2.MoveNext())
                {
                    List<string> lnU = new List<string>();
                    uniCode = enumerateD2.Value.ToString();
                    for (int j = 0; j < cTableListUnicode.Count; j++)
                    {
                        string[] ss2 = (string[])cTableListUnicode[j];
                        spchar = ss2[0];
                        uCode1 = ss2[1];
                        uCode2 = ss2[2];
                        uCode3 = ss2[3];
                        // "*" puts uCode1 before the base and "#" puts the base first. With
                        // Unicode base "U", pattern {"*", "s", "m", ""} gives "sUm" and {"#", "m",
                        // "", ""} gives "Um".
                        if (spchar.Equals("*"))
                        {
                            str = uCode1 + uniCode + uCode2 + uCode3;
                        }
                        else
                        {
                            str = uniCode + uCode1 + uCode2 + uCode3;
                        }
                        lnU.Add(str);

                    }
                    conversion_table_unicode.Add(enumerateD2.Key.ToString(), lnU);
                }
                
                #region bijoy
                // Symbols go in as one pair of lists under key "1", matched by index. If a base's
                // ANSI text is "1", one of these Adds throws because the key is already present.
                foreach (GroupList g in groupList_symbol)
                {
                    str = g.uniCode.Trim();
                    str1 = g.nonUnicode.Trim();
                    {
                        lstTemp2.Add(str1.Trim());
                        lstTemp1.Add(str.Trim());
                    }
                }
                conversion_table_ansi.Add("1", lstTemp2);
                conversion_table_unicode.Add("1", lstTemp1); 
                #endregion

                #endregion
            }
            catch (Exception ex)
            {
                // Any failure goes on to the caller, which shows it and keeps none of this font's
                // incomplete tables.
                throw;
            }
        }

        //tab1
        public void GetPos(ArrayList conversion_table_Left, ArrayList conversion_table_right, string font)
        {
            // Appends the charansi value of each getleft row, then of each getright row, to the
            // caller's lists without clearing them, so duplicates are kept. A non-string charansi
            // makes the cast throw; the catch ends the copy and keeps whatever was already added.
            try
            {
                DataTable dt_left = dtbApp.getleft(font);
                foreach (DataRow r in dt_left.Rows)
                {
                    conversion_table_Left.Add((string)r["charansi"]);
                }
                DataTable dt_right = dtbApp.getright(font);
                foreach (DataRow r in dt_right.Rows)
                {
                    conversion_table_right.Add((string)r["charansi"]);
                }
            }
            catch (Exception ex)
            {
            }
        }

        //tab2
        public void GetPos(Hashtable conversion_table_Left, Hashtable conversion_table_right, string font)
        {
            // Same sources as the ArrayList overload, stored with the charansi text as both key
            // and value. Entries already in the caller's tables stay.
            try
            {
                DataTable dt_left = dtbApp.getleft(font);
                foreach (DataRow r in dt_left.Rows)
                {
                    // A repeated charansi is stored once.
                    conversion_table_Left[(string)r["charansi"]] = (string)r["charansi"];
                }
                DataTable dt_right = dtbApp.getright(font);
                foreach (DataRow r in dt_right.Rows)
                {
                    conversion_table_right[(string)r["charansi"]] = (string)r["charansi"];
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Returns the positions text of the first _uTable row whose charunicode equals pos. It
        /// returns null when no row matches or _uTable is unset. getCombination calls Equals on the
        /// result, so a character missing from the table ends getCombination with an exception.
        /// </summary>
        public string getPosition(string pos)
        {
            try
            {
                _dataView = _uTable.DefaultView;
                _dataView.RowFilter = "charunicode='" + pos + "' ";
                dt = _dataView.ToTable();
                _row1 = dt.Rows[0];
                return _row1["positions"].ToString();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Same lookup as getPosition, but returns the type column; getCombination compares the
        /// result with "modx" to skip entries.
        /// </summary>
        public string getCategory(string cat)
        {
            try
            {
                _dataView = _uTable.DefaultView;
                _dataView.RowFilter = "charunicode='" + cat + "' ";
                dt = _dataView.ToTable();
                _row1 = dt.Rows[0];
                return _row1["type"].ToString();
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// The eight fields are joined with "+". A field that itself contains "+" cannot be split
        /// back into the same fields.
        /// </summary>
        protected string GetAdd(string type, string u1, string u2, string u3, string left, string a1, string a2, string right)
        {
            try
            {
                // For example, type "#", u1 "a", right "R" and all other fields empty give
                // "#+a++++++R".
                return type + "+" + u1 + "+" + u2 + "+" + u3 + "+" + left + "+" + a1 + "+" + a2 + "+" + right;
            }
            catch (Exception ex)
            {
                return null;
            }
        }
    }
}
