/*
 * Tests the renamer through Form1 against real files in a random temporary folder that each test
 * instance creates and deletes again. Main creates the entries and selects them, Preview reads the
 * lines of the preview window, and Form4 and Form5 perform the rename and the restore. Parallel
 * runs are switched off because the results live in static Sub fields that every test shares.
 */
using System;
using System.IO;
using Xunit;
using ZENVEVAN;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZENVEVAN.Tests
{
    /// <summary>
    /// Prüft die Aufgaben des Programms über Form1, wie das Hauptfenster sie zusammenführt
    /// </summary>
    public class RenamerTests : IDisposable
    {
        /// <summary>
        /// The random name gives each test instance a fresh, empty folder.
        /// </summary>
        private string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public RenamerTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
            // Removes the restore file a rename test left behind. Sub.reDoFile is static, so it
            // can still hold a file name from an earlier test.
            if (Sub.reDoFile != "") File.Delete(Sub.reDoFile);
        }

        /// <summary>
        /// Legt die Einträge im Testordner an (Ordner enden mit "/") und wählt sie in einem neuen Hauptfenster
        /// </summary>
        private Form1 Main(string mask, params string[] names)
        {
            Form1 f1 = new Form1();
            foreach (string name in names)
            {
                // A trailing "/" marks a folder. A name such as "f/a.txt" is a file inside folder
                // f, so "f/" must come earlier in the list.
                string path = Path.Combine(dir, name.TrimEnd('/'));
                if (name.EndsWith("/")) Directory.CreateDirectory(path);
                else File.WriteAllText(path, name);
                f1.AddItems(new string[] { path }, name.EndsWith("/") ? "o" : "d");
            }
            f1.tbMask.Text = mask;
            return f1;
        }

        private string In(string name)
        {
            return Path.Combine(dir, name);
        }

        private static string[] Lines(Form2 f)
        {
            string[] lines = new string[f.lbList.Items.Count];
            f.lbList.Items.CopyTo(lines, 0);
            return lines;
        }

        /// <summary>
        /// Asserts that the mask is accepted and returns the lines of the preview window that
        /// Simulate just created.
        /// </summary>
        private static string[] Preview(Form1 f1)
        {
            Assert.Equal("", f1.Simulate(true));
            return Lines(Sub.f2);
        }

        [Fact]
        public void AddingTheSameFileTwiceKeepsItOnce()
        {
            Form1 f1 = Main("", "a.jpg");
            f1.AddItems(new string[] { In("a.jpg") }, "d");
            Assert.Single(f1.lbItems.Items);
        }

        [Fact]
        public void WrongMasksAreRefusedAndRenameNothing()
        {
            Form1 f1 = Main("", "a.jpg");
            // These masks contain an invalid character, a broken tag and an unclosed tag. Setting
            // filesN to null first shows that a refused mask computes no names.
            foreach (string mask in new string[] { "a:b", "<d=yy<>", "x<z=+01" })
            {
                Sub.filesN = null;
                f1.tbMask.Text = mask;
                Assert.NotEqual("", f1.Simulate(false));
                Assert.Null(Sub.filesN);
            }
            Assert.True(File.Exists(In("a.jpg")));
        }

        [Fact]
        public void CounterCountsEachEndingOrAllItems()
        {
            // With "+", each extension counts on its own: a.jpg gets 01, b.txt 01, c.jpg 02. With
            // "-", one count runs over all items: 01, 02, 03.
            Form1 f1 = Main("Bild<z=+01>", "a.jpg", "b.txt", "c.jpg");
            Preview(f1);
            Assert.Equal(new object[] { In("Bild01.jpg"), In("Bild01.txt"), In("Bild02.jpg") }, Sub.filesN.ToArray());
            f1.tbMask.Text = "Bild<z=-01>";
            Preview(f1);
            Assert.Equal(new object[] { In("Bild01.jpg"), In("Bild02.txt"), In("Bild03.jpg") }, Sub.filesN.ToArray());
        }

        [Fact]
        public void MaskRulesGiveNamesAndErrors()
        {
            Form1 f1 = Main("", "Foto_2020_x.jpg");
            // Each mask pairs by index with the expected new name. The ".jpg" stays because cbExt
            // is unchecked.
            string[] masks = { "<o=0,4>", "<o=#_,#_x>", "<o=#_,>", "A<r=A,B>" };
            string[] names = { "Foto.jpg", "_2020.jpg", "_2020_x.jpg", "B.jpg" };
            for (int i = 0; i < masks.Length; i++)
            {
                f1.tbMask.Text = masks[i];
                Assert.EndsWith("Datei OK  " + In(names[i]), Preview(f1)[0]);
            }
            // These masks pass Simulate but give an error line for the item: a counter start that
            // is not a number, an empty name, and a name that does not change.
            string[] badMasks = { "<o=#q,>", "<z=+abc>", "", "Foto_2020_x" };
            string[] errors = { "Der Teil des originalen Dateinamen konnte nicht ermittelt werden.",
                "Der Startwert des Zählers ist keine ganze Zahl!", "Der Name der Zieldatei ist ungültig!",
                "Die Datei heißt bereits den Angaben entsprechend!" };
            for (int i = 0; i < badMasks.Length; i++)
            {
                f1.tbMask.Text = badMasks[i];
                Assert.EndsWith("Datei Fehler  " + errors[i], Preview(f1)[0]);
            }
            f1.tbMask.Text = "<o=0,4>";
            // With the extension included, the same mask produces "Foto" with no ".jpg".
            f1.cbExt.Checked = true;
            Assert.EndsWith("Datei OK  " + In("Foto"), Preview(f1)[0]);
        }

        [Fact]
        public void PreviewShowsEachItemWithNewNameOrError()
        {
            // "cd.txt" contains no "b", so its line shows an error. The folder "eb" becomes "b".
            Form1 f1 = Main("<o=#b,>", "ab.txt", "cd.txt", "eb/");
            Assert.Equal(new string[] {
                Sub.FomratedEntry(In("ab.txt"), "Datei OK", In("b.txt")),
                Sub.FomratedEntry(In("cd.txt"), "Datei Fehler", "Der Teil des originalen Dateinamen konnte nicht ermittelt werden."),
                Sub.FomratedEntry(In("eb"), "Ordner OK", In("b")) }, Preview(f1));
            // Simulate(false) only computes names, so a network path needs no reachable share. The
            // third file entry keeps its server prefix.
            f1.AddItems(new string[] { @"\\server\share\ab.txt" }, "d");
            Assert.Equal("", f1.Simulate(false));
            Assert.StartsWith(@"\\server", (string)Sub.filesN[2]);
        }

        [Fact]
        public void RenamingMovesItemsAndWritesRestoreFile()
        {
            // One count over all items gives a.txt → n1.txt, b.txt → n2.txt, f → n3. Creating
            // n2.txt beforehand makes b.txt's move fail, so its line is an error.
            Form1 f1 = Main("n<z=-1>", "a.txt", "b.txt", "f/");
            File.WriteAllText(In("n2.txt"), "");
            Assert.Equal("", f1.Simulate(false));
            string[] lines = Lines(new Form4());
            Assert.True(File.Exists(In("n1.txt")) && File.Exists(In("b.txt")) && Directory.Exists(In("n3")));
            Assert.False(File.Exists(In("a.txt")) || Directory.Exists(In("f")));
            Assert.Contains("Datei Fehler", lines[1]);
            // The restore file lists only successful moves as "new|old", files before folders.
            Assert.Equal(new string[] { In("n1.txt") + "|" + In("a.txt"), In("n3") + "|" + In("f") }, File.ReadAllLines(Sub.reDoFile));
        }

        [Fact]
        public void RestoreGivesOldNamesBack()
        {
            // One rename target is deleted before the restore, so that restore step fails and
            // shows as the second line. The file inside the folder still gets its old path back.
            Form1 f1 = Main("n<z=-1>", "f/", "f/a.txt", "b.txt");
            Assert.Equal("", f1.Simulate(false));
            new Form4();
            File.Delete(In("n3.txt"));
            string[] lines = Lines(new Form5(Sub.reDoFile));
            Assert.True(File.Exists(In("f/a.txt")));
            Assert.Contains("Datei Fehler", lines[1]);
        }
    }
}
