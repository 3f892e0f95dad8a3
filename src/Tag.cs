namespace ZENVEVAN
{
    /// <summary>
    /// Ein Tag der Maske: Nummer seines Platzhalters ?id? und der Wert, der dort eingesetzt wird
    /// </summary>
    internal class Tag
    {
        private int id;
        private string value;
        public Tag(int id, string value)
        {
            this.id = id;
            this.value = value;
        }
        /// <summary>
        /// Nummer des Platzhalters ?id? in der Maske
        /// </summary>
        public int TagPositonID
        {
            get { return id; }
        }
        /// <summary>
        /// Wert, der für den Platzhalter eingesetzt wird
        /// </summary>
        public virtual string TagValue
        {
            get { return value; }
        }
    }
}
