namespace ZenleFen.DBModels
{
    using ZenleFen.Utils;
    using SQLite;

    /// <summary>
    /// Represents an Country Details model.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Table(nameof(CountryDetails))]
    public class CountryDetails
    {
        /// <summary>
        /// Gets or sets the base country.
        /// </summary>
        [PrimaryKey]
        public string CountryName { get; set; }

        /// <summary>
        /// Gets or sets the state name.
        /// </summary>
        public string StateName { get; set; }

        /// <summary>
        /// Gets or sets the city name.
        /// </summary>
        public string CityName { get; set; }

        /// <summary>
        /// Gets or sets the latitude.
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// Gets or sets the longitude.
        /// </summary>
        public double Longitude { get; set; }
    }

}
