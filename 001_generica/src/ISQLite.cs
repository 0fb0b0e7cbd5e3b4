/*
 * Declares how callers obtain a SQLite connection from an implementing class.
 */
namespace generica
{
    public interface ISQLite
    {
        SQLite.SQLiteConnection GetConnection();
    }
}
