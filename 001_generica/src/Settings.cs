using SQLite;

namespace generica
{
    /// <summary>
    /// One stored value of the Settings table: Dato is its key, IValor and SValor hold it as a
    /// number and as text.
    /// </summary>
    public class Settings
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Dato { get; set; }
        public int IValor { get; set; }
        public string SValor { get; set; }
    }
}
