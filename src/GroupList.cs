namespace NikoshConverter
{
    /// <summary>
    /// One row of a conversion table: the Unicode text and the ANSI glyphs that stand for it.
    /// </summary>
    public class GroupList
    {
        public string uniCode;
        public string nonUnicode;

        public GroupList(string uniCode, string nonUnicode)
        {
            this.uniCode = uniCode;
            this.nonUnicode = nonUnicode;
        }
    }
}
