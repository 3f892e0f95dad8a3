using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZENVEVAN
{
    /// <summary>
    /// Vorschau: eine Zeile je Eintrag mit altem Namen, Status und neuem Namen oder Fehler
    /// </summary>
    internal class Form2 : Form
    {
        internal ListBox lbList = new ListBox();
        public Form2()
        {
            Text = "Vorschau";
            Size = new Size(800, 400);
            lbList.Dock = DockStyle.Fill;
            lbList.HorizontalScrollbar = true;
            // feste Zeichenbreite, damit die Spalten von Sub.FomratedEntry untereinander stehen
            lbList.Font = new Font(FontFamily.GenericMonospace, 9);
            Button bClose = new Button();
            bClose.Text = "Schließen";
            bClose.Dock = DockStyle.Bottom;
            bClose.DialogResult = DialogResult.OK;
            Controls.Add(lbList);
            Controls.Add(bClose);
            CancelButton = bClose;
        }
        /// <summary>
        /// Fügt der Liste einen Eintrag hinzu
        /// </summary>
        /// <param name="from">Originaldatei</param>
        /// <param name="to">Zieldatei oder Fehlermeldung</param>
        /// <param name="ok">false, wenn to die Fehlermeldung ist</param>
        /// <param name="file">Datei, sonst Ordner</param>
        public void SetNewItem(string from, string to, bool ok, bool file)
        {
            string status = (file ? "Datei " : "Ordner ") + (ok ? "OK" : "Fehler");
            lbList.Items.Add(Sub.FomratedEntry(from, status, to));
        }
        /// <summary>
        /// Benennt eine Datei oder einen Ordner um und zeigt das Ergebnis in der Liste
        /// </summary>
        /// <returns>true, wenn die Umbenennung gelungen ist</returns>
        protected bool MoveItem(string from, string to, bool file)
        {
            try
            {
                if (file) File.Move(from, to);
                else Directory.Move(from, to);
                SetNewItem(from, to, true, file);
                return true;
            }
            catch (Exception e)
            {
                SetNewItem(from, e.Message, false, file);
                return false;
            }
        }
    }
}
