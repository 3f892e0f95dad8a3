using System.IO;

namespace ZENVEVAN
{
    /// <summary>
    /// Macht eine Umbenennung anhand ihrer Wiederherstellungsdatei (*.stc) rückgängig
    /// </summary>
    internal class Form5 : Form2
    {
        /// <param name="fileName">Wiederherstellungsdatei mit Zeilen "neu|alt"</param>
        public Form5(string fileName)
        {
            Text = "Wiederherstellung";
            string[] lines = File.ReadAllLines(fileName);
            // von der letzten Zeile zur ersten, damit ein Ordner seinen alten Namen vor seinen Dateien erhält
            for (int i = lines.Length - 1; i >= 0; i--)
            {
                string[] names = lines[i].Split('|');
                MoveItem(names[0], names[1], !Directory.Exists(names[0]));
            }
        }
    }
}
