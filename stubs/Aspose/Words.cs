// Stand-in for Aspose.Words (a paid library, not used here): only the members that frm_main calls. A .docx is
// read and written through DocumentFormat.OpenXml; .doc, .rtf and the other formats go through LibreOffice.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Aspose.Words.Drawing { }
namespace Aspose.Words.Fields { }
namespace Aspose.Words.Tables { }
namespace Aspose.Words.Lists { }

namespace Aspose.Words
{
    public enum NodeType { Run, Paragraph }

    public enum SaveFormat { Doc, Docx, Rtf, Html, Text, WordML, AsposePdf }

    public class SaveOptions
    {
        /// <summary>
        /// Has no effect on Save in this stub; Aspose.Words uses it to indent the HTML and XML it
        /// writes.
        /// </summary>
        public bool ExportPrettyFormat { get; set; }
    }

    public class Document
    {
        private static readonly Dictionary<string, SaveFormat> byExtension = new Dictionary<string, SaveFormat>
        {
            { ".doc", SaveFormat.Doc }, { ".docx", SaveFormat.Docx }, { ".rtf", SaveFormat.Rtf },
            { ".html", SaveFormat.Html }, { ".txt", SaveFormat.Text }, { ".xml", SaveFormat.WordML }
        };
        private static readonly Dictionary<SaveFormat, string> filters = new Dictionary<SaveFormat, string>
        {
            { SaveFormat.Doc, "doc:MS Word 97" }, { SaveFormat.Rtf, "rtf:Rich Text Format" },
            { SaveFormat.Html, "html:HTML (StarWriter)" }, { SaveFormat.Text, "txt:Text (encoded):UTF8" },
            { SaveFormat.WordML, "xml:MS Word 2003 XML" }
        };

        internal readonly WordprocessingDocument package;
        // Raised by every insertion, so that live node collections read the tree again.
        internal int version;

        public SaveOptions SaveOptions { get; } = new SaveOptions();

        public Document(string path)
        {
            string docx = Path.GetExtension(path).ToLowerInvariant() == ".docx" ? path : Soffice.Convert(path, "docx");
            MemoryStream stream = new MemoryStream();
            byte[] data = File.ReadAllBytes(docx);
            stream.Write(data, 0, data.Length);
            package = WordprocessingDocument.Open(stream, true);
            if (package.MainDocumentPart == null)
                throw new InvalidDataException("Not a Word document: " + path);
        }

        internal W.Body Body
        {
            get { return package.MainDocumentPart.Document.Body; }
        }

        public NodeCollection GetChildNodes(NodeType type, bool isDeep, bool isLive)
        {
            // isDeep and isLive are ignored: the list always holds every run or paragraph of the
            // body at any depth, and it reads the body again after an insertion. Aspose.Words
            // gives only direct children when isDeep is false and also takes in headers and
            // footers.
            return new NodeCollection(this, type);
        }

        public void Save(string path)
        {
            SaveFormat format;
            if (!byExtension.TryGetValue(Path.GetExtension(path).ToLowerInvariant(), out format))
                throw new ArgumentException("Unknown file format: " + path);
            Save(path, format);
        }

        public void Save(string path, SaveFormat format)
        {
            // AsposePdf throws here, while Aspose.Words can save in that format.
            if (format != SaveFormat.Docx && !filters.ContainsKey(format))
                throw new NotSupportedException("Cannot save as " + format);
            MemoryStream copy = new MemoryStream();
            using (package.Clone(copy)) { }
            if (format == SaveFormat.Docx)
                File.WriteAllBytes(path, copy.ToArray());
            else
                Soffice.Save(copy.ToArray(), ".docx", path, filters[format]);
        }

