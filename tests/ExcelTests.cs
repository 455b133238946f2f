/*
 * Checks the spreadsheet conversion. MakeXlsx writes a two-sheet workbook of Bijoy cells with
 * NPOI, and Convert feeds a fresh copy to the form's convertexcel on the form's thread. The tests
 * read the output back with NPOI, or, for OpenDocument, by unzipping its content.xml. After each
 * call Convert clears autosavename and ticks the Excel choice again, so one call's save name and
 * output type do not carry into the next. BatchTests reuses MakeXlsx and expects its first cell to
 * hold the Bijoy line.
 */
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace NikoshConverter.Tests
{
    [Collection("form")]
    public class ExcelTests
    {
        private readonly FormFixture app;

        public ExcelTests(FormFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Each call makes a new font and style, so cells that share a style share the object it
        /// returns.
        /// </summary>
        private static ICellStyle Style(IWorkbook book, string font)
        {
            IFont f = book.CreateFont();
            f.FontName = font;
            ICellStyle style = book.CreateCellStyle();
            style.SetFont(f);
            return style;
        }

        /// <summary>
        /// Two sheets of Bijoy text cells, with a number cell in the Bijoy font and an English cell.
        /// </summary>
        internal static string MakeXlsx(string folder)
        {
            string path = Path.Combine(folder, Path.GetRandomFileName() + ".xlsx");
            IWorkbook book = new XSSFWorkbook();
            ICellStyle bijoy = Style(book, "SutonnyMJ");
            IRow row = book.CreateSheet("one").CreateRow(0);
            row.CreateCell(0).SetCellValue("Avgvi †mvbvi evsjv");
            row.CreateCell(1).SetCellValue(1971);
            row.CreateCell(2).SetCellValue("Hello");
            // Cell 1 holds a number in the Bijoy font and cell 2 holds English in Arial; the tests
            // expect neither of them to change.
            row.GetCell(0).CellStyle = row.GetCell(1).CellStyle = bijoy;
            row.GetCell(2).CellStyle = Style(book, "Arial");
            ICell cell = book.CreateSheet("two").CreateRow(0).CreateCell(0);
            cell.SetCellValue("evsjv‡`k");
            cell.CellStyle = bijoy;
            using (FileStream file = File.Create(path))
                book.Write(file);
            return path;
        }

        /// <summary>
        /// Converts into output; where output is "", through the save dialog with the name typed.
        /// </summary>
        private string Convert(string output, bool ods, string typed = null)
        {
            app.Run(() =>
            {
                // Answer is the name the save dialog returns, which is used only when output is
                // empty.
                app.Answer = typed;
                app.Get<ComboBox>("cmb_outputfontspread").Text = "NikoshBAN";
                app.Get<CheckBox>("chk_openxls").Checked = false;
                app.Get<RadioButton>("rdo_convods").Checked = ods;
                // A fresh workbook is written to the temp folder on each call.
                app.Call("convertexcel", MakeXlsx(Path.GetTempPath()), output);
                app.Set("autosavename", "");
                app.Get<RadioButton>("rdo_convexcel").Checked = true;
            });
            return output;
        }

        [Fact]
        public void BijoyCellsConvertIntoTheOutputFont()
        {
            string output = Convert(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xls"), false);
            IWorkbook book;
            using (FileStream file = File.OpenRead(output))
                book = WorkbookFactory.Create(file);
            IRow row = book.GetSheetAt(0).GetRow(0);
            Assert.Equal("আমার সোনার বাংলা", row.GetCell(0).StringCellValue);
            Assert.Equal("NikoshBAN", row.GetCell(0).CellStyle.GetFont(book).FontName);
            // The number stays 1971 in SutonnyMJ and Hello keeps Arial, so a number in the Bijoy
            // font and English text are left as they were.
            Assert.Equal(1971, row.GetCell(1).NumericCellValue);
            Assert.Equal("SutonnyMJ", row.GetCell(1).CellStyle.GetFont(book).FontName);
            Assert.Equal("Hello", row.GetCell(2).StringCellValue);
            Assert.Equal("Arial", row.GetCell(2).CellStyle.GetFont(book).FontName);
            // The second sheet is converted too, not just the first.
            Assert.Equal("বাংলাদেশ", book.GetSheetAt(1).GetRow(0).GetCell(0).StringCellValue);
        }

        [Fact]
        public void OdsChoiceSavesAnOpenDocumentSpreadsheet()
        {
            string output = Convert(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsx"), true);
            // With ODS ticked, nothing is written under the .xlsx name; the file goes under the
            // same name with .ods instead, which is checked below.
            Assert.False(File.Exists(output));
            // On the tab, a name typed without an extension gets the type of the ticked choice.
            string typed = Path.ChangeExtension(Path.GetTempFileName(), null), other = Path.ChangeExtension(Path.GetTempFileName(), null);
            // GetTempFileName creates a .tmp file, and removing the extension leaves a bare name
            // such as /tmp/tmpA1, so the tab adds the extension.
            Convert("", true, typed);
            Convert("", false, other);
            Assert.True(File.Exists(other + ".xlsx"));
            foreach (string name in new[] { Path.ChangeExtension(output, ".ods"), typed + ".ods" })
                using (ZipFile ods = new ZipFile(name))
                using (StreamReader content = new StreamReader(ods.GetInputStream(ods.GetEntry("content.xml"))))
                {
                    string xml = content.ReadToEnd();
                    Assert.Contains("আমার সোনার বাংলা", xml);
                    Assert.Contains("NikoshBAN", xml);
                }
        }

        [Fact]
        public void EmptyPathGivesItsMessage()
        {
            Assert.Contains("You must select a valid excel document file.", app.Run(() =>
            {
                // An empty path makes the click handler show its message instead of converting.
                app.Get<TextBox>("txt_excelpath").Text = "";
                app.Call("btn_convertexcel_Click", null, null);
            }));
        }
    }
}
