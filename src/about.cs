using System.Drawing;
using System.Windows.Forms;

namespace NikoshConverter
{
    /// <summary>
    /// The window that lbl_about opens.
    /// </summary>
    public class about : Form
    {
        public about()
        {
            Text = "About";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            // CenterParent applies only when the form is shown with ShowDialog. Show places it by
            // the Windows default.
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 110);
            Label text = new Label();
            text.Dock = DockStyle.Fill;
            text.TextAlign = ContentAlignment.MiddleCenter;
            // The version is fixed text, not read from the assembly.
            text.Text = "Nikosh Converter\r\nVersion 1.1\r\nBijoy (ANSI) to Unicode Bengali";
            Controls.Add(text);
        }
    }
}
