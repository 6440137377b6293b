/*
 * Starts the Windows Forms application with visual styles and GDI text rendering, and runs
 * FormMain until it closes.
 */
using System;
using System.Windows.Forms;

namespace VCapStream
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
            Application.Run(new FormMain());
        }
    }
}
