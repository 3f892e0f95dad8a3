using System;
using System.Windows.Forms;

namespace ZENVEVAN
{
    internal static class Program
    {
        /// <summary>
        /// Startet das Programm mit dem Hauptfenster
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1());
        }
    }
}
