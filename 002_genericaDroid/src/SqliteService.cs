/*
 * Registered through Xamarin.Forms dependency registration as the ISQLite implementation;
 * GetConnection resolves a fixed database file in the app's documents folder and creates it empty
 * when missing.
 */
using System;
using System.IO;
using SQLite;

[assembly: Xamarin.Forms.Dependency(typeof(generica.Droid.SqliteService))]

namespace generica.Droid
{
    public class SqliteService : ISQLite
    {
        public SqliteService() { }

        public SQLiteConnection GetConnection()
        {
            var sqliteFilename = "SQLiteGO.db3";
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments); // Documents folder
            string path = Path.Combine(documentsPath, sqliteFilename);
            Console.WriteLine(path);
            if (!File.Exists(path))
            {
                File.Create(path).Dispose();
            }
            // Each call opens a separate new connection; sqlite-net's second argument true stores
            // DateTime values as ticks.
            return new SQLiteConnection(path, true);
        }
    }
}
