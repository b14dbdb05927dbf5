/*
 * Opens the app's SQLite database, UserInformation.db3 in the personal folder, and creates the
 * file if it doesn't exist.
 */
using ZenleFen.DBServices;
using Xamarin.Forms;
using SQLite;
using System;
using System.IO;
using ZenleFen.Android;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.SQLiteService))]
namespace ZenleFen.Android
{
    public class SQLiteService : ISQLite
    { 
        public SQLiteService()
        {
        }

        public SQLiteConnection GetConnection()
        {
            var sqliteFilename = "UserInformation.db3"; // Filename
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal); // Documents folder

            var path = Path.Combine(documentsPath, sqliteFilename);
            // Each call returns a new connection that the caller owns. Passing false stores
            // DateTime values as text rather than ticks.
            var conn = new SQLiteConnection(path,false);
            return conn;
        }
    }
}
