/*
 * Entry point: enables visual styles and GDI+ text rendering, then runs the palette form, which
 * starts the SDL view.
 */
using System;
using System.Windows.Forms;

namespace AO_Map_Editor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
