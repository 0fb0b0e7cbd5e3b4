/*
 * Nested data holders: Dreamlo wraps a Leaderboard holding a list of Entry records, every field
 * stored as text.
 */
namespace generica.Clases
{
	public class Dreamlo
	{
		public Leaderboard leaderboard { get; set; }
	}
	public class Leaderboard
	{
		public System.Collections.Generic.List<Entry> entry { get; set; }
	}

	public class Entry
	{
		public string name { get; set; }
		public string score { get; set; }
		public string seconds { get; set; }
		public string text { get; set; }
		public string date { get; set; }
	}

}
