using System.Net.Http;

namespace ZenleFen.Common
{
    /// <summary>
    /// This is an interface containing methods used by api services to fetch data.
    /// </summary>
    public interface IDataAcquisitionService
    {
        /// <summary>
        /// This method is used to track the page information.
        /// </summary>
        /// <param name="pageNameToTrack">Name of the page</param>
        void TrackPageInformation(string pageNameToTrack);

        /// <summary>
        /// This method is used to track the event information.
        /// </summary>
        /// <param name="eventCategory">Event category</param>
        /// <param name="eventAction">Event action</param>
        /// <param name="eventLabel">Event label</param>
        /// <param name="eventValue">Event value</param>
        void TrackEventInformation(string eventCategory, string eventAction, string eventLabel, long eventValue = 1);

        /// <summary>
        /// This method is used to Enable Data Acquisition.
        /// </summary>
        /// <param name="isEnabled">Enable/Disable flag.</param>
        void EnableDataAcquisition(bool isEnabled);

        /// <summary>
        /// This method is used for Campaign Measurement.
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="pageNameToTrack">Page name</param>
        /// <returns>Boolean value</returns>
        bool CampaignMeasurement(string url, string pageNameToTrack = null);
    }
}
