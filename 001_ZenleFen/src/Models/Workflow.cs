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
        public List<WorkflowStepResult> steps { get; set; }
    }

    /// <summary>
    /// One step of a unit's service workflow.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WorkflowStepResult
    {
        public string description { get; set; }
    }
}
