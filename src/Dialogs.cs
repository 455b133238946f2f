using System.Windows.Forms;

namespace NikoshConverter
{
    /// <summary>
    /// Save dialogs; each returns the chosen path, or "" on cancel.
    /// </summary>
    public static class Dialogs
    {
        // The type the Excel save dialog starts on: 1 .xlsx, 3 .ods.
        public static int ExcelFilterIndex = 1;

        public static string SaveDocument()
        {
            return Save("MS Word Document (*.docx)|*.docx|MS Word 97-2003 Document (*.doc)|*.doc|Rich Text Format (*.rtf)|*.rtf");
        }

        public static string SaveExcelDocument()
        {
            // FilterIndex counts from 1 over the description|pattern pairs, so a value of 2 would
            // start the dialog on .xls.
            return Save("MS Excel Workbook (*.xlsx)|*.xlsx|MS Excel 97-2003 Workbook (*.xls)|*.xls|OpenDocument Spreadsheet (*.ods)|*.ods", ExcelFilterIndex);
        }

        public static string SavePPTDocument()
        {
            return Save("MS PowerPoint 97-2003 Presentation (*.ppt)|*.ppt");
        }

        private static string Save(string filter, int filterIndex = 1)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = filter;
            dialog.FilterIndex = filterIndex;
            // RestoreDirectory puts the process's current directory back after the dialog closes.
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                return dialog.FileName;
            }
            // Cancel and closing the window both give "".
            return "";
        }
    }
}