        /// <summary>
        /// The font that Word shows for text of these styles (the first that names one), else
        /// the document default; "" where none is named.
        /// </summary>
        internal string StyleFont(params string[] styleIds)
        {
            W.Styles styles = package.MainDocumentPart.StyleDefinitionsPart == null ? null : package.MainDocumentPart.StyleDefinitionsPart.Styles;
            if (styles == null)
                return "";
            foreach (string id in styleIds)
            {
                W.Style style = styles.Elements<W.Style>().FirstOrDefault(s => id == null ? s.Type != null && s.Type.Value == W.StyleValues.Paragraph && s.Default != null && s.Default.Value : s.StyleId == id);
                for (int depth = 0; style != null && depth < 20; depth++)
                {
                    if (style.StyleRunProperties != null && style.StyleRunProperties.RunFonts != null && style.StyleRunProperties.RunFonts.Ascii != null)
                        return style.StyleRunProperties.RunFonts.Ascii.Value;
                    style = style.BasedOn == null ? null : styles.Elements<W.Style>().FirstOrDefault(s => s.StyleId == style.BasedOn.Val);
                }
            }
            W.DocDefaults defaults = styles.DocDefaults;
            W.RunFonts fonts = defaults == null || defaults.RunPropertiesDefault == null || defaults.RunPropertiesDefault.RunPropertiesBaseStyle == null ? null : defaults.RunPropertiesDefault.RunPropertiesBaseStyle.RunFonts;
            return fonts != null && fonts.Ascii != null ? fonts.Ascii.Value : "";
        }
    }

    /// <summary>
    /// A live list: each step reads the document again when a node was inserted since.
    /// </summary>
    public class NodeCollection : IEnumerable
    {
        private readonly Document doc;
        private readonly NodeType type;
        private List<OpenXmlElement> nodes;
        private int version = -1;

        internal NodeCollection(Document doc, NodeType type)
        {
            this.doc = doc;
            this.type = type;
        }

        private List<OpenXmlElement> Nodes
        {
            get
            {
                if (version != doc.version)
                {
                    nodes = type == NodeType.Run ? doc.Body.Descendants<W.Run>().Cast<OpenXmlElement>().ToList() : doc.Body.Descendants<W.Paragraph>().Cast<OpenXmlElement>().ToList();
                    version = doc.version;
                }
                return nodes;
            }
        }

        public int Count
        {
            get { return Nodes.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Nodes.Count; i++)
            {
                if (type == NodeType.Run)
                    yield return new Run(doc, (W.Run)Nodes[i]);
                else
                    yield return new Paragraph(doc, (W.Paragraph)Nodes[i]);
            }
        }
    }

    public class Run
    {
        internal readonly W.Run element;
        private readonly Document doc;

        public Run(Document doc) : this(doc, new W.Run())
        {
        }

        internal Run(Document doc, W.Run element)
        {
            this.doc = doc;
            this.element = element;
        }

        public string Text
        {
            get { return string.Concat(element.Elements<W.Text>().Select(t => t.Text)); }
            set
            {
                List<W.Text> texts = element.Elements<W.Text>().ToList();
                W.Text text = texts.Count > 0 ? texts[0] : element.AppendChild(new W.Text());
                foreach (W.Text t in texts.Skip(1))
                    t.Remove();
                text.Text = value;
                text.Space = SpaceProcessingModeValues.Preserve;
            }
        }

        public Font Font
        {
            get
            {
                if (element.RunProperties == null)
                    element.RunProperties = new W.RunProperties();
                W.Paragraph p = element.Ancestors<W.Paragraph>().FirstOrDefault();
                string runStyle = element.RunProperties.RunStyle == null ? null : element.RunProperties.RunStyle.Val.Value;
                return new Font(element.RunProperties, () => doc.StyleFont(runStyle, Paragraph.StyleId(p)));
            }
        }

        public Paragraph ParentParagraph
        {
            get { return new Paragraph(doc, element.Ancestors<W.Paragraph>().First()); }
        }

