using Xamarin.Forms;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// A step of the service workflow bar.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WorkflowStep
    {
        public string Description { get; set; }
        public Color StepColor { get; set; }
    }
}
