/*
 * Declares a single contract for creating the app's database tables.
 */
namespace ZenleFen.DBServices
{
    public interface IDatabaseMethods
    {
        void CreateTables();
    }
}