        public Run Clone(bool isCloneChildren)
        {
            return new Run(doc, (W.Run)element.CloneNode(isCloneChildren));
        }
    }

    public class Paragraph
    {
        private readonly W.Paragraph element;
        private readonly Document doc;

        internal Paragraph(Document doc, W.Paragraph element)
        {
            this.doc = doc;
            this.element = element;
        }

        internal static string StyleId(W.Paragraph p)
        {
            return p == null || p.ParagraphProperties == null || p.ParagraphProperties.ParagraphStyleId == null ? null : p.ParagraphProperties.ParagraphStyleId.Val.Value;
        }

        private W.ParagraphProperties Properties
        {
            get { return element.ParagraphProperties ?? (element.ParagraphProperties = new W.ParagraphProperties()); }
        }

        public bool IsListItem
        {
            get { return Properties.NumberingProperties != null && Properties.NumberingProperties.NumberingId != null; }
        }

        public Font ParagraphBreakFont
        {
            get
            {
                W.ParagraphMarkRunProperties mark = Properties.ParagraphMarkRunProperties ?? (Properties.ParagraphMarkRunProperties = new W.ParagraphMarkRunProperties());
                return new Font(mark, () => doc.StyleFont(StyleId(element)));
            }
        }

        public ListFormat ListFormat
        {
            get { return new ListFormat(doc, Properties.NumberingProperties); }
        }

        public void InsertAfter(Run newChild, Run refChild)
        {
            // refChild is not checked to belong to this paragraph, and nothing is returned;
            // Aspose.Words throws for such a refChild and returns newChild.
            refChild.element.InsertAfterSelf(newChild.element);
            doc.version++;
        }
    }

    public class ListFormat
    {
        private readonly Document doc;
        private readonly W.NumberingProperties numbering;

        internal ListFormat(Document doc, W.NumberingProperties numbering)
        {
            this.doc = doc;
            this.numbering = numbering;
        }

        /// <summary>
        /// The level of the paragraph's list (its own override, else the abstract list's); a
        /// detached level where the document holds none.
        /// </summary>
        public ListLevel ListLevel
        {
            get
            {
                NumberingDefinitionsPart part = doc.package.MainDocumentPart.NumberingDefinitionsPart;
                int id = numbering.NumberingId.Val.Value;
                int lvl = numbering.NumberingLevelReference == null ? 0 : numbering.NumberingLevelReference.Val.Value;
                W.NumberingInstance num = part == null ? null : part.Numbering.Elements<W.NumberingInstance>().FirstOrDefault(n => n.NumberID.Value == id);
                W.Level level = null;
                if (num != null)
                {
                    W.LevelOverride over = num.Elements<W.LevelOverride>().FirstOrDefault(o => o.LevelIndex.Value == lvl);
                    level = over == null ? null : over.Level;
                    W.AbstractNum abstractNum = part.Numbering.Elements<W.AbstractNum>().FirstOrDefault(a => a.AbstractNumberId.Value == num.AbstractNumId.Val.Value);
                    if (level == null && abstractNum != null)
                        level = abstractNum.Elements<W.Level>().FirstOrDefault(l => l.LevelIndex.Value == lvl);
                }
                return new ListLevel(level ?? new W.Level());
            }
        }
    }

    public class ListLevel
    {
        private readonly W.Level level;

        internal ListLevel(W.Level level)
        {
            this.level = level;
        }

        public Font Font
        {
            get
            {
                W.NumberingSymbolRunProperties props = level.NumberingSymbolRunProperties ?? (level.NumberingSymbolRunProperties = new W.NumberingSymbolRunProperties());
                return new Font(props, () => "");
            }
        }
    }

