using System.Drawing;
using System.Windows.Forms;

namespace NikoshConverter
{
    /// <summary>
    /// The plain window shown while the conversion tables load.
    /// </summary>
    public class SplashScreen : Form
    {
        public SplashScreen()
        {
            // With no border the splash has no title bar or close box, so the user cannot dismiss
            // it.
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 120);
            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.TextAlign = ContentAlignment.MiddleCenter;
            text.Text = "Nikosh Converter\r\nLoading conversion tables...";
            Controls.Add(text);
        }
    }
}
