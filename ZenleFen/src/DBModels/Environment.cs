namespace ZenleFen.DBModels
{
    using SQLite;
    using ZenleFen.Utils;

    /// <summary>
    /// Represents an environment model.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Table(nameof(Environment))]
    public class Environment
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is demo version.
        /// </summary>
        public bool IsDemoVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is kiosk mode.
        /// </summary>
        public bool IsKiosk { get; set; }
    }
}
