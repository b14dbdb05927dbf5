using Xamarin.Forms;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// The date under a step of the service workflow bar.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WorkflowDate
    {
        public string Description { get; set; }
        public Color StepColor { get; set; }
    }
}
