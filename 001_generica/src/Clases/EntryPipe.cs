/*
 * Same fields as Entry, but score and seconds are ints, date a DateTime, plus a position.
 */
using System;

namespace generica.Clases
{
    public class EntryPipe
    {
        public string name { get; set; }
        public int score { get; set; }
        public int seconds { get; set; }
        public string text { get; set; }
        public DateTime date { get; set; }
        public int position { get; set; }
    }

}
