using System;
using System.Collections;

namespace ZENVEVAN
{
    /// <summary>
    /// Zähler &lt;z=+0001&gt;: jedes Lesen von TagValue gibt die aktuelle Zahl und zählt weiter
    /// </summary>
    internal class TagCounter : Tag
    {
        /// <summary>
        /// Dateiendung des Eintrags, dessen Name gerade ermittelt wird
        /// </summary>
        public static string fileEnding = "";
        private int start;
        private int width;
        private bool addFileEnding;
        private Hashtable counts = new Hashtable();
        /// <param name="start">erste Zahl; ihre Länge ist die Breite mit führenden Nullen</param>
        /// <param name="addFileEnding">jede Dateiendung zählt für sich</param>
        public TagCounter(int id, string start, bool addFileEnding)
            : base(id, start)
        {
            try { this.start = Convert.ToInt32(start); }
            catch (Exception) { throw new Exception("Der Startwert des Zählers ist keine ganze Zahl!"); }
            width = start.Length;
            this.addFileEnding = addFileEnding;
        }
        public override string TagValue
        {
            get
            {
                string key = addFileEnding ? fileEnding : "";
                int n = counts.ContainsKey(key) ? (int)counts[key] : start;
                counts[key] = n + 1;
                return n.ToString().PadLeft(width, '0');
            }
        }
    }
}
