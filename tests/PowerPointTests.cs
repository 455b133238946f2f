/*
 * Builds a small presentation from an inline flat ODF slide, turns it into .ppt and .pptx through
 * a non-public static Convert method reached by reflection, runs the form's convertppt on it and
 * reads the result back with the Open XML SDK. The slide holds Bijoy-font text in a title
 * placeholder, plain frames, a table cell and a group, next to a single Arial run. The conversion
 * test expects every Bijoy run to come out as Unicode in the output font while the Arial run stays
 * as it was, and the second test checks the empty-path message. Paragraphs reduces any
 * presentation to text and typefaces for these comparisons.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;
using Xunit;

namespace NikoshConverter.Tests
{
    [Collection("form")]
    public class PowerPointTests
    {
        /// <summary>
        /// Attributes use single quotes so the XML fits in a verbatim string; MakePpt turns them
        /// into double quotes before writing. Style B sets SutonnyMJ and style E sets Arial. Seven
        /// spans carry text: six use B (title, two free frames, the table cell, two grouped frames)
        /// and one uses E.
        /// </summary>
        private const string Slide = @"<?xml version='1.0' encoding='UTF-8'?>
<office:document xmlns:office='urn:oasis:names:tc:opendocument:xmlns:office:1.0' xmlns:style='urn:oasis:names:tc:opendocument:xmlns:style:1.0'
 xmlns:text='urn:oasis:names:tc:opendocument:xmlns:text:1.0' xmlns:draw='urn:oasis:names:tc:opendocument:xmlns:drawing:1.0'
 xmlns:fo='urn:oasis:names:tc:opendocument:xmlns:xsl-fo-compatible:1.0' xmlns:svg='urn:oasis:names:tc:opendocument:xmlns:svg-compatible:1.0'
 xmlns:presentation='urn:oasis:names:tc:opendocument:xmlns:presentation:1.0' xmlns:table='urn:oasis:names:tc:opendocument:xmlns:table:1.0'
 office:version='1.2' office:mimetype='application/vnd.oasis.opendocument.presentation'>
 <office:styles><style:presentation-page-layout style:name='T'><presentation:placeholder presentation:object='title' svg:x='1cm' svg:y='1cm' svg:width='20cm' svg:height='2cm'/></style:presentation-page-layout></office:styles>
 <office:automatic-styles>
  <style:style style:name='B' style:family='text'><style:text-properties fo:font-family='SutonnyMJ'/></style:style>
  <style:style style:name='E' style:family='text'><style:text-properties fo:font-family='Arial'/></style:style>
 <style:style style:name='P' style:family='presentation'/>
 </office:automatic-styles>
 <office:master-styles><style:master-page style:name='M'/></office:master-styles>
 <office:body><office:presentation><draw:page draw:name='one' draw:master-page-name='M' presentation:presentation-page-layout-name='T'>
  <draw:frame presentation:style-name='P' draw:layer='layout' presentation:class='title' svg:x='1cm' svg:y='1cm' svg:width='20cm' svg:height='2cm'><draw:text-box><text:p><text:span text:style-name='B'>Avgvi †mvbvi evsjv</text:span></text:p></draw:text-box></draw:frame>
  <draw:frame svg:x='1cm' svg:y='4cm' svg:width='10cm' svg:height='2cm'><draw:text-box><text:p><text:span text:style-name='B'>evsjv‡`k</text:span></text:p></draw:text-box></draw:frame>
  <draw:frame svg:x='12cm' svg:y='7cm' svg:width='8cm' svg:height='2cm'><draw:text-box><text:p><text:span text:style-name='B'>‡`L‡Qv wK GKB AvKvk?</text:span></text:p></draw:text-box></draw:frame>
  <draw:frame svg:x='1cm' svg:y='7cm' svg:width='10cm' svg:height='2cm'><draw:text-box><text:p><text:span text:style-name='E'>Hello</text:span></text:p></draw:text-box></draw:frame>
  <draw:frame svg:x='12cm' svg:y='4cm' svg:width='8cm' svg:height='2cm'><table:table><table:table-column/><table:table-row><table:table-cell><text:p><text:span text:style-name='B'>wk¶v</text:span></text:p></table:table-cell></table:table-row></table:table></draw:frame>
  <draw:g>
   <draw:frame svg:x='1cm' svg:y='10cm' svg:width='8cm' svg:height='2cm'><draw:text-box><text:p><text:span text:style-name='B'>‡gŠjfx</text:span></text:p></draw:text-box></draw:frame>
   <draw:frame svg:x='10cm' svg:y='10cm' svg:width='8cm' svg:height='2cm'><draw:text-box><text:p><text:span text:style-name='B'>Pvu`</text:span></text:p></draw:text-box></draw:frame>
  </draw:g>
 </draw:page></office:presentation></office:body></office:document>";

        private readonly FormFixture app;

        public PowerPointTests(FormFixture app)
        {
            this.app = app;
        }

        /// <summary>
        /// Converts a file with LibreOffice, as the program's stand-ins do.
        /// </summary>
        internal static string Office(string file, string format)
        {
            // Convert is looked up as a non-public static method on the Aspose.Soffice type in the
            // Aspose.Slides assembly; it returns the path of the converted file, which MakePpt
            // moves and Paragraphs opens.
            MethodInfo convert = typeof(Aspose.Slides.Presentation).Assembly.GetType("Aspose.Soffice").GetMethod("Convert", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)convert.Invoke(null, new object[] { file, format });
        }

        internal static string MakePpt(string folder)
        {
            // .fodp is the flat, single-file ODF presentation format, so the XML can be written as
            // plain text.
            string fodp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".fodp");
            File.WriteAllText(fodp, Slide.Replace('\'', '"'));
            string ppt = Path.Combine(folder, Path.GetRandomFileName() + ".ppt");
            // "ppt:MS PowerPoint 97" requests the binary 97-2003 format; the result is moved into
            // the caller's folder under a random .ppt name.
            File.Move(Office(fodp, "ppt:MS PowerPoint 97"), ppt);
            return ppt;
        }

        /// <summary>
        /// Each paragraph of the presentation that holds text, with the Latin typefaces of its runs
        /// (LibreOffice may split a run where the script changes).
        /// </summary>
        internal static List<string> Paragraphs(string ppt)
        {
            // The file is first converted to .pptx so the Open XML SDK can read it. Paragraphs
            // without runs are dropped, and each of the rest becomes its text, a slash and its
            // distinct Latin typefaces joined by commas, e.g. "Hello/Arial".
            using (PresentationDocument doc = PresentationDocument.Open(Office(ppt, "pptx"), false))
                return doc.PresentationPart.SlideParts.SelectMany(s => s.Slide.Descendants<A.Paragraph>()).Where(p => p.Elements<A.Run>().Any())
                    .Select(p => p.InnerText + "/" + string.Join(",", p.Elements<A.Run>().Select(r => r.RunProperties.GetFirstChild<A.LatinFont>().Typeface.Value).Distinct())).ToList();
        }

        [Fact]
        public void BijoyTextConvertsEverywhereIntoTheOutputFont()
        {
            string output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ppt");
            // The slide also gets an empty picture placeholder.
            string input = Office(MakePpt(Path.GetTempPath()), "pptx");
            // Opened for editing: a picture placeholder with an empty name and an empty BlipFill
            // is added to the first slide's shape tree, and disposing the document saves it into
            // input.
            using (PresentationDocument doc = PresentationDocument.Open(input, true))
                doc.PresentationPart.SlideParts.First().Slide.CommonSlideData.ShapeTree.AppendChild(new P.Picture(new P.NonVisualPictureProperties(new P.NonVisualDrawingProperties { Id = 99, Name = "" },
                    new P.NonVisualPictureDrawingProperties(), new P.ApplicationNonVisualDrawingProperties(new P.PlaceholderShape { Type = P.PlaceholderValues.Picture })), new P.BlipFill(), new P.ShapeProperties()));
            app.Run(() =>
            {
                // Sets the output font and clears chk_openppt before convertppt is called directly
                // with both paths, so no dialog is involved.
                app.Get<ComboBox>("cmb_outputfontppt").Text = "NikoshBAN";
                app.Get<CheckBox>("chk_openppt").Checked = false;
                app.Call("convertppt", input, output);
                // Reset afterwards so the value this conversion leaves does not carry into other
                // tests on the shared form.
                app.Set("autosavename", "");
            });
            List<string> paragraphs = Paragraphs(output);
            // Every Bijoy run, in the title, the free frames, the table cell and both grouped
            // frames, must come out as the listed Unicode text with NikoshBAN as its only Latin
            // typeface.
            foreach (string text in new[] { "আমার সোনার বাংলা", "বাংলাদেশ", "দেখছো কি একই আকাশ?", "শিক্ষা", "মৌলভী", "চাঁদ" })
                Assert.Contains(text + "/NikoshBAN", paragraphs);
            // The Arial run keeps both its text and its font.
            Assert.Contains("Hello/Arial", paragraphs);
            // Seven paragraphs, the six above plus Hello, so no extra text paragraphs appear, the
            // picture placeholder included.
            Assert.Equal(7, paragraphs.Count);
        }

        [Fact]
        public void EmptyPathGivesItsMessage()
        {
            // Contains, not Equal, so other boxes shown during the call do not fail the test.
            Assert.Contains("You must select a valid powerpoint document file.", app.Run(() =>
            {
                app.Get<TextBox>("txt_pptpath").Text = "";
                app.Call("btn_convertppt_Click", null, null);
            }));
        }
    }
}
