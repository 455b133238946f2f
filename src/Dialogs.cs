using System.Windows.Forms;

namespace NikoshConverter
{
    /// <summary>
    /// Save dialogs; each returns the chosen path, or "" on cancel.
    /// </summary>
    public static class Dialogs
    {
        public static string SaveDocument()
        {
            return Save("MS Word Document (*.docx)|*.docx|MS Word 97-2003 Document (*.doc)|*.doc|Rich Text Format (*.rtf)|*.rtf");
        }

        public static string SaveExcelDocument()
        {
            return Save("MS Excel Workbook (*.xlsx)|*.xlsx|MS Excel 97-2003 Workbook (*.xls)|*.xls|OpenDocument Spreadsheet (*.ods)|*.ods");
        }

        public static string SavePPTDocument()
        {
            return Save("MS PowerPoint 97-2003 Presentation (*.ppt)|*.ppt");
        }

        private static string Save(string filter)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = filter;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.FileName;
            }
            return "";
        }
    }
}
