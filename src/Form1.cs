/*
 * Builds the main window entirely in code and keeps the chosen entries in a list box as strings
 * that start with a kind letter, "d" for a file and "o" for a folder, followed by the path. The
 * Format handler hides that letter on screen. Simulate checks the mask, stores the mask and its
 * tags in the static fields of Sub, and hands every list entry to Sub.SimRename. Run then shows
 * the preview in Sub.f2 or calls Sub.CommitRenaming, so a rename always goes through Simulate
 * first and works on the Sub state it leaves.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZENVEVAN
{
    /// <summary>
    /// Hauptfenster: Dateien und Ordner wählen, Maske eingeben, Vorschau, Umbenennen, Wiederherstellen
    /// </summary>
    internal class Form1 : Form
    {
        internal ListBox lbItems = new ListBox();
        internal TextBox tbMask = new TextBox();
        internal CheckBox cbExt = new CheckBox();
        public Form1()
        {
            Text = "Umbenennen";
            Size = new Size(700, 450);
            lbItems.Dock = DockStyle.Fill;
            lbItems.FormattingEnabled = true;
            // The Format handler only turns the stored strings into display text; the items
            // themselves keep their kind letter, which Simulate passes on.
            lbItems.Format += new ListControlConvertEventHandler(lbItems_Format);
            Label lMask = new Label();
            lMask.Text = "Maske:";
            lMask.Dock = DockStyle.Top;
            tbMask.Dock = DockStyle.Top;
            cbExt.Text = "Dateiendung einbeziehen";
            cbExt.Dock = DockStyle.Top;
            FlowLayoutPanel pButtons = new FlowLayoutPanel();
            pButtons.Dock = DockStyle.Bottom;
            pButtons.AutoSize = true;
            AddButton(pButtons, "Dateien...", new EventHandler(bFiles_Click));
            AddButton(pButtons, "Ordner...", new EventHandler(bFolder_Click));
            AddButton(pButtons, "Vorschau", new EventHandler(bPreview_Click));
            AddButton(pButtons, "Umbenennen", new EventHandler(bRename_Click));
            AddButton(pButtons, "Wiederherstellen...", new EventHandler(bReDo_Click));
            // Docking follows the order controls are added in: the controls added last are docked
            // first. So the buttons sit at the bottom, the label at the top with the mask box and
            // checkbox below it, and the list fills what is left.
            Controls.Add(lbItems);
            Controls.Add(cbExt);
            Controls.Add(tbMask);
            Controls.Add(lMask);
            Controls.Add(pButtons);
        }
        private void AddButton(Control parent, string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.AutoSize = true;
            b.Click += click;
            parent.Controls.Add(b);
        }
        /// <summary>
        /// Zeigt statt des Kennbuchstaben "d"/"o" die Art des Eintrags
        /// </summary>
        private void lbItems_Format(object sender, ListControlConvertEventArgs e)
        {
            string item = (string)e.ListItem;
            // For example, "dC:\a.jpg" is shown as "Datei:  C:\a.jpg". Any first letter other than
            // "d" is shown as a folder.
            e.Value = (item.Substring(0, 1) == "d" ? "Datei:  " : "Ordner: ") + item.Substring(1);
        }
        /// <summary>
        /// Fügt Einträge der Liste hinzu, ohne Doubletten
        /// </summary>
        /// <param name="paths">Dateien oder Ordner mit Pfad</param>
        /// <param name="kind">"d" für Dateien, "o" für Ordner</param>
        public void AddItems(string[] paths, string kind)
        {
            // Builds one array of the old entries followed by the new ones, each new path prefixed
            // with its kind letter, and refills the list from Sub.NoDoubles. With 1 existing entry
            // and 2 new paths the array has 3 slots.
            int count = lbItems.Items.Count;
            string[] all = new string[count + paths.Length];
            lbItems.Items.CopyTo(all, 0);
            // The kind letter is part of the string, so the same path added once as a file and
            // once as a folder gives two different entries.
            for (int i = 0; i < paths.Length; i++) all[count + i] = kind + paths[i];
            lbItems.Items.Clear();
            lbItems.Items.AddRange(Sub.NoDoubles(all));
        }
        /// <summary>
        /// Prüft die Maske, legt sie mit ihren Tags in Sub ab und berechnet die neuen Namen
        /// </summary>
        /// <param name="doSim">Ergebnis in einer neuen Vorschau Sub.f2 zeigen</param>
        /// <returns>Fehlermeldung zur Maske, oder "" wenn sie gültig ist</returns>
        public string Simulate(bool doSim)
        {
            string mask = tbMask.Text;
            // This first check runs on the mask as typed. The second check, with true, runs after
            // GetObjects has rewritten the mask through ref.
            if (Sub.InvalidChars(mask, false)) return "Die Maske enthält ungültige Zeichen ( ? | \\ / : * \" )!";
            Tag[] tags;
            // Any exception from GetObjects is reported as an unclosed tag, whatever caused it.
            try { tags = Sub.GetObjects(ref mask); }
            catch (Exception) { return "Ein Tag der Maske wird nicht mit \">\" geschlossen!"; }
            if (Sub.InvalidChars(mask, true)) return "Die Maske enthält einen ungültigen Tag!";
            // Sub is written only after all checks pass, so a refused mask leaves Sub.mask,
            // Sub.tagOb and the computed names untouched.
            Sub.mask = mask;
            Sub.tagOb = tags;
            string[] items = new string[lbItems.Items.Count];
            lbItems.Items.CopyTo(items, 0);
            // A fresh preview window on each preview run keeps lines from an earlier preview out
            // of the new one.
            if (doSim) Sub.f2 = new Form2();
            Sub.SimRename(items, Sub.mask, Sub.tagOb, cbExt.Checked, doSim);
            return "";
        }
        private void Run(bool doSim)
        {
            string error = Simulate(doSim);
            // An empty string from Simulate means the mask is valid.
            if (error != "") MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            else if (doSim) Sub.f2.ShowDialog(this);
            else Sub.CommitRenaming(this);
        }
        private void bFiles_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            if (ofd.ShowDialog(this) == DialogResult.OK) AddItems(ofd.FileNames, "d");
        }
        private void bFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            if (fbd.ShowDialog(this) == DialogResult.OK) AddItems(new string[] { fbd.SelectedPath }, "o");
        }
        private void bPreview_Click(object sender, EventArgs e)
        {
            Run(true);
        }
        private void bRename_Click(object sender, EventArgs e)
        {
            Run(false);
        }
        private void bReDo_Click(object sender, EventArgs e)
        {
            Sub.ReDoing(this);
        }
    }
}
