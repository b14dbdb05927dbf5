using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The defects to update (variables.defectsToUpdate).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DefectsToUpdate
    {
        public List<DefectToUpdate> defects { get; set; }
    }
}
