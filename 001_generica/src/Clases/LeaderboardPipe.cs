/*
 * Holds a list of EntryPipe records, the typed form of Entry.
 */
using System.Collections.Generic;

namespace generica.Clases
{
    public class LeaderboardPipe
    {
        public List<EntryPipe> lEntryPipe { get; set; }
    }

}
