/*
 * Holds one location-permission flag, with a static Key naming the message.
 */
namespace ZenleFen
{
    public class PermissionMessage
    {
        public static string Key = "PermissionMessage";

        public bool askLocationPermissionsMessage { get; set; }

        public PermissionMessage()
        {

        }
    }


}
