using System.IO;
using System.Linq;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Xunit;
using Xunit.Abstractions;

namespace NikoshConverter.Tests
{
    [Collection("form")]
    public class TmpTests
    {
        private readonly FormFixture app; ITestOutputHelper o;
        public TmpTests(FormFixture app, ITestOutputHelper o) { this.app = app; this.o = o; }

        [Fact]
        public void DocRoundTrip()
        {
            string src = (string)typeof(WordTests).GetMethod("MakeDocx", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, new object[] { "Avgvi †mvbvi evsjv" });
            string doc = Path.Combine(Path.GetTempPath(), "t1.doc");
            // make a Bijoy .doc: save the source unchanged via stand-in
            new Aspose.Words.Document(src).Save(doc);
            o.WriteLine("doc exists " + File.Exists(doc) + " " + new FileInfo(doc).Length);
            string outdoc = Path.Combine(Path.GetTempPath(), "t1_out.doc");
            var msgs = app.Run(() => { app.Get<CheckBox>("chk_opendoc").Checked = false; app.Call("convertdoc", doc, outdoc); app.Set("autosavename", ""); });
            o.WriteLine("msgs " + string.Join("|", msgs));
            string back = Path.Combine(Path.GetTempPath(), "t1_back.docx");
            new Aspose.Words.Document(outdoc).Save(back);
            using (var d = WordprocessingDocument.Open(back, false))
                foreach (var r in d.MainDocumentPart.Document.Body.Descendants<W.Run>()) o.WriteLine(r.InnerText + " / " + r.RunProperties?.RunFonts?.Ascii?.Value);
        }
    }
}
