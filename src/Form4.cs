using System;
using System.Collections;
using System.IO;

namespace ZENVEVAN
{
    /// <summary>
    /// Führt die in Sub.SimRename berechnete Umbenennung aus und schreibt eine Wiederherstellungsdatei
    /// </summary>
    internal class Form4 : Form2
    {
        public Form4()
        {
            Text = "Umbenennung";
            Sub.reDoFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".stc");
            StreamWriter sw = new StreamWriter(Sub.reDoFile);
            // erst die Dateien, dann die Ordner, damit die Pfade der Dateien noch stimmen
            Rename(Sub.filesO, Sub.filesN, true, sw);
            Rename(Sub.diresO, Sub.diresN, false, sw);
            sw.Close();
        }
        /// <summary>
        /// Benennt alle Einträge um, deren Name sich ändert, und schreibt je Erfolg eine Zeile "neu|alt"
        /// </summary>
        private void Rename(ArrayList oldNames, ArrayList newNames, bool file, StreamWriter sw)
        {
            for (int i = 0; i < oldNames.Count; i++)
            {
                string from = (string)oldNames[i];
                string to = (string)newNames[i];
                if (from != to && MoveItem(from, to, file)) sw.WriteLine(to + "|" + from);
            }
        }
    }
}
