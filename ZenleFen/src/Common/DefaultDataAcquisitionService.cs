/*
 * No-op implementation of IDataAcquisitionService: tracking and the enable switch do nothing, and
 * campaign measurement always returns true.
 */
using ZenleFen.Utils;

namespace ZenleFen.Common
{
    [ExcludeFromCodeCoverage]
    public class DefaultDataAcquisitionService : IDataAcquisitionService
    {
        public void TrackPageInformation(string pageNameToTrack)
        {
            return;
        }
        public void TrackEventInformation(string eventCategory, string eventAction, string eventLabel, long eventValue)
        {
            return;
        }
        public void EnableDataAcquisition(bool isEnabled)
        {
            return;
        }
        /// <summary>
        /// Explicit interface implementation, reachable only through an IDataAcquisitionService
        /// reference.
        /// </summary>
        bool IDataAcquisitionService.CampaignMeasurement(string url, string pageNameToTrack)
        {
            return true;
        }
    }
}
