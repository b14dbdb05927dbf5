using System.Collections.Generic;
using ZenleFen.APIHelper;
using ZenleFen.Resources;

namespace ZenleFen.Utils
{
    /// <summary>
    /// Rental reservation addresses per environment, and the image and display name of each used
    /// vehicle type (keyed by the lower-cased type).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class CommonExtentions
    {
        public static IDictionary<string, string> VehicleImageSelector { get; } = new Dictionary<string, string>
        {
            { "truck", "truck.png" },
            { "tractor", "Tractor.png" },
            { "trailer", "Trailer.png" },
            { "specialized", "Specialized.png" },
            { "vansandcars", "VansAndCars.png" }
        };

        public static IDictionary<string, string> VehicleDisplay { get; } = new Dictionary<string, string>
        {
            { "truck", "Trucks" },
            { "tractor", "Tractors" },
            { "trailer", "Trailers" },
            { "specialized", "Specialized" },
            { "vansandcars", "Vans & Cars" }
        };

        /// <summary>
        /// The reservation page of the environment; the transaction id signs a rental customer in
        /// and is empty otherwise.
        /// </summary>
        public static string GetCorrectReservationUrl(this CurrentEnvironment environment, string transactionId)
        {
            return GetReservationBaseUrl(environment) + "?transactionId=" + transactionId;
        }

        /// <summary>
        /// As GetCorrectReservationUrl, with the location the reservation starts from.
        /// </summary>
        public static string GetCorrectReservationUrlWithLocationCode(this CurrentEnvironment environment, string transactionId, string locationCode)
        {
            return GetCorrectReservationUrl(environment, transactionId) + "&locationcode=" + locationCode;
        }

        private static string GetReservationBaseUrl(CurrentEnvironment environment)
        {
            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    return ResourceFile.DevRentalReservationURL;
                case CurrentEnvironment.Prod:
                    return ResourceFile.ProdRentalReservationURL;
                default:
                    return ResourceFile.QARentalReservationURL;
            }
        }
    }
}
