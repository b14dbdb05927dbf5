/*
 * Describes the latitude and longitude pair carried by a location event.
 */
namespace ZenleFen
{
    public interface ILocationEventArgs
    {
        double latitude { get; set; }
        double longitude { get; set; }
    }
}
