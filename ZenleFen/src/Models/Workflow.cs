using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A service workflow of a unit and its steps.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Workflow
    {
        public List<ActiveStatusStep> steps { get; set; }
    }
}
