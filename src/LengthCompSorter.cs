using System.Collections;

namespace NikoshConverter
{
    /// <summary>
    /// Orders strings longer first, so a longer glyph sequence is replaced before a shorter one
    /// that it contains.
    /// </summary>
    public class LengthCompSorter : IComparer
    {
        public int Compare(object x, object y)
        {
            return y.ToString().Length.CompareTo(x.ToString().Length);
        }
    }
}
