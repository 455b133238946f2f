/*
 * Checks the batch tab. Each test builds a Word, an Excel and a PowerPoint file of Bijoy text with
 * the other test classes' makers. It sets the tab's controls, runs the batch handler on the form's
 * thread and reads the results back with the Open XML SDK, NPOI and PowerPointTests.Paragraphs.
 * Folder mode writes into the output folder under the same file names, while selection mode writes
 * beside each input with _Unicode before the extension. Batch returns the list that Run collects,
 * where the tests look for messages.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using NPOI.SS.UserModel;
using Xunit;

namespace NikoshConverter.Tests
{
    [Collection("form")]
    public class BatchTests
    {
        private readonly FormFixture app;

        public BatchTests(FormFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Creates a new empty folder under a random name, so no run sees another's files.
        /// </summary>
        private static string Folder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        private static string[] MakeFiles(string folder)
        {
            // The order matters: the asserts take files[0] as the docx, files[1] as the xlsx and
            // files[2] as the ppt.
            return new[] { WordTests.MakeDocx("evsjv‡`k", folder), ExcelTests.MakeXlsx(folder), PowerPointTests.MakePpt(folder) };
        }

        private static string WordText(string docx)
        {
            using (WordprocessingDocument doc = WordprocessingDocument.Open(docx, false))
                return doc.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Run>().First().InnerText;
        }

        private static string ExcelText(string xlsx)
        {
            using (FileStream file = File.OpenRead(xlsx))
                return WorkbookFactory.Create(file).GetSheetAt(0).GetRow(0).GetCell(0).StringCellValue;
        }

        private System.Collections.Generic.List<string> Batch(bool folder, string input, string output, bool word, bool excel, bool ppt)
        {
            return app.Run(() =>
            {
                // This picks which mode the handler runs in.
                app.Get<RadioButton>(folder ? "rdb_batchfolder" : "rdb_selectedfiles").Checked = true;
                app.Get<TextBox>("txt_docpathi").Text = input;
                app.Get<TextBox>("txt_docpatho").Text = output;
                app.Get<CheckBox>("chk_convbatchword").Checked = word;
                app.Get<CheckBox>("chk_convbatchexcel").Checked = excel;
                app.Get<CheckBox>("chk_convbatchppt").Checked = ppt;
                // The Word selection is written beside its input only with "open" ticked.
                app.Get<CheckBox>("chk_opendoc").Checked = !folder;
                // Opening after conversion stays off for Excel and PowerPoint in both modes.
                app.Get<CheckBox>("chk_openxls").Checked = false;
                app.Get<CheckBox>("chk_openppt").Checked = false;
                app.Call("btn_convertbatch_Click", null, null);
            });
        }

        [Fact]
        public void FolderConvertsTheTickedKindsIntoTheOutputFolder()
        {
            string input = Folder(), output = Folder(), wordOnly = Folder();
            string[] files = MakeFiles(input);
            // With all three kinds ticked, the message counts 3 files.
            Assert.Contains("3 file(s) converted.", Batch(true, input, output, true, true, true));
            Assert.Equal("বাংলাদেশ", WordText(Path.Combine(output, Path.GetFileName(files[0]))));
            Assert.Equal("আমার সোনার বাংলা", ExcelText(Path.Combine(output, Path.GetFileName(files[1]))));
            Assert.Contains("বাংলাদেশ/Nikosh", PowerPointTests.Paragraphs(Path.Combine(output, Path.GetFileName(files[2]))));

            // The broken docx is plain text under a .docx name, added to the same input folder.
            // With only Word ticked, the run must report it by path, write just the good docx into
            // the empty wordOnly folder and leave the button enabled again.
            string broken = Path.Combine(input, "broken.docx");
            File.WriteAllText(broken, "not a Word document");
            Assert.Contains(Batch(true, input, wordOnly, true, false, false), m => m.Contains("FilePath : " + broken));
            Assert.Equal(new[] { Path.GetFileName(files[0]) }, Directory.GetFiles(wordOnly).Select(Path.GetFileName));
            Assert.True(app.Get<Button>("btn_convertbatch").Enabled);
        }

        [Fact]
        public void SelectionConvertsEachFileBesideItself()
        {
            string[] files = MakeFiles(Folder());
            app.Run(() =>
            {
                app.Get<ListBox>("listBoxBatchMultipleFile").Items.Clear();
                app.Get<ListBox>("listBoxBatchMultipleFile").Items.AddRange(files);
            });
            // The paths are blank and every kind box is unticked, yet all three files from the
            // list box are expected to be converted.
            Batch(false, "", "", false, false, false);
            // For example, /tmp/x/ab.docx gives /tmp/x/ab_Unicode.docx.
            string[] converted = files.Select(f => Path.Combine(Path.GetDirectoryName(f), Path.GetFileNameWithoutExtension(f) + "_Unicode" + Path.GetExtension(f))).ToArray();
            Assert.Equal("বাংলাদেশ", WordText(converted[0]));
            Assert.Equal("আমার সোনার বাংলা", ExcelText(converted[1]));
            Assert.Contains("বাংলাদেশ/Nikosh", PowerPointTests.Paragraphs(converted[2]));
        }

        [Fact]
        public void EmptyInputFolderGivesItsMessage()
        {
            // A blank input folder gets the message even when the output folder exists.
            Assert.Contains("You must select the input and output folders.", Batch(true, "", Folder(), true, true, true));
        }
    }
}
