/*
 * Wraps a SQLite connection for the Settings table: the constructor gets the connection from the
 * platform's ISQLite service and makes sure the table exists, then the other methods read every
 * row or insert, delete or update a single row.
 */
using System.Collections.Generic;
using System.Linq;
using SQLite;
using Xamarin.Forms;

namespace generica
{
    public class DataAccess_Settings
    {
        private SQLiteConnection dbConn;  

        public DataAccess_Settings()
        {
            dbConn = DependencyService.Get<ISQLite>().GetConnection();
            
            dbConn.CreateTable<Settings>(); // Create the table based from the column names of Settings.  
        }

        public List<Settings> GetAllSettings()
        {
            return dbConn.Query<Settings>("Select * From [Settings]");
        }

        /// <summary>
        /// Insert, Delete and Update in sqlite-net return the number of rows affected.
        /// </summary>
        public int SaveSettings(Settings settings)
        {
            return dbConn.Insert(settings);
        }

        public int DeleteSettings(Settings settings)
        {
            return dbConn.Delete(settings);
        }

        public int EditSettings(Settings settings)
        {
            return dbConn.Update(settings);
        }
    }   
}
