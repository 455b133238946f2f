namespace NikoshConverter
{
    /// <summary>
    /// The main form and the file that is being converted, for the save helpers.
    /// </summary>
    public static class Globals
    {
        public static frm_main frm_main;
        public static Aspose.Words.Document Document;
        public static Aspose.Cells.Workbook Book;
        public static Aspose.Slides.Presentation Slide;
    }
}
