/*
 * Declares demo-mode setup: create tables, load demo data and delete it.
 */
namespace ZenleFen.MockServices
{
    public interface IDemoDatabaseMethods
    {
        void CreateTables();

        void LoadDemoData();

        void DeleteDemoData();
    }
}
