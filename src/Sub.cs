/*
 * Turns a rename mask into new names for a list of files and folders, then hands the actual
 * renaming and undo work to dialogs. GetObjects cuts each tag out of the mask, leaves a numbered
 * "?n?" placeholder in its place and builds a matching Tag. SimRename then runs GetNewFilename and
 * GetFullMask on each entry, filling the placeholders from that entry's name. It fills four
 * parallel static lists of old and new names and can report each result to f2. GetObjects must run
 * first, and the mask and Tag array it produces must be passed to SimRename together, because
 * placeholders and tags are matched only by number.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace ZENVEVAN
{
    internal class Sub
    {
        public static object[] so1;
        public static object[] so2;
        public static object[] so3;
        public static object[] so4;
        public static bool rename = false;
        public static bool refresh = false;
        public static Tag[] tagOb;
        /// <summary>
        /// Taken once when the class is first used, so every date tag in a run formats the same
        /// moment, not the time each file is processed.
        /// </summary>
        private static DateTime startTime = DateTime.Now;
        /// <summary>
        /// Must be assigned before SimRename is called with doSim set, since each result is
        /// reported through it.
        /// </summary>
        public static Form2 f2;
        /// <summary>
        /// Preselected as the file name in the ReDoing open dialog.
        /// </summary>
        public static string reDoFile = "";
        /// <summary>
        /// gibt ein Doubletten freies Array zurück
        /// </summary>
        /// <param name="stringa">zu prüfendes Array</param>
        public static string[] NoDoubles(string[] stringa)
        {
            // Keeps the first occurrence of each value in its original order; ArrayList.IndexOf
            // compares by Equals, so equal strings count as duplicates, at quadratic cost.
            ArrayList al = new ArrayList();
            for (int i = 0; i < stringa.Length; i++)
            {
                if (al.IndexOf(stringa[i]) < 0) al.Add(stringa[i]);
            }
            return AL2SA(al);
        }
        /// <summary>
        /// Prüft ob eine Datei ungültige Zeichen enthält
        /// </summary>
        /// <param name="filename">Dateiname</param>
        private static bool InvalidChars(string filename)
        {
            // Checks only ? | \ / : * and the double quote; the angle brackets are left to the
            // public overload.
            return (filename.IndexOf("?") > -1) ||
                (filename.IndexOf("|") > -1) ||
                (filename.IndexOf(@"\") > -1) ||
                (filename.IndexOf("/") > -1) ||
                (filename.IndexOf(":") > -1) ||
                (filename.IndexOf("*") > -1) ||
                (filename.IndexOf("\"") > -1);
        }
        /// <summary>
        /// Prüft ob eine Datei ungültige Zeichen enthält
        /// </summary>
        /// <param name="filename">Dateiname</param>
        /// <param name="checkAdvanced">auch erweiterte prüfung durchführen</param>
        public static bool InvalidChars(string filename, bool checkAdvanced)
        {
            bool ret;
            // With checkAdvanced the result covers only < and >, not the characters of the basic
            // check, so a caller wanting both must call twice.
            if (checkAdvanced)
            {
                ret = (filename.IndexOf("<") > -1) ||
                    (filename.IndexOf(">") > -1);
            }
            else ret = InvalidChars(filename);
            return ret;
        }
        /// <summary>
        /// Erstellt Objektliste nach Filter
        /// </summary>
        public static Tag[] GetObjects(ref string mask)
        {
            ArrayList ret = new ArrayList();
            // One counter is shared by all tag kinds, and the kinds are scanned in the order z, d,
            // u, o, r, so every r tag gets a higher number than all other tags; GetFullMask relies
            // on that order.
            int id = 0;
            while (mask.IndexOf("<z=") > -1)
            {
                int begin = mask.IndexOf("<z=");
                // Assumes a closing ">" follows; without one IndexOf returns -1 and the Substring
                // length becomes invalid; Form1 catches that exception and refuses the mask.
                int end = mask.IndexOf(">", begin);
                id++;
                // The whole tag is swapped for its number, e.g. "a<z=-01>b" becomes "a?1?b" with
                // id 1.
                string f = mask.Substring(begin, end - begin + 1);
                mask = mask.Remove(begin, end - begin + 1);
                mask = mask.Insert(begin, "?" + id + "?");
                // The first character after "<z=" is a flag: "-" turns the file ending off, and it
                // is cut from the content either way.
                bool addFileEnding = f.Substring(3, 1) != "-";
                string co;
                // A bare "<z=>" gives a negative length here; the catch turns it into "<" so it
                // fails the check below.
                try { co = f.Substring(4, f.Length - 5); }
                catch (Exception) { co = "<"; }
                // Content with an angle bracket gets no Tag; a "<" is added to the end of the mask
                // instead, and the placeholder stays unfilled because GetTagById finds nothing for
                // its id.
                if (co.IndexOf("<") > -1 || co.IndexOf(">") > -1) mask += "<";//raus
                else
                {
                    try
                    {
                        ret.Add(new TagCounter(id, co, addFileEnding));
                    }
                    catch (Exception e)
                    {
                        // A TagCounter that cannot be built becomes a Tag whose value starts with
                        // ">", so the error surfaces for each file in GetFullMask.
                        ret.Add(new Tag(id, ">" + e.Message));
                    }
                }
            }
            while (mask.IndexOf("<d=") > -1)
            {
                int begin = mask.IndexOf("<d=");
                int end = mask.IndexOf(">", begin);
                id++;
                string f = mask.Substring(begin, end - begin + 1);
                mask = mask.Remove(begin, end - begin + 1);
                mask = mask.Insert(begin, "?" + id + "?");
                // The content is used as a DateTime format string on startTime.
                string co = f.Substring(3, f.Length - 4);
                if (co.IndexOf("<") > -1 || co.IndexOf(">") > -1) mask += "<";
                else ret.Add(new Tag(id, startTime.ToString(co)));
            }
            while (mask.IndexOf("<u=") > -1)
            {
                int begin = mask.IndexOf("<u=");
                int end = mask.IndexOf(">", begin);
                id++;
                string f = mask.Substring(begin, end - begin + 1);
                mask = mask.Remove(begin, end - begin + 1);
                mask = mask.Insert(begin, "?" + id + "?");
                // Handled exactly like the d tag.
                string co = f.Substring(3, f.Length - 4);
                if (co.IndexOf("<") > -1 || co.IndexOf(">") > -1) mask += "<";
                else ret.Add(new Tag(id, startTime.ToString(co)));
            }
            while (mask.IndexOf("<o=") > -1)
            {
                int begin = mask.IndexOf("<o=");
                int end = mask.IndexOf(">", begin);
                id++;
                string f = mask.Substring(begin, end - begin + 1);
                mask = mask.Remove(begin, end - begin + 1);
                mask = mask.Insert(begin, "?" + id + "?");
                string co = f.Substring(3, f.Length - 4);
                if (co.IndexOf("<") > -1 || co.IndexOf(">") > -1) mask += "<";
                else ret.Add(new Tag(id, "<o" + co));
            }
            while (mask.IndexOf("<r=") > -1)
            {
                int begin = mask.IndexOf("<r=");
                int end = mask.IndexOf(">", begin);
                id++;
                string f = mask.Substring(begin, end - begin + 1);
                mask = mask.Remove(begin, end - begin + 1);
                mask = mask.Insert(begin, "?" + id + "?");
                string co = f.Substring(3, f.Length - 4);
                if (co.IndexOf("<") > -1 || co.IndexOf(">") > -1) mask += "<";
                else ret.Add(new Tag(id, "<r" + co));
            }
            Tag[] t = new Tag[ret.Count];
            ret.CopyTo(t);
            return t;
        }
        /// <summary>
        /// Formatiert einen Eintrag für die Vorschau
        /// </summary>
        /// <param name="from">Originaldatei</param>
        /// <param name="status">Status</param>
        /// <param name="to">Zieldatei</param>
        /// <returns>formatierter Eintrag</returns>
        public static string FomratedEntry(string from, string status, string to)
        {
            string f1 = from;
            // Pads the original name to 40 characters so the status lines up; longer names are not
            // cut, e.g. "a.txt" gets 35 spaces.
            for (; f1.Length < 40; f1 += " ") ;
            return f1 + "  " + status + "  " + to;
        }
        /// <summary>
        /// Berechnet die exakten neuen Namen aller Dateien (die Umbennung erfolgt allerdings erst später!)
        /// </summary>
        /// <param name="fod">Array mit Dateinamen</param>
        /// <param name="mask">Maske mit &lt;XX=============&gt;/?XX?</param>
        public static void SimRename(string[] fod, string mask, Tag[] objects, bool withExt, bool doSim)
        {
            // Cleared on each call, so the lists hold only the latest simulation.
            filesO = new ArrayList();
            diresO = new ArrayList();
            filesN = new ArrayList();
            diresN = new ArrayList();
            foreach (string l in fod)
            {
                // Entries carry a one-letter prefix; "d" sets the file flag and routes the entry
                // into the files lists, any other letter into the directory lists.
                bool file = l.Substring(0, 1) == "d";
                string org = l.Substring(1);
                try
                {
                    string n = GetNewFilename(org, mask, objects, withExt);
                    // A name that would stay the same is reported as an error, like a failure.
                    if (n == org) throw new Exception("Die Datei heißt bereits den Angaben entsprechend!");
                    if (doSim) f2.SetNewItem(org, n, true, file);
                    if (file) { filesO.Add(org); filesN.Add(n); }
                    else { diresO.Add(org); diresN.Add(n); }
                }
                catch (Exception e)
                {
                    if (doSim) f2.SetNewItem(org, e.Message, false, file);
                    // On failure the old name is kept as the new one, so old and new lists stay
                    // index-aligned.
                    if (file) { filesO.Add(org); filesN.Add(org); }
                    else { diresO.Add(org); diresN.Add(org); }
                }
            }
        }
        /// <summary>
        /// Ermittelt den neuen Dateinamen mit Pfad
        /// </summary>
        /// <param name="filename">Dateiname mit Pfad</param>
        /// <param name="mask">Maske mit &lt;XX=============&gt;/?XX?</param>
        /// <param name="objects">Tags</param>
        private static string GetNewFilename(string filename, string mask, Tag[] objects, bool withExt)
        {
            string ret = "";
            string fn = "";
            string ext = "";
            // Unless withExt is set, the extension of a file is kept apart and added back
            // unchanged after the mask is applied; folders always use their full name.
            if (!withExt && !Directory.Exists(filename))
            {
                fn = Path.GetFileNameWithoutExtension(filename);
                ext = Path.GetExtension(filename);
            }
            else fn = Path.GetFileName(filename);
            string path = Path.GetDirectoryName(filename) + Path.DirectorySeparatorChar;
            // Collapses a doubled separator at the end, e.g. for a root like "C:\" whose directory name
            // already ends in "\"; the leading "\\" of a network path stays.
            if (path.EndsWith(new string(Path.DirectorySeparatorChar, 2))) path = path.Substring(0, path.Length - 1);
            // Static value read by TagCounter, so it must be set before GetFullMask runs for this
            // file.
            TagCounter.fileEnding = Path.GetExtension(filename);
            ret = GetFullMask(fn, mask, objects);
            if (ret == "") throw new Exception("Der Name der Zieldatei ist ungültig!");
            ret += ext;
            return path + ret;
        }
        /// <summary>
        /// Setzt die Maske mit Originaldaten zusammen
        /// </summary>
        /// <param name="filename">Originaldateiname ohne Pfad</param>
        /// <param name="mask">Maske</param>
        /// <param name="objects">Tags</param>
        private static string GetFullMask(string filename, string mask, Tag[] objects)
        {
            // Fills placeholders in id order, stopping at the first number missing from the mask.
            for (int i = 1; mask.IndexOf("?" + i + "?") > -1; i++)
            {
                Tag value = GetTagById(i, objects);
                if (value != null)
                {
                    string v = value.TagValue;
                    // "<o" value "start,end": a number for start is an index, a number for end is
                    // a length; e.g. "0,3" on "IMG_1234" gives "IMG".
                    if (v.Length > 1 && v.Substring(0, 2) == "<o")
                    {
                        try
                        {
                            v = v.Substring(2);
                            int sepPos = v.IndexOf(",");
                            string fb = v.Substring(0, sepPos);
                            string fe = v.Substring(sepPos + 1);
                            int zahl1;
                            try
                            {
                                // A leading "#" forces a text search; any text that is not a
                                // number is also searched, by going into the catch.
                                if (fb.Substring(0, 1) == "#")
                                {
                                    fb = fb.Substring(1);
                                    throw new Exception();
                                }
                                zahl1 = Convert.ToInt32(fb);
                            }
                            catch (Exception)
                            {
                                // Text start gives the index where that text first occurs; e.g.
                                // "#_" on "IMG_1234" gives 3.
                                zahl1 = filename.IndexOf(fb);
                                if (zahl1 < 0) throw new Exception();
                            }
                            int zahl2;
                            try
                            {
                                if (fe.Substring(0, 1) == "#")
                                {
                                    fe = fe.Substring(1);
                                    throw new Exception();
                                }
                                zahl2 = Convert.ToInt32(fe);
                            }
                            catch (Exception)
                            {
                                // Text end becomes a length up to where that text begins; it is
                                // searched from the start of the name, so if it lies before the
                                // start text the negative length throws below.
                                zahl2 = filename.IndexOf(fe);
                                if (zahl2 < 0 && fe != "") throw new Exception();
                                zahl2 -= zahl1;
                            }
                            // Empty end takes the rest of the name, e.g. "#_," on "IMG_1234" gives
                            // "_1234".
                            if (fe == "") v = filename.Substring(zahl1);
                            else v = filename.Substring(zahl1, zahl2);
                        }
                        catch (Exception)
                        {
                            // Any failure in the cut-out is reported in one general message, which
                            // SimRename shows for that file.
                            throw new Exception("Der Teil des originalen Dateinamen konnte nicht ermittelt werden.");
                        }
                    }
                    else if (v.Length > 1 && v.Substring(0, 2) == "<r")
                    {
                        try
                        {
                            // "<r" value "old,new" is split at the first comma; the placeholder
                            // itself becomes empty.
                            v = v.Substring(2);
                            int sepPos = v.IndexOf(",");
                            string fb = v.Substring(0, sepPos);
                            string fe = v.Substring(sepPos + 1);
                            v = "";
                            // Replaces in the mask, not the original name; since r tags are
                            // numbered last, this also changes values already filled in for lower
                            // ids.
                            mask = mask.Replace(fb, fe);
                        }
                        catch (Exception)
                        {
                            throw new Exception("Der Teil des originalen Dateinamen konnte nicht ersetzt werden.");
                        }
                    }
                    else if (v.Substring(0, 1) == ">")
                    {
                        // Rethrows the message stored by GetObjects for a TagCounter that could
                        // not be built.
                        throw new Exception(v.Substring(1));
                    }
                    mask = mask.Replace("?" + i + "?", v);
                }
            }
            return mask;
        }
        private static Tag GetTagById(int id, Tag[] objects)
        {
            // Linear search returning the first tag with a matching id, or null.
            for (int i = 0; i < objects.Length; i++)
                if (objects[i].TagPositonID == id) return objects[i];
            return null;
        }
        /// <summary>
        /// Konvertiert ArrayList in stringArray
        /// </summary>
        /// <param name="al">Arraylist</param>
        private static string[] AL2SA(ArrayList al)
        {
            string[] str = new string[al.Count];
            for (int i = 0; i < al.Count; i++)
            {
                // Convert.ToString turns a null entry into an empty string.
                str[i] = Convert.ToString(al[i]);
            }
            return str;
        }
        /// <summary>
        /// Filled by SimRename; filesO[i] and filesN[i] are the old and new name of the same entry,
        /// likewise for the directory pair.
        /// </summary>
        public static ArrayList filesO;
        public static ArrayList diresO;
        public static ArrayList filesN;
        public static ArrayList diresN;

        public static string mask = "";

        public static void CommitRenaming(IWin32Window owner)
        {
            // Opens the commit dialog modally and returns only after it is closed.
            Form4 f4 = new Form4();
            f4.ShowDialog(owner);
        }

        public static bool ReDoing(IWin32Window owner)
        {
            // Lets the user pick an .stc file, starting from reDoFile.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "zenveVan CON Wiederherstellungsdatei (*.stc)|*.stc|Alle Dateien (*.*)|*.*";
            ofd.FileName = Sub.reDoFile;
            if (ofd.ShowDialog(owner) == DialogResult.OK)
            {
                Form5 f5 = new Form5(ofd.FileName);
                f5.ShowDialog(owner);
                // True only when a file was chosen and Form5 was shown with it; cancelling returns
                // false without opening Form5.
                return true;
            }
            return false;
        }
    }
}
