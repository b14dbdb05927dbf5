/*
 * Declares GPS access: check whether GPS is on, open its settings, request a location
 * asynchronously, and read the current coordinates. The locationObtained event carries
 * ILocationEventArgs.
 */
using System;
using System.Threading.Tasks;

using ZenleFen.Models;

namespace ZenleFen
{
    public interface ILocationService
    {
        void OpenGPSSettings();
        Task ObtainMyLocation();
        event EventHandler<ILocationEventArgs> locationObtained;
        MapCoordinates GetCurrentLocation();
        bool IsGpsEnabled();
    }
}
