/*
 * Lets an implementation supply the SQLiteConnection that the database code runs on.
 */
using SQLite;

namespace ZenleFen.DBServices
{
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
