using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    /// <summary>
    /// Area nodes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Table("AreaNodes")]
    public class AreaNodes
    {
        /// <summary>
        /// Gets or sets the area identifier.
        /// </summary>
        /// <value>The area identifier.</value>
        [PrimaryKey]
        public int AreaId { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the area.
        /// </summary>
        /// <value>The name of the area.</value>
        public string AreaName { get; set; }

    }

    /// <summary>
    /// Sub area nodes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Table("SubAreaNodes")]
    public class SubAreaNodes
    {
        /// <summary>
        /// Gets or sets the sub area identifier.
        /// </summary>
        /// <value>The sub area identifier.</value>
        [PrimaryKey]
        public int SubAreaId { get; set; }

        /// <summary>
        /// Gets or sets the area identifier.
        /// </summary>
        /// <value>The area identifier.</value>
        public int AreaId { get; set; }

        /// <summary>
        /// Gets or sets the name of the sub area.
        /// </summary>
        /// <value>The name of the sub area.</value>
        public string SubAreaName { get; set; }
    }

    /// <summary>
    /// Position nodes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Table("PositionNodes")]
    public class PositionNodes
    {
        /// <summary>
        /// Gets or sets the position nodes identifier.
        /// </summary>
        /// <value>The position nodes identifier.</value>
        public int PositionNodesId { get; set; }

        /// <summary>
        /// Gets or sets the name of the position nodes.
        /// </summary>
        /// <value>The name of the position nodes.</value>
        public string PositionNodesName { get; set; }
    }

    /// <summary>
    /// Complaint nodes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Table("ComplaintNodes")]
    public class ComplaintNodes
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [PrimaryKey]
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
    }
}
