using System;
using System.Windows.Forms;

namespace NikoshConverter
{
    static class Program
    {
        /// <summary>
        /// Shows the splash while frm_main loads the conversion tables; the form disposes the
        /// splash when it is done.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            SplashScreen splash = new SplashScreen();
            splash.Show();
            Application.DoEvents();
            Application.Run(new frm_main(splash));
        }
    }
}
