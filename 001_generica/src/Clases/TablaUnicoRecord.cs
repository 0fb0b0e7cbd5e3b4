/*
 * Wraps a Dreamlo1R, whose leaderboard holds a single entry.
 */
namespace generica.Clases
{
    public class TablaUnicoRecord
    {
        public Dreamlo1R dreamlo { get; set; }
    }
}
