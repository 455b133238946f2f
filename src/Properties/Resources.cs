using System.Drawing;
using System.Resources;

namespace NikoshConverter.Properties
{
    /// <summary>
    /// The images of Resources.resx; an image the file does not hold is null.
    /// </summary>
    internal class Resources
    {
        private static readonly ResourceManager resourceMan = new ResourceManager("NikoshConverter.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap Backg_Screen2
        {
            get { return (Bitmap)resourceMan.GetObject("Backg_Screen2"); }
        }

        internal static Bitmap Backg_Screen22
        {
            get { return (Bitmap)resourceMan.GetObject("Backg_Screen22"); }
        }
    }
}
