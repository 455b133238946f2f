/*
 * Builds small .docx files with the Open XML SDK, runs the form's convertdoc on them through
 * FormFixture and reads the output back to check text, fonts, numbering and the shading of
 * characters left unconverted. MakeDocx gives every file the same shape: a Bijoy paragraph ending
 * in an Arial run, and a numbered Bijoy list item whose numbering level has no run properties of
 * its own. Convert sets the output font, calls convertdoc directly and resets autosavename so
 * nothing carries into the next test. The last test covers the messages for a bad path, a file
 * that is not a package, and a write failure after loading.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Xunit;

namespace NikoshConverter.Tests
{
    [Collection("form")]
    public class WordTests
    {
        private readonly FormFixture app;

        public WordTests(FormFixture app)
        {
            this.app = app;
        }

        private static W.Run Run(string text, string font)
        {
            // Ascii and HighAnsi name the same font; preserved space keeps the leading space of "
            // Hello" in the XML.
            return new W.Run(new W.RunProperties(new W.RunFonts { Ascii = font, HighAnsi = font }), new W.Text(text) { Space = SpaceProcessingModeValues.Preserve });
        }

        /// <summary>
        /// A .docx with a Bijoy paragraph that ends in an English run, and a numbered Bijoy list item.
        /// </summary>
        internal static string MakeDocx(string bijoy, string folder)
        {
            string path = Path.Combine(folder, Path.GetRandomFileName() + ".docx");
            using (WordprocessingDocument doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = doc.AddMainDocumentPart();
                // One abstract numbering with a decimal level 0, and instance 1 that the list
                // paragraph points at; level 0 has no NumberingSymbolRunProperties here, though
                // the first test expects one after conversion.
                main.AddNewPart<NumberingDefinitionsPart>().Numbering = new W.Numbering(
                    new W.AbstractNum(new W.Level(new W.NumberingFormat { Val = W.NumberFormatValues.Decimal }, new W.LevelText { Val = "%1." }) { LevelIndex = 0 }) { AbstractNumberId = 1 },
                    new W.NumberingInstance(new W.AbstractNumId { Val = 1 }) { NumberID = 1 });
                // The list item's paragraph mark run is set to SutonnyMJ as well.
                main.Document = new W.Document(new W.Body(
                    new W.Paragraph(Run(bijoy, "SutonnyMJ"), Run(" Hello", "Arial")),
                    new W.Paragraph(new W.ParagraphProperties(new W.NumberingProperties(new W.NumberingLevelReference { Val = 0 }, new W.NumberingId { Val = 1 }),
                        new W.ParagraphMarkRunProperties(new W.RunFonts { Ascii = "SutonnyMJ" })), Run("evsjv‡`k", "SutonnyMJ"))));
            }
            return path;
        }

        private string Convert(string input, string output)
        {
            app.Run(() =>
            {
                app.Get<ComboBox>("cmb_outputfontdoc").Text = "NikoshBAN";
                app.Get<CheckBox>("chk_opendoc").Checked = false;
                // Called directly with both paths, so no file dialog is shown; chk_opendoc is
                // cleared first.
                app.Call("convertdoc", input, output);
                app.Set("autosavename", "");
            });
            return output;
        }

        [Fact]
        public void WordFileConvertsIntoTheOutputFont()
        {
            string output = Convert(MakeDocx("Avgvi †mvbvi evsjv", Path.GetTempPath()), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx"));
            using (WordprocessingDocument doc = WordprocessingDocument.Open(output, false))
            {
                W.Run[] runs = doc.MainDocumentPart.Document.Body.Descendants<W.Run>().ToArray();
                // Three runs in document order; the English run keeps its text, leading space
                // included.
                Assert.Equal(new[] { "আমার সোনার বাংলা", " Hello", "বাংলাদেশ" }, runs.Select(r => r.InnerText));
                Assert.Equal(new[] { "NikoshBAN", "Arial", "NikoshBAN" }, runs.Select(r => r.RunProperties.RunFonts.Ascii.Value));
                W.Level level = doc.MainDocumentPart.NumberingDefinitionsPart.Numbering.Descendants<W.Level>().Single();
                // The numbering level now carries symbol run properties in the output font.
                Assert.Equal("NikoshBAN", level.NumberingSymbolRunProperties.GetFirstChild<W.RunFonts>().Ascii.Value);
            }
        }

        [Fact]
        public void UnconvertedCharacterIsShadedInThePickedColour()
        {
            // Set before converting; Color.Red shows up below as the fill FF0000.
            app.Run(() => app.Get<ColorComboTestApp.ColorComboBox>("select_highlightclr").SelectedColor = Color.Red);
            string output = Convert(MakeDocx("Kv¢Kv", Path.GetTempPath()), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx"));
            using (WordprocessingDocument doc = WordprocessingDocument.Open(output, false))
            {
                W.Run[] runs = doc.MainDocumentPart.Document.Body.Descendants<W.Run>().ToArray();
                // The input run is split in three: the one character the conversion leaves
                // unchanged sits in a run of its own between the two converted pieces.
                Assert.Equal(new[] { "কা", "¢", "কা", " Hello", "বাংলাদেশ" }, runs.Select(r => r.InnerText));
                Assert.Equal("FF0000", runs[1].RunProperties.Shading.Fill.Value);
                // Converted runs get no Shading element.
                Assert.Null(runs[0].RunProperties.Shading);
            }
        }

        [Fact]
        public void WrongPathOrUnreadableFileGivesItsMessage()
        {
            // A missing file and a file that is not a Word package both give the same message.
            Assert.Contains("Not a Valid Document Path", app.Run(() => app.Call("convertdoc", "/nonexistent/file.docx", "")));
            string broken = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".docx");
            File.WriteAllText(broken, "not a Word document");
            Assert.Contains("Not a Valid Document Path", app.Run(() => app.Call("convertdoc", broken, broken + ".docx")));
            // Nothing is written when loading fails.
            Assert.False(File.Exists(broken + ".docx"));
            // A failure after loading: the name_Unicode copy cannot be written over a folder.
            string input = MakeDocx("evsjv‡`k", Path.GetTempPath()), copy = Path.ChangeExtension(input, null) + "_Unicode.docx";
            // copy is the input path without its extension plus "_Unicode.docx", e.g.
            // /tmp/abc.docx gives /tmp/abc_Unicode.docx.
            Directory.CreateDirectory(copy);
            Assert.Contains(app.Run(() =>
            {
                app.Get<CheckBox>("chk_opendoc").Checked = true;
                // The output argument is the literal "selection"; some message shown during the
                // call must contain the copy's path.
                app.Call("convertdoc", input, "selection");
                app.Set("autosavename", "");
            }), m => m.Contains(copy));
        }
    }
}
