/*
 * Wraps a Dreamlo, whose leaderboard holds a list of entries.
 */
namespace generica.Clases
{
    public class TablaRecords
    {
        public Dreamlo dreamlo { get; set; }
    }
}
