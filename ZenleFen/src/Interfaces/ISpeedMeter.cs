/*
 * Declares start and stop calls for a speed meter.
 */
namespace ZenleFen.Interfaces
{
    public interface ISpeedMeter
    {
        void StartSpeedMeter();

        void StopSpeedMeter();
    }
}
