/*
 * Like Dreamlo, except the leaderboard holds one Entry, not a list.
 */
namespace generica.Clases
{
    public class Dreamlo1R
    {
        public Leaderboard1R leaderboard { get; set; }
    }

    public class Leaderboard1R
    {
        public Entry entry { get; set; }
    }
}
