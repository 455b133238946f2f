/*
 * Converts Bangla text written in legacy font encodings inside PowerPoint and Excel files, plain
 * text files and pasted text, and drives the batch, text, clipboard and database tabs of the main
 * form. Every path resolves a font name through fontnames to a key, then passes that key's seven
 * conversion tables to convert_to_bangla. The PowerPoint and Excel converters share form state:
 * msg and errlog collect open failures, autosavename carries the save name, no_converted counts
 * successful saves, and Globals.Slide or Globals.Book holds the open document for the save
 * routines. While a batch runs, btn_convertbatch stays disabled, and the converters read that as
 * the signal to suppress open-failure dialogs and to use the batch font combo.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;


using System.Text;

using Aspose.Slides;


namespace NikoshConverter
{
	public partial class frm_main : System.Windows.Forms.Form
	{
		#region Convert Powerpoint

		/// <summary>
		/// Walks every slide, then its placeholders, its table cells, rectangles and grouped
		/// rectangles, and finally any other shape that has a text frame. Each portion whose font
		/// is a recognized legacy font gets converted text and the output font, and the
		/// presentation is then saved through SaveDocumentSlide. Progress is reported per slide on
		/// the status bar.
		/// </summary>
		private void convertppt(string inputfile, string outputfile)
		{
			int new_fontid;
			Aspose.Slides.Presentation presentation = null;
			
			// If the file cannot be opened, the failure is always appended to errlog with its
			// path, but a dialog appears only outside a batch. The method then returns before
			// touching the progress bar, so no_converted is not incremented.
			try
			{
				presentation = new Aspose.Slides.Presentation(inputfile);
			}
			catch (Exception ex)
			{
				msg = "Could not open file. Probably file is already open. " + ex.Message;
				if (btn_convertbatch.Enabled)
				{ 
					MessageBox.Show(msg);
				}
				errlog += msg + "  FilePath : " + inputfile + "\r\n";
                return;
			}
		
			try
			{	
				// The save routines called at the end read the presentation from Globals.Slide, so
				// it must be set before saving.
				Globals.Slide=presentation;
				
				string outputfontname = "";

				// A disabled batch button means a batch is running, so the batch tab's font is
				// used; otherwise the PowerPoint tab's font is used.
				if(!btn_convertbatch.Enabled)
				{
					outputfontname = cmb_outputfontbatch.Text;
				}
				else
				{
					outputfontname = cmb_outputfontppt.Text;
				}
				// The font index is resolved once before the loops, so every converted portion in
				// this file points at the same font entry. GetFontId may append that entry to the
				// presentation's font list.
				new_fontid = GetFontId(presentation, outputfontname);
				
				int slide_count = presentation.Slides.Count;
				// The bar counts slides: Maximum is the slide count and each finished slide adds
				// one step.
				status_pbarconv.Minimum = 0;
				status_pbarconv.Value = 0;
				status_pbarconv.Maximum = slide_count;
				status_pbarconv.Step = 1;

				DateTime start = DateTime.Now;

				status_txt.Text = "Converting";
				// DoEvents lets the status text repaint before the long loop starts, and again
				// after each slide.
				Application.DoEvents();
           		
				for (int slide_pos = 0; slide_pos < presentation.Slides.Count; slide_pos++)
				{
					Aspose.Slides.Slide slide = presentation.Slides[slide_pos];
					
					for (int ph = 0; ph < slide.Placeholders.Count; ph++)
					{
						// A placeholder that holds no text, such as a picture, is passed over.
						if (!(slide.Placeholders[ph] is TextHolder))
							continue;
						TextHolder textholder = (TextHolder) slide.Placeholders[ph];

						for (int paragraph_pos = 0; paragraph_pos < textholder.Paragraphs.Count; paragraph_pos++)
						{
							Aspose.Slides.Paragraph paragraph = textholder.Paragraphs[paragraph_pos];

							for (int portion_pos = 0; portion_pos < paragraph.Portions.Count; portion_pos++)
							{
								Portion portion = paragraph.Portions[portion_pos];

								// A portion stores only an index into the presentation's font
								// list, so the name is read from there. Portions in fonts that
								// checkifbanglafont rejects are left untouched.
								if(checkifbanglafont(presentation.Fonts[portion.FontIndex].FontName))	
								{
									// fontnames is keyed by the lowercased font name, and its
									// value is the key shared by all seven conversion tables
									// below.
									string current_fontname = (string) fontnames[presentation.Fonts[portion.FontIndex].FontName.ToLower()];
									
									string new_text = convert_to_bangla(portion.Text,
										(Hashtable) conversion_list_ansi[current_fontname],
										(Hashtable) conversion_list_unicode[current_fontname],
										(Hashtable) conversion_list_ansi_charmap[current_fontname],
										(Hashtable) conversion_list_unicode_charmap[current_fontname],
										(Hashtable) conversion_list_prefix[current_fontname],
										(Hashtable) conversion_list_postfix[current_fontname],
										(ArrayList) conversion_find_occurance[current_fontname],
										0);
									
									// The text is replaced first and then the font index, so the
									// portion ends up both converted and displayed in the output
									// font.
									portion.Text = new_text;
									portion.FontIndex = new_fontid;								
								}
							}
						}
					}
					// This first shape pass picks shapes by type: tables cell by cell, rectangles,
					// and the rectangles directly inside a group shape.
					for (int shape_pos = 0; shape_pos < slide.Shapes.Count; shape_pos++)
					{
						// Writes each shape's IsTextHolder flag to the console; nothing else uses
						// this output.
						Console.WriteLine(slide.Shapes[shape_pos].IsTextHolder + "\n");
						if(slide.Shapes[shape_pos] is Table){

							Table table = (Table)slide.Shapes[shape_pos];
							for (int row = 0; row < table.RowsNumber; row++)
							{
								for (int col = 0; col < table.ColumnsNumber; col++)
								{
									// GetCell takes the column index first and the row index
									// second, which matches the col and row loop variables here.
									TextFrame txtfrm = table.GetCell(col, row).TextFrame;
									for (int paragraph_pos = 0; paragraph_pos < txtfrm.Paragraphs.Count; paragraph_pos++)
									{
										Aspose.Slides.Paragraph paragraph = txtfrm.Paragraphs[paragraph_pos];

										for (int portion_pos = 0; portion_pos < paragraph.Portions.Count; portion_pos++)
										{
											Portion portion = paragraph.Portions[portion_pos];

											if(checkifbanglafont(presentation.Fonts[portion.FontIndex].FontName))	
											{
												string current_fontname = (string) fontnames[presentation.Fonts[portion.FontIndex].FontName.ToLower()];
												
												string new_text = convert_to_bangla(portion.Text,
													(Hashtable) conversion_list_ansi[current_fontname],
													(Hashtable) conversion_list_unicode[current_fontname],
													(Hashtable) conversion_list_ansi_charmap[current_fontname],
													(Hashtable) conversion_list_unicode_charmap[current_fontname],
													(Hashtable) conversion_list_prefix[current_fontname],
													(Hashtable) conversion_list_postfix[current_fontname],
													(ArrayList) conversion_find_occurance[current_fontname],
													0);
												
												portion.Text = new_text;
												portion.FontIndex = new_fontid;								
											}
										}
									}
								}
							}
						}
						if(slide.Shapes[shape_pos] is Aspose.Slides.Rectangle){
							TextFrame txtfrm = slide.Shapes[shape_pos].TextFrame;
							for (int paragraph_pos = 0; paragraph_pos < txtfrm.Paragraphs.Count; paragraph_pos++)
							{
								Aspose.Slides.Paragraph paragraph = txtfrm.Paragraphs[paragraph_pos];

								for (int portion_pos = 0; portion_pos < paragraph.Portions.Count; portion_pos++)
								{
									Portion portion = paragraph.Portions[portion_pos];

									if(checkifbanglafont(presentation.Fonts[portion.FontIndex].FontName))	
									{
										string current_fontname = (string) fontnames[presentation.Fonts[portion.FontIndex].FontName.ToLower()];
										
										string new_text = convert_to_bangla(portion.Text,
											(Hashtable) conversion_list_ansi[current_fontname],
											(Hashtable) conversion_list_unicode[current_fontname],
											(Hashtable) conversion_list_ansi_charmap[current_fontname],
											(Hashtable) conversion_list_unicode_charmap[current_fontname],
											(Hashtable) conversion_list_prefix[current_fontname],
											(Hashtable) conversion_list_postfix[current_fontname],
											(ArrayList) conversion_find_occurance[current_fontname],
											0);
										
										portion.Text = new_text;
										portion.FontIndex = new_fontid;								
									}
								}
							}
						}
						if((object)slide.Shapes[shape_pos] is TextFrame){
							TextFrame txtfrm = slide.Shapes[shape_pos].TextFrame;
							for (int paragraph_pos = 0; paragraph_pos < txtfrm.Paragraphs.Count; paragraph_pos++)
							{
								Aspose.Slides.Paragraph paragraph = txtfrm.Paragraphs[paragraph_pos];

								for (int portion_pos = 0; portion_pos < paragraph.Portions.Count; portion_pos++)
								{
									Portion portion = paragraph.Portions[portion_pos];

									if(checkifbanglafont(presentation.Fonts[portion.FontIndex].FontName))	
									{
										string current_fontname = (string) fontnames[presentation.Fonts[portion.FontIndex].FontName.ToLower()];
										
										string new_text = convert_to_bangla(portion.Text,
											(Hashtable) conversion_list_ansi[current_fontname],
											(Hashtable) conversion_list_unicode[current_fontname],
											(Hashtable) conversion_list_ansi_charmap[current_fontname],
											(Hashtable) conversion_list_unicode_charmap[current_fontname],
											(Hashtable) conversion_list_prefix[current_fontname],
											(Hashtable) conversion_list_postfix[current_fontname],
											(ArrayList) conversion_find_occurance[current_fontname],
											0);
										
										portion.Text = new_text;
										portion.FontIndex = new_fontid;								
									}
								}
							}
						}
						// Only the direct children of a group are visited; a group nested inside a
						// group is not descended into.
						if(slide.Shapes[shape_pos] is GroupShape)
						{
							GroupShape gs = (GroupShape)slide.Shapes[shape_pos];
							for(int gs_count = 0; gs_count < gs.Shapes.Count; gs_count++)
							{
								if(gs.Shapes[gs_count] is Aspose.Slides.Rectangle)
								{
									TextFrame txtfrm = gs.Shapes[gs_count].TextFrame;
									for (int paragraph_pos = 0; paragraph_pos < txtfrm.Paragraphs.Count; paragraph_pos++)
									{
										Aspose.Slides.Paragraph paragraph = txtfrm.Paragraphs[paragraph_pos];

										for (int portion_pos = 0; portion_pos < paragraph.Portions.Count; portion_pos++)
										{
											Portion portion = paragraph.Portions[portion_pos];

											if (checkifbanglafont(presentation.Fonts[portion.FontIndex].FontName))
											{
												string current_fontname = (string)fontnames[presentation.Fonts[portion.FontIndex].FontName.ToLower()];

												string new_text = convert_to_bangla(portion.Text,
													(Hashtable)conversion_list_ansi[current_fontname],
													(Hashtable)conversion_list_unicode[current_fontname],
													(Hashtable)conversion_list_ansi_charmap[current_fontname],
													(Hashtable)conversion_list_unicode_charmap[current_fontname],
													(Hashtable)conversion_list_prefix[current_fontname],
													(Hashtable)conversion_list_postfix[current_fontname],
													(ArrayList)conversion_find_occurance[current_fontname],
													0);

												portion.Text = new_text;
												portion.FontIndex = new_fontid;
											}
										}
									}
								}
								// This branch only writes each portion's text to the console and
								// changes nothing in the presentation.
								if((object)gs.Shapes[gs_count] is TextFrame)
								{
									TextFrame txtfrm = gs.Shapes[gs_count].TextFrame;
									for (int paragraph_pos = 0; paragraph_pos < txtfrm.Paragraphs.Count; paragraph_pos++)
									{
										Aspose.Slides.Paragraph paragraph = txtfrm.Paragraphs[paragraph_pos];

										for (int portion_pos = 0; portion_pos < paragraph.Portions.Count; portion_pos++)
										{
											Portion portion = paragraph.Portions[portion_pos];
											Console.WriteLine(portion.Text + "\n");
			
										}
									}
								}
							}
						}
					}
					// The second pass takes every shape that is not a text holder and has a text
					// frame. A portion converted in the first pass already carries the output font
					// index, so it is converted again here only if checkifbanglafont also accepts
					// the output font name.
					for (int shape_pos = 0; shape_pos < slide.Shapes.Count; shape_pos++)
					{
						Shape shape = slide.Shapes[shape_pos];
						if(!shape.IsTextHolder)
						{
							if(shape.TextFrame!=null) 
							{
								foreach (Aspose.Slides.Paragraph paragraph in shape.TextFrame.Paragraphs)
								{
									foreach (Portion portion in paragraph.Portions)
									{
										if(checkifbanglafont(presentation.Fonts[portion.FontIndex].FontName))	
										{
											string current_fontname = (string) fontnames[presentation.Fonts[portion.FontIndex].FontName.ToLower()];
											
											string new_text = convert_to_bangla(portion.Text,
												(Hashtable) conversion_list_ansi[current_fontname],
												(Hashtable) conversion_list_unicode[current_fontname],
												(Hashtable) conversion_list_ansi_charmap[current_fontname],
												(Hashtable) conversion_list_unicode_charmap[current_fontname],
												(Hashtable) conversion_list_prefix[current_fontname],
												(Hashtable) conversion_list_postfix[current_fontname],
												(ArrayList) conversion_find_occurance[current_fontname],
												0);
											
											portion.Text = new_text;
											portion.FontIndex = new_fontid;								
										}	
									}
								}
							}
						}
					}
					status_pbarconv.PerformStep();
					// The percentage is truncated, not rounded. For example, with 3 slides, after
					// the first slide Value is 1, 1/3*100 gives 33.33 and the label shows 33%.
					status_progpercent.Text =((int)(((float)status_pbarconv.Value/(float)slide_count)*100)).ToString()+"%";
					Application.DoEvents();
				}
				
				DateTime stop = DateTime.Now;
				TimeSpan duration = stop - start;

				// TimeSpan.Minutes and Seconds are the 0 to 59 components, so any hours are not
				// part of this text.
				string time_taken = "Conv Time: " + duration.Minutes + " mins " + duration.Seconds + " secs";
				
				// Any non-blank outputfile, including the literal "selection", becomes
				// autosavename. An empty outputfile, as passed from the PowerPoint tab button,
				// leaves the previous autosavename in place.
				if (outputfile.Trim() != "")
				{
					autosavename = outputfile.Trim();
				}
				
				// The batch passes "selection" for files from the selection list. SaveDocument_ppt
				// then receives the input path, before SaveDocumentSlide runs.
				if (outputfile.Trim() == "selection")
				{
					SaveDocument_ppt(inputfile);
				}

				// no_converted is incremented only after the save call returns, so a conversion or
				// save that throws is not counted.
				SaveDocumentSlide();
				no_converted++;
			
				status_txt.Text = time_taken;
			}
			catch (Exception ex)
			{
				// Any failure after the file opened lands here and is shown in a dialog, batch or
				// not. errlog is not updated and the file is not counted.
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// The index of fontname in the presentation's fonts; the font is added when missing.
		/// </summary>
		private int GetFontId(Aspose.Slides.Presentation presentation, string fontname)
		{
			// The match is an exact, case-sensitive comparison of names. For example, if the list
			// holds 3 fonts and none matches, the new entry is appended and 3 is returned.
			for (int i = 0; i < presentation.Fonts.Count; i++)
			{
				if (presentation.Fonts[i].FontName == fontname)
				{
					return i;
				}
			}
			presentation.Fonts.Add(new FontEntity(fontname));
			return presentation.Fonts.Count - 1;
		}

		#endregion Convert Powerpoint

		#region Convert Excel

		/// <summary>
		/// Converts every text cell in a recognized legacy font, then saves like convertdoc: a
		/// non-blank outputfile is the name to save under, and "selection" saves beside the input
		/// as name_Unicode. With rdo_convods the named file is an OpenDocument spreadsheet, and the
		/// save dialog starts on that type.
		/// </summary>
		private void convertexcel(string inputfile, string outputfile)
		{
			Aspose.Cells.Workbook book = null;

			// An open failure is handled as in convertppt: it is always logged to errlog, shown in
			// a dialog only outside a batch, and the method returns.
			try
			{
				book = new Aspose.Cells.Workbook(inputfile);
			}
			catch (Exception ex)
			{
				msg = "Could not open file. Probably file is already open. " + ex.Message;
				if (btn_convertbatch.Enabled)
				{
					MessageBox.Show(msg);
				}
				errlog += msg + "  FilePath : " + inputfile + "\r\n";
				return;
			}

			try
			{
				// SaveDocument reads the workbook from Globals.Book.
				Globals.Book = book;

				// The condition is the same as in convertppt, written the other way round: an
				// enabled button means the spreadsheet tab's font, a disabled one means the batch
				// font.
				string outputfontname = btn_convertbatch.Enabled ? cmb_outputfontspread.Text : cmb_outputfontbatch.Text;

				// Progress here counts worksheets, not cells, so a single large sheet moves the
				// bar only once.
				int sheet_count = book.Worksheets.Count;
				status_pbarconv.Minimum = 0;
				status_pbarconv.Value = 0;
				status_pbarconv.Maximum = sheet_count;
				status_pbarconv.Step = 1;

				DateTime start = DateTime.Now;

				status_txt.Text = "Converting";
				Application.DoEvents();

				foreach (Aspose.Cells.Worksheet sheet in book.Worksheets)
				{
					foreach (Aspose.Cells.Cell cell in sheet.Cells)
					{
						// The font change is made on the style object and takes effect only when
						// SetStyle passes it back to the cell.
						Aspose.Cells.Style style = cell.GetStyle();
						// Only string cells are converted; numbers, dates, formula results and
						// blanks keep their font and value even when they use a legacy font.
						if (cell.Type == Aspose.Cells.CellValueType.IsString && checkifbanglafont(style.Font.Name))
						{
							string current_fontname = (string) fontnames[style.Font.Name.ToLower()];

							// PutValue replaces the string in place, and the style's font is
							// switched afterwards, so the cell shows the converted text in the
							// output font.
							cell.PutValue(convert_to_bangla(cell.StringValue,
								(Hashtable) conversion_list_ansi[current_fontname],
								(Hashtable) conversion_list_unicode[current_fontname],
								(Hashtable) conversion_list_ansi_charmap[current_fontname],
								(Hashtable) conversion_list_unicode_charmap[current_fontname],
								(Hashtable) conversion_list_prefix[current_fontname],
								(Hashtable) conversion_list_postfix[current_fontname],
								(ArrayList) conversion_find_occurance[current_fontname],
								0));

							style.Font.Name = outputfontname;
							cell.SetStyle(style);
						}
					}
					status_pbarconv.PerformStep();
					status_progpercent.Text =((int)(((float)status_pbarconv.Value/(float)sheet_count)*100)).ToString()+"%";
					Application.DoEvents();
				}

				TimeSpan duration = DateTime.Now - start;
				string time_taken = "Conv Time: " + duration.Minutes + " mins " + duration.Seconds + " secs";

				if (outputfile.Trim() != "")
				{
					autosavename = outputfile.Trim();
				}
				// This check runs after the generic rule and overrides it. For example, input
				// C:\data\book.xls becomes C:\data\book_Unicode.xls.
				if (outputfile.Trim() == "selection")
				{
					autosavename = Path.Combine(Path.GetDirectoryName(inputfile), Path.GetFileNameWithoutExtension(inputfile) + "_Unicode" + Path.GetExtension(inputfile));
				}
				// The rename is skipped when autosavename is blank. Otherwise, with ODS selected,
				// book_Unicode.xls becomes book_Unicode.ods.
				if (rdo_convods.Checked && autosavename.Trim() != "")
				{
					autosavename = Path.ChangeExtension(autosavename, ".ods");
				}
				Dialogs.ExcelFilterIndex = rdo_convods.Checked ? 3 : 1;

				SaveDocument();
				no_converted++;

				status_txt.Text = time_taken;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		#endregion Convert Excel

		private void tabPage1_Click(object sender, System.EventArgs e)
		{
		}
		
		/// <summary>
		/// Shows the folder group when folder mode is on, and the selection list group otherwise.
		/// </summary>
		private void rdb_batchfolder_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdb_batchfolder.Checked)
			{
				grpFolderBatch.Visible = true;
				grpSelectionBatch.Visible = false;
			}
			else
			{
				grpFolderBatch.Visible = false;
				grpSelectionBatch.Visible = true;
			}
		}
		
		/// <summary>
		/// Adds the chosen files to the selection list. Only names ending exactly in .doc, .docx,
		/// .xls, .xlsx or .ppt are kept; the check is case-sensitive, and duplicates are not
		/// filtered.
		/// </summary>
		private void btn_addlistbatchfile_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog opnfiledlg = new OpenFileDialog();
				
				opnfiledlg.Title = "Choose your MS Word Document File";
				
				opnfiledlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				opnfiledlg.Filter = "Selections Files (*.doc,docx,xls,xlsx,ppt)|*.doc;*.docx;*.xls;*.xlsx;*.ppt|All files (*.*)|*.*" ;
				opnfiledlg.FilterIndex = 1 ;
				opnfiledlg.RestoreDirectory = true ;
			
				opnfiledlg.Multiselect = true;
			
				if(opnfiledlg.ShowDialog() == DialogResult.OK)
				{
					foreach (string fname in opnfiledlg.FileNames)
					{
						// A name with no dot is skipped. Otherwise the extension is everything
						// from the last dot onward, dot included.
						int pos = fname.LastIndexOf(".");

						if(pos!=-1)
						{
							string extension = fname.Substring(pos,fname.Length-pos);

							if(extension==".doc" || extension==".docx" || extension==".xls" || extension==".xlsx" || extension==".ppt")
							{
								listBoxBatchMultipleFile.Items.Add(fname);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btn_browsefolderi_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderdlg = new FolderBrowserDialog();
			if (folderdlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				txt_docpathi.Text = folderdlg.SelectedPath;
			}
		}

		private void btn_browsefoldero_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog folderdlg = new FolderBrowserDialog();
			if (folderdlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				txt_docpatho.Text = folderdlg.SelectedPath;
			}
		}

		/// <summary>
		/// Converts the ticked kinds of file in the input folder into the output folder under their
		/// own names, or every file of the selection list beside itself as name_Unicode. The
		/// disabled button tells the converters that a batch runs: they ask nothing and log errors.
		/// </summary>
		private void btn_convertbatch_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Folder mode needs both folder paths, and selection mode needs at least one list
				// entry. Either check failing returns before the button is disabled or the timer
				// starts.
				bool folder = rdb_batchfolder.Checked;
				ArrayList files = new ArrayList();
				if (folder)
				{
					if (txt_docpathi.Text.Trim() == "" || txt_docpatho.Text.Trim() == "")
					{
						MessageBox.Show("You must select the input and output folders.");
						return;
					}
					// GetFiles lists only the top level of the input folder, with no subfolders.
					files.AddRange(Directory.GetFiles(txt_docpathi.Text.Trim()));
				}
				else
				{
					if (listBoxBatchMultipleFile.Items.Count == 0)
					{
						MessageBox.Show("You must add files to the list.");
						return;
					}
					files.AddRange(listBoxBatchMultipleFile.Items);
				}

				// The counters and errlog are reset before the button is disabled. The disabled
				// button is what tells the converters that a batch is running.
				count_file = 0;
				errlog = "";
				btn_convertbatch.Enabled = false;

				foreach (string file in files)
				{
					string ext = Path.GetExtension(file);
					// In folder mode the output keeps the input's file name inside the output
					// folder. In selection mode the literal "selection" tells the converters to
					// save beside the input.
					string output = folder ? Path.Combine(txt_docpatho.Text.Trim(), Path.GetFileName(file)) : "selection";
					// The check boxes filter file types only in folder mode; in selection mode
					// every listed type is converted. Extension matching is case-sensitive, so a
					// file ending in .DOC falls through to continue and is not counted.
					if ((ext == ".doc" || ext == ".docx") && (chk_convbatchword.Checked || !folder))
					{
						convertdoc(file, output);
					}
					else if ((ext == ".xls" || ext == ".xlsx") && (chk_convbatchexcel.Checked || !folder))
					{
						convertexcel(file, output);
					}
					else if (ext == ".ppt" && (chk_convbatchppt.Checked || !folder))
					{
						convertppt(file, output);
					}
					else
					{
						continue;
					}
					// count_file counts every dispatched file, including one whose converter
					// logged an open error and returned early.
					count_file++;
				}

				// Re-enabling the button ends batch mode for the converters. Clearing autosavename
				// stops the last batch name from carrying over into single-file conversions, which
				// pass an empty outputfile.
				btn_convertbatch.Enabled = true;
				autosavename = "";
				MessageBox.Show(count_file + " file(s) converted." + (errlog == "" ? "" : "\r\n" + errlog));
			}
			catch (Exception ex)
			{
				// The error path restores the same state as the normal path, so the form is never
				// left stuck in batch mode.
				btn_convertbatch.Enabled = true;
				autosavename = "";
				MessageBox.Show(ex.Message);
			}
			tmr_clearstat.Enabled = true;
		}

		private void btn_removelistbatchfile_Click(object sender, System.EventArgs e)
		{
			try
			{
				// With nothing selected, SelectedIndex is -1. RemoveAt then throws, and the catch
				// reports that there is no item to remove.
				int selectedindex = listBoxBatchMultipleFile.SelectedIndex;
				listBoxBatchMultipleFile.Items.RemoveAt(selectedindex);
			}
			catch (Exception)
			{
				MessageBox.Show("No item to remove");
			}
		}

		private void btn_clearlistbatchfile_Click(object sender, System.EventArgs e)
		{
			try
			{
				listBoxBatchMultipleFile.Items.Clear();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void tabPage4_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Shows the clipboard text boxes in clipboard mode, and the text file picker otherwise.
		/// </summary>
		private void rdb_clipboard_CheckedChanged(object sender, System.EventArgs e)
		{
			if(rdb_clipboard.Checked)
			{
				grp_clipboard.Visible = true;
				grp_txtinput.Visible = false;
			}
			else
			{
				grp_clipboard.Visible = false;
				grp_txtinput.Visible = true;
			}
		}
		
		private void btn_browsetextfolderi_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog opnfiledlg = new OpenFileDialog();
				
			opnfiledlg.Title = "Choose your text file";
				
			opnfiledlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			opnfiledlg.Filter = "Text File (*.txt)|*.txt|All files (*.*)|*.*";
			opnfiledlg.FilterIndex = 1 ;
			opnfiledlg.RestoreDirectory = true ;
			
			if(opnfiledlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				txt_txtpathi.Text = opnfiledlg.FileName;
			}
		}

		private void btnTxtConvert_Click(object sender, System.EventArgs e)
		{
			try
			{
				// In clipboard mode, the input box is converted with the font chosen in
				// cmbFontName. A name missing from fontnames yields a null key, the Hashtable
				// lookups then throw, and the catch shows the error.
				if(rdb_clipboard.Checked)
				{
					string current_fontname = (string) fontnames[cmbFontName.Text.ToLower()];
				
					string finaloutputtext = convert_to_bangla(txtTextUniIn.Text,
													(Hashtable) conversion_list_ansi[current_fontname],
													(Hashtable) conversion_list_unicode[current_fontname],
													(Hashtable) conversion_list_ansi_charmap[current_fontname],
													(Hashtable) conversion_list_unicode_charmap[current_fontname],
													(Hashtable) conversion_list_prefix[current_fontname],
													(Hashtable) conversion_list_postfix[current_fontname],
													(ArrayList) conversion_find_occurance[current_fontname],
													0);
				
					txtTextUniOut.Text = finaloutputtext;
				}
				else
				{
					if (txt_txtpathi.Text.Trim()=="")
					{
						MessageBox.Show("You must select a valid text file.");
						return;
					}

					// The button stays disabled while the file converts. converttext handles its
					// own errors and shows its own message, so the button is re-enabled
					// afterwards.
					btnTxtConvert.Enabled = false;

					converttext(txt_txtpathi.Text.Trim(),"");

					btnTxtConvert.Enabled = true;
				}
			

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

			tmr_clearstat.Enabled = true;

		}

		#region Convert Text

		/// <summary>
		/// Reads the input line by line, converts each line with the font selected in cmbFontName,
		/// and writes the result to a new file beside the input. outputfile is not read.
		/// </summary>
		private void converttext(string inputfile, string outputfile)
		{
			StreamReader reader = null;
			StreamWriter writer = null;
			try
			{		
				// Encoding.Default reads the file in the system ANSI code page. The writer below
				// is created without an encoding, so it writes UTF-8.
				reader = new StreamReader(inputfile,System.Text.Encoding.Default);
				string line="";
				
				string path = System.IO.Path.GetDirectoryName(inputfile);

				string filename = System.IO.Path.GetFileName(inputfile);

				// The base name is everything before the last dot. For example, notes.old.txt
				// becomes notes.old_Unicode.txt. A name with no dot makes Substring throw, which
				// ends in the invalid-file message.
				int pos = filename.LastIndexOf(".");

				string outfilename = filename.Substring(0,pos) + "_Unicode.txt";

				// FileMode.Create overwrites any existing output file of the same name.
				FileStream fsout = new FileStream(path + "\\" + outfilename , FileMode.Create,FileAccess.Write);
				writer = new StreamWriter(fsout);
				
				// ReadLine returns null at end of file, which ends the loop. An empty input file
				// produces an empty output file.
				while (line != null)
				{
					line = reader.ReadLine();

					if(line != null)
					{
						// The font is looked up again for each line, so every line uses the same
						// tables.
						string current_fontname = (string) fontnames[cmbFontName.Text.ToLower()];
				
						string finaloutputtext = convert_to_bangla(line,
														(Hashtable) conversion_list_ansi[current_fontname],
														(Hashtable) conversion_list_unicode[current_fontname],
														(Hashtable) conversion_list_ansi_charmap[current_fontname],
														(Hashtable) conversion_list_unicode_charmap[current_fontname],
														(Hashtable) conversion_list_prefix[current_fontname],
														(Hashtable) conversion_list_postfix[current_fontname],
														(ArrayList) conversion_find_occurance[current_fontname],
														0);

						// Each converted line is followed by the writer's line terminator, so the
						// output ends with a line break even if the input did not.
						writer.Write(finaloutputtext);
						writer.WriteLine();
					}
				}
				writer.Flush();
				writer.Close();
				reader.Close();

				MessageBox.Show("Successfully converted txt file");
			}
			catch(Exception)
			{
				// Any failure, including a missing file, an unknown font or a write error, shows
				// the same message and clears the path box.
				MessageBox.Show("You must insert a valid file");
				txt_txtpathi.Text = "";
			}
			finally
			{
				// The finally block closes both streams on the failure path; on success they were
				// already closed in the try.
				if (writer != null)
					writer.Close();
				if (reader != null)
					reader.Close();
			}
		}
		
		#endregion Convert Text

		private void lnkPastecb_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Paste inserts the clipboard text at the caret position of the input box,
				// replacing any selected text.
				txtTextUniIn.Paste();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void lnkCopycb_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Clipboard.SetText throws on an empty string, so with an empty output box this
				// handler does nothing.
				Clipboard.SetText(txtTextUniOut.Text);
			}
			catch (Exception)
			{
			}
		}

		private void lnkclear_Click(object sender, System.EventArgs e)
		{	
			try
			{
				txtTextUniIn.Text="";
				txtTextUniOut.Text="";
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void lnkPastecb_Click(object sender, System.EventArgs e)
		{
			try
			{
				txtTextUniIn.Paste();
			}
			catch (Exception)
			{
			}
		}

		private void lnkCopycb_Click(object sender, System.EventArgs e)
		{
			try
			{
				Clipboard.SetText(txtTextUniOut.Text);
			}
			catch (Exception)
			{
				// Clipboard.SetText rejects an empty string, so an empty output box reaches this
				// message.
				MessageBox.Show("No Item to Copy" );
			}
		}

		private void btn_browseexcel_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog opnfiledlg = new OpenFileDialog();
				
				opnfiledlg.Title = "Choose your MS Excel Document File";
				
				opnfiledlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				opnfiledlg.Filter = "MS Excel Doc (*.xls,xlsx)|*.xls;*.xlsx|All files (*.*)|*.*" ;
				opnfiledlg.FilterIndex = 1 ;
				opnfiledlg.RestoreDirectory = true ;
			
	
				if(opnfiledlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					txt_excelpath.Text = opnfiledlg.FileName;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Validates the path, then converts with an empty outputfile, so the name comes from
		/// autosavename and the save dialog.
		/// </summary>
		private void btn_convertexcel_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (txt_excelpath.Text.Trim()=="")
				{
					MessageBox.Show("You must select a valid excel document file.");
					return;
				}
			
				// The button is disabled only while convertexcel runs; convertexcel catches its
				// own errors, so it is re-enabled afterwards.
				btn_convertexcel.Enabled = false;

				convertexcel(txt_excelpath.Text.Trim(),"");
					
				btn_convertexcel.Enabled = true;

				tmr_clearstat.Enabled = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
		
		private void btn_browseppt_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog opnfiledlg = new OpenFileDialog();

				opnfiledlg.Title = "Choose your MS PowerPoint File";

				opnfiledlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				opnfiledlg.Filter = "MS PowerPoint (*.ppt)|*.ppt|All files (*.*)|*.*" ;
				opnfiledlg.FilterIndex = 1 ;
				opnfiledlg.RestoreDirectory = true ;

				if(opnfiledlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					txt_pptpath.Text = opnfiledlg.FileName;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void btn_convertppt_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Validates the path, then converts with an empty outputfile, so autosavename
				// keeps its previous value.
				if (txt_pptpath.Text.Trim()=="")
				{
					MessageBox.Show("You must select a valid powerpoint document file.");
					return;
				}

				btn_convertppt.Enabled = false;

				convertppt(txt_pptpath.Text.Trim(),"");

				btn_convertppt.Enabled = true;

				tmr_clearstat.Enabled = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		/// <summary>
		/// Adds dropped files to the selection list. Dropped folders are skipped rather than
		/// expanded, and the same case-sensitive extension filter as the add button applies.
		/// </summary>
		private void listBoxBatchMultipleFile_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				string[] sFileOrDirArray = (string[])e.Data.GetData(DataFormats.FileDrop);

				foreach (string sFileOrDir in sFileOrDirArray)
				{
					FileAttributes attr = System.IO.File.GetAttributes(sFileOrDir);

					if((attr & FileAttributes.Directory) != FileAttributes.Directory)
					{

						int pos = sFileOrDir.LastIndexOf(".");

						if(pos!=-1)
						{
							string extension = sFileOrDir.Substring(pos,sFileOrDir.Length-pos);

							if(extension==".doc" || extension==".docx" || extension==".xls" || extension==".xlsx" || extension==".ppt")
							{
								listBoxBatchMultipleFile.Items.Add(sFileOrDir);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void listBoxBatchMultipleFile_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			try
			{
				// Only file drops get a drop effect. Any other data leaves the effect at its
				// default, so the drop is refused.
				if(e.Data.GetDataPresent(DataFormats.FileDrop, false))
					e.Effect = DragDropEffects.All;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void lbl_about_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each click opens a new modeless about window, so several can be open at once.
				about frm_about = new about();
				frm_about.Show();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void tabControl1_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
		{
		}

		private void btn_browsemdb_Click(object sender, System.EventArgs e)
		{
			try
			{
				OpenFileDialog opnfiledlg = new OpenFileDialog();
				
				opnfiledlg.Title = "Choose your MS Access Database File";
				
				opnfiledlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
				opnfiledlg.Filter = "MS Access Database (*.mdb,mdbx)|*.mdb;*.mdbx|All files (*.*)|*.*" ;
				opnfiledlg.FilterIndex = 1 ;
				opnfiledlg.RestoreDirectory = true ;
			
	
				if(opnfiledlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					txt_mdbpath.Text = opnfiledlg.FileName;

					// The Jet 4.0 OLE DB provider opens the chosen file as the data source.
					connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + opnfiledlg.FileName;

					DataRowView drv = null;
					DataTable dtTable = null;
					DataView dv = null;

					string tblName = null;
					string colName = null;
					
					OleDbConnection cn = new OleDbConnection(connectionString);
					cn.Open();
					//get the list of tables in the database;
					DataTable dtTBL = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

					tree_db.Nodes.Clear();
					for (int i = 0; i < dtTBL.Rows.Count; i++)
					{
						tblName = dtTBL.Rows[i].ItemArray[2].ToString();
						
						//add a root node to the treeview control
						TreeNode dbNode = tree_db.Nodes.Add(tblName);
						
						//get the columns for each table
						dtTable = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] {null, null, tblName, null});

						//get the primary keys for each table
						DataTable dtPK = cn.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] {null, null, tblName});

						//create a data view from the table for column ordinal sorting
						dv = new DataView(dtTable);
						// Sorting by ORDINAL_POSITION lists the columns in table order rather than
						// in schema row order. Column 3 of each row is the column name.
						dv.Sort = "ORDINAL_POSITION";

						for (int j = 0; j < dv.Count; j++)
						{
							drv = dv[j];
							colName = drv.Row.ItemArray[3].ToString();
							//if the column collection of the primary key is greater than zero then cycle through them to match the column name with the key
							if (dtPK.Rows.Count > 0)
							{
								bool match = false;
								for(int pkrow = 0; pkrow < dtPK.Rows.Count; pkrow++)
								{
									if (colName == dtPK.Rows[pkrow].ItemArray[3].ToString())
									{
										match = true;
									}
								}
								if (match == false)
								{
									dbNode.Nodes.Add(colName);
								}
							}
							//otherwise just add the column name to the sub nodes within the table
							else
							{
								dbNode.Nodes.Add(colName);
							}
						}
					}
					//set the treeview's check boxes and expand all nodes
					tree_db.CheckBoxes = true;
					tree_db.ExpandAll();
					cn.Close();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}
	}
}
