// Stand-in for Aspose.Cells (a paid library, not used here): only the members that frm_main calls. .xls and
// .xlsx are read and written through NPOI; other formats (.ods) are written through LibreOffice.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;

namespace Aspose.Cells
{
    public enum FileFormatType { Excel97To2003, Excel2007Xlsx, ODS }

    public enum CellValueType { IsString, IsNumeric, IsUnknown }

    public class Workbook
    {
        internal readonly IWorkbook book;
        // Styles made for a font change, by source style and font name, so that equal cells share one.
        internal readonly Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();

        public Workbook(string path)
        {
            using (FileStream file = File.OpenRead(path))
            {
                book = WorkbookFactory.Create(file);
            }
        }

        public WorksheetCollection Worksheets
        {
            get { return new WorksheetCollection(this); }
        }

        public void Save(string path, FileFormatType format)
        {
            MemoryStream data = new MemoryStream();
            book.Write(data, true);
            bool binary = book is HSSFWorkbook;
            if (format == FileFormatType.Excel97To2003 && binary || format == FileFormatType.Excel2007Xlsx && !binary)
                File.WriteAllBytes(path, data.ToArray());
            else
                Soffice.Save(data.ToArray(), binary ? ".xls" : ".xlsx", path, format == FileFormatType.Excel97To2003 ? "xls:MS Excel 97" : format == FileFormatType.Excel2007Xlsx ? "xlsx:Calc MS Excel 2007 XML" : "ods");
        }
    }

    public class WorksheetCollection : IEnumerable
    {
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count
        {
            get { return workbook.book.NumberOfSheets; }
        }

        public Worksheet this[int index]
        {
            get { return new Worksheet(workbook, workbook.book.GetSheetAt(index)); }
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
                yield return this[i];
        }
    }

    public class Worksheet
    {
        private readonly Workbook workbook;
        private readonly ISheet sheet;

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            this.workbook = workbook;
            this.sheet = sheet;
        }

        /// <summary>
        /// The cells that hold something, row by row.
        /// </summary>
        public IEnumerable<Cell> Cells
        {
            get
            {
                foreach (IRow row in sheet)
                    foreach (ICell cell in row.Cells)
                        yield return new Cell(workbook, cell);
            }
        }
    }

    public class Cell
    {
        private readonly Workbook workbook;
        private readonly ICell cell;

        internal Cell(Workbook workbook, ICell cell)
        {
            this.workbook = workbook;
            this.cell = cell;
        }

        public CellValueType Type
        {
            // In this stub, formula, boolean, blank and error cells all give IsUnknown, and dates
            // give IsNumeric; Aspose.Cells reports the type of the value.
            get { return cell.CellType == CellType.String ? CellValueType.IsString : cell.CellType == CellType.Numeric ? CellValueType.IsNumeric : CellValueType.IsUnknown; }
        }

        public string StringValue
        {
            get { return cell.ToString(); }
        }

        public void PutValue(string value)
        {
            cell.SetCellValue(value);
        }

        public Style GetStyle()
        {
            Style style = new Style(cell.CellStyle);
            style.Font.Name = cell.CellStyle.GetFont(workbook.book).FontName;
            return style;
        }

        public void SetStyle(Style style)
        {
            IFont font = style.source.GetFont(workbook.book);
            // Only a changed font name is applied, and nothing else of the style; Aspose.Cells
            // applies every property of the style.
            if (font.FontName == style.Font.Name)
                return;
            string key = style.source.Index + "/" + style.Font.Name;
            ICellStyle made;
            if (!workbook.styles.TryGetValue(key, out made))
            {
                IFont copy = workbook.book.CreateFont();
                copy.FontName = style.Font.Name;
                copy.FontHeight = font.FontHeight;
                copy.IsBold = font.IsBold;
                copy.IsItalic = font.IsItalic;
                copy.IsStrikeout = font.IsStrikeout;
                copy.Underline = font.Underline;
                copy.Color = font.Color;
                made = workbook.book.CreateCellStyle();
                made.CloneStyleFrom(style.source);
                made.SetFont(copy);
                workbook.styles[key] = made;
            }
            cell.CellStyle = made;
        }
    }

    public class Style
    {
        internal readonly ICellStyle source;

        internal Style(ICellStyle source)
        {
            this.source = source;
        }

        public Font Font { get; } = new Font();
    }

    public class Font
    {
        public string Name { get; set; }
    }
}
