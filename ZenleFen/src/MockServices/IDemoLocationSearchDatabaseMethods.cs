/*
 * Declares demo location data that is loaded, looked up by location name, and deleted.
 */
using ZenleFen.Models;

namespace ZenleFen.MockServices
{
    public interface IDemoLocationSearchDatabaseMethods
    {
        void LoadLocations();

        DriverDetails GetLocationsByLocationName(string locationName);

        void DeleteLocations();
    }
}
