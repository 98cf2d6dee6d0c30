/*
 * Starts the Windows Forms app with visual styles and GDI text rendering, and runs MainForm until
 * it closes.
 */
using System;
using System.Windows.Forms;

namespace DORMEVAN
{
    static class Program
    {
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());

        }


    }
}