    public class Font
    {
        private static readonly Dictionary<W.HighlightColorValues, Color> highlights = new Dictionary<W.HighlightColorValues, Color>
        {
            { W.HighlightColorValues.Black, Color.Black }, { W.HighlightColorValues.Blue, Color.Blue },
            { W.HighlightColorValues.Cyan, Color.Cyan }, { W.HighlightColorValues.Green, Color.Lime },
            { W.HighlightColorValues.Magenta, Color.Magenta }, { W.HighlightColorValues.Red, Color.Red },
            { W.HighlightColorValues.Yellow, Color.Yellow }, { W.HighlightColorValues.White, Color.White },
            { W.HighlightColorValues.DarkBlue, Color.Navy }, { W.HighlightColorValues.DarkCyan, Color.Teal },
            { W.HighlightColorValues.DarkGreen, Color.Green }, { W.HighlightColorValues.DarkMagenta, Color.Purple },
            { W.HighlightColorValues.DarkRed, Color.Maroon }, { W.HighlightColorValues.DarkYellow, Color.Olive },
            { W.HighlightColorValues.DarkGray, Color.Gray }, { W.HighlightColorValues.LightGray, Color.Silver }
        };

        private readonly OpenXmlCompositeElement props;
        private readonly Func<string> inherited;

        internal Font(OpenXmlCompositeElement props, Func<string> inherited)
        {
            this.props = props;
            this.inherited = inherited;
        }

        // Bold, the complex-script flags, shading and highlight are set on runs only.
        private W.RunProperties Run
        {
            get { return (W.RunProperties)props; }
        }

        public string Name
        {
            get
            {
                W.RunFonts fonts = props.GetFirstChild<W.RunFonts>();
                return fonts != null && fonts.Ascii != null ? fonts.Ascii.Value : inherited();
            }
            set
            {
                W.RunFonts fonts = props.GetFirstChild<W.RunFonts>();
                if (fonts == null)
                    fonts = props.InsertAt(new W.RunFonts(), props.GetFirstChild<W.RunStyle>() == null ? 0 : 1);
                fonts.Ascii = value;
                fonts.HighAnsi = value;
                fonts.ComplexScript = value;
                fonts.EastAsia = value;
                fonts.AsciiTheme = null;
                fonts.HighAnsiTheme = null;
                fonts.ComplexScriptTheme = null;
                fonts.EastAsiaTheme = null;
            }
        }

        public bool Bold
        {
            // Only bold set on the run itself is read, so bold that comes from a style gives false
            // here; Aspose.Words reports the inherited value.
            get { return Run.Bold != null && (Run.Bold.Val == null || Run.Bold.Val.Value); }
        }

        public bool BoldBi
        {
            set { Run.BoldComplexScript = value ? new W.BoldComplexScript() : null; }
        }

        public int LocaleIdBi
        {
            set
            {
                if (Run.Languages == null)
                    Run.Languages = new W.Languages();
                Run.Languages.Bidi = CultureInfo.GetCultureInfo(value).Name;
            }
        }

        public bool ComplexScript
        {
            set { Run.ComplexScript = value ? new W.ComplexScript() : null; }
        }

        public Shading Shading
        {
            get { return new Shading(Run); }
        }

        /// <summary>
        /// Word highlights in sixteen colours: the nearest one is taken.
        /// </summary>
        public Color HighlightColor
        {
            set { Run.Highlight = new W.Highlight { Val = highlights.OrderBy(h => Distance(h.Value, value)).First().Key }; }
        }

        private static int Distance(Color a, Color b)
        {
            return (a.R - b.R) * (a.R - b.R) + (a.G - b.G) * (a.G - b.G) + (a.B - b.B) * (a.B - b.B);
        }
    }

    public class Shading
    {
        private readonly W.RunProperties run;

        internal Shading(W.RunProperties run)
        {
            this.run = run;
        }

        public Color BackgroundPatternColor
        {
            set { run.Shading = new W.Shading { Val = W.ShadingPatternValues.Clear, Color = "auto", Fill = string.Format("{0:X2}{1:X2}{2:X2}", value.R, value.G, value.B) }; }
        }
    }
}
