// Stand-in for Aspose.Slides (a paid library, old API, not used here): only the members that frm_main calls.
// A .pptx is read and written through DocumentFormat.OpenXml; a .ppt is turned into .pptx by LibreOffice on
// load and back on Write.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    public class Presentation
    {
        private readonly PresentationDocument package;

        /// <summary>
        /// The typefaces of the presentation; a portion's FontIndex points into it.
        /// </summary>
        public List<FontEntity> Fonts { get; } = new List<FontEntity>();

        public List<Slide> Slides { get; } = new List<Slide>();

        public Presentation(string path)
        {
            string pptx = Path.GetExtension(path).ToLowerInvariant() == ".pptx" ? path : Soffice.Convert(path, "pptx");
            MemoryStream stream = new MemoryStream();
            byte[] data = File.ReadAllBytes(pptx);
            stream.Write(data, 0, data.Length);
            package = PresentationDocument.Open(stream, true);
            PresentationPart part = package.PresentationPart;
            foreach (P.SlideId id in part.Presentation.SlideIdList.Elements<P.SlideId>())
                Slides.Add(new Slide(this, ((SlidePart)part.GetPartById(id.RelationshipId)).Slide.CommonSlideData.ShapeTree));
        }

        /// <summary>
        /// Writes a .pptx as it is, any other name through LibreOffice (.ppt).
        /// </summary>
        public void Write(string path)
        {
            MemoryStream copy = new MemoryStream();
            using (package.Clone(copy)) { }
            if (Path.GetExtension(path).ToLowerInvariant() == ".pptx")
                File.WriteAllBytes(path, copy.ToArray());
            else
                Soffice.Save(copy.ToArray(), ".pptx", path, "ppt:MS PowerPoint 97");
        }

        internal int FontId(string name)
        {
            int index = Fonts.FindIndex(f => f.FontName == name);
            if (index >= 0)
                return index;
            Fonts.Add(new FontEntity(name));
            return Fonts.Count - 1;
        }
    }

    public class FontEntity
    {
        public FontEntity(string fontName)
        {
            FontName = fontName;
        }

        public string FontName { get; private set; }
    }

    public class Slide
    {
        public Slide(Presentation presentation, OpenXmlElement tree)
        {
            foreach (OpenXmlElement e in tree.ChildElements)
            {
                P.Shape sp = e as P.Shape;
                if (sp != null && sp.Descendants<P.PlaceholderShape>().Any())
                    Placeholders.Add(new TextHolder(new TextFrame(presentation, sp.TextBody)));
                else if (e is P.Picture && e.Descendants<P.PlaceholderShape>().Any())
                    Placeholders.Add(new Placeholder());
                else if (e is P.Shape || e is P.GroupShape || e is P.GraphicFrame || e is P.Picture || e is P.ConnectionShape)
                    Shapes.Add(Shape.Of(presentation, e));
            }
        }

        public List<Placeholder> Placeholders { get; } = new List<Placeholder>();

        public List<Shape> Shapes { get; } = new List<Shape>();
    }

    /// <summary>
    /// A placeholder that holds no text, such as a picture placeholder.
    /// </summary>
    public class Placeholder
    {
    }

    public class TextHolder : Placeholder
    {
        internal TextHolder(TextFrame frame)
        {
            Paragraphs = frame.Paragraphs;
        }

        public List<Paragraph> Paragraphs { get; private set; }
    }

    public class Shape
    {
        public bool IsTextHolder { get; protected set; }

        public TextFrame TextFrame { get; protected set; }

        /// <summary>
        /// A shape of the slide or a group: a text shape is a Rectangle; a table, a group or
        /// a picture gets its own kind.
        /// </summary>
        internal static Shape Of(Presentation presentation, OpenXmlElement e)
        {
            if (e is P.GroupShape)
                return new GroupShape(presentation, e);
            A.Table table = e.Descendants<A.Table>().FirstOrDefault();
            if (table != null)
                return new Table(presentation, table);
            P.Shape sp = e as P.Shape;
            if (sp != null)
                return new Rectangle(new TextFrame(presentation, sp.TextBody), sp.Descendants<P.PlaceholderShape>().Any());
            return new Shape();
        }
    }

    public class Rectangle : Shape
    {
        internal Rectangle(TextFrame frame, bool placeholder)
        {
            TextFrame = frame;
            IsTextHolder = placeholder;
        }
    }

    public class GroupShape : Shape
    {
        internal GroupShape(Presentation presentation, OpenXmlElement group)
        {
            foreach (OpenXmlElement e in group.ChildElements)
                if (e is P.Shape || e is P.GroupShape || e is P.GraphicFrame || e is P.Picture || e is P.ConnectionShape)
                    Shapes.Add(Of(presentation, e));
        }

        public List<Shape> Shapes { get; } = new List<Shape>();
    }

    public class Table : Shape
    {
        private readonly Presentation presentation;
        private readonly List<A.TableRow> rows;

        internal Table(Presentation presentation, A.Table table)
        {
            this.presentation = presentation;
            rows = table.Elements<A.TableRow>().ToList();
            ColumnsNumber = table.TableGrid.Elements<A.GridColumn>().Count();
        }

        public int RowsNumber
        {
            get { return rows.Count; }
        }

        public int ColumnsNumber { get; private set; }

        public Cell GetCell(int column, int row)
        {
            return new Cell(new TextFrame(presentation, rows[row].Elements<A.TableCell>().ElementAt(column).TextBody));
        }
    }

    public class Cell
    {
        internal Cell(TextFrame frame)
        {
            TextFrame = frame;
        }

        public TextFrame TextFrame { get; private set; }
    }

    public class TextFrame
    {
        internal TextFrame(Presentation presentation, OpenXmlElement body)
        {
            if (body != null)
                foreach (A.Paragraph p in body.Elements<A.Paragraph>())
                    Paragraphs.Add(new Paragraph(presentation, p));
        }

        public List<Paragraph> Paragraphs { get; } = new List<Paragraph>();
    }

    public class Paragraph
    {
        /// <summary>
        /// Runs that follow each other with the same run properties are joined into one portion.
        /// </summary>
        internal Paragraph(Presentation presentation, A.Paragraph p)
        {
            A.Run last = null;
            foreach (A.Run r in p.Elements<A.Run>().ToList())
            {
                if (last != null && r.PreviousSibling() == last && Format(r) == Format(last))
                {
                    last.Text = new A.Text(last.InnerText + r.InnerText);
                    r.Remove();
                    continue;
                }
                Portions.Add(new Portion(presentation, r));
                last = r;
            }
        }

        private static string Format(A.Run r)
        {
            return r.RunProperties == null ? "" : r.RunProperties.OuterXml;
        }

        public List<Portion> Portions { get; } = new List<Portion>();
    }

    public class Portion
    {
        // The children of a:rPr that follow the typefaces, in the order the schema gives.
        private static readonly Type[] order = { typeof(A.LatinFont), typeof(A.EastAsianFont), typeof(A.ComplexScriptFont), typeof(A.SymbolFont), typeof(A.HyperlinkOnClick), typeof(A.HyperlinkOnMouseOver), typeof(A.RightToLeft), typeof(A.ExtensionList) };
        private readonly Presentation presentation;
        private readonly A.Run run;

        internal Portion(Presentation presentation, A.Run run)
        {
            this.presentation = presentation;
            this.run = run;
        }

        public string Text
        {
            get { return run.Text == null ? "" : run.Text.Text; }
            set { run.Text = new A.Text(value); }
        }

        /// <summary>
        /// The index in Fonts of the portion's own Latin typeface ("" where it names none);
        /// setting it sets the Latin and the complex-script typefaces.
        /// </summary>
        public int FontIndex
        {
            get
            {
                A.LatinFont latin = run.RunProperties == null ? null : run.RunProperties.GetFirstChild<A.LatinFont>();
                return presentation.FontId(latin == null || latin.Typeface == null ? "" : latin.Typeface.Value);
            }
            set
            {
                if (run.RunProperties == null)
                    run.RunProperties = new A.RunProperties();
                SetTypeface<A.LatinFont>(presentation.Fonts[value].FontName);
                SetTypeface<A.ComplexScriptFont>(presentation.Fonts[value].FontName);
            }
        }

        private void SetTypeface<T>(string name) where T : A.TextFontType, new()
        {
            T font = run.RunProperties.GetFirstChild<T>();
            if (font == null)
            {
                font = new T();
                int rank = Array.IndexOf(order, typeof(T));
                OpenXmlElement next = run.RunProperties.ChildElements.FirstOrDefault(c => Array.IndexOf(order, c.GetType()) > rank);
                if (next == null)
                    run.RunProperties.AppendChild(font);
                else
                    next.InsertBeforeSelf(font);
            }
            font.Typeface = name;
        }
    }
}
