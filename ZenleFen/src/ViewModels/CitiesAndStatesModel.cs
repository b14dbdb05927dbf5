using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// A city and its state.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CitiesAndStatesModel
    {
        public string city { get; set; }
        public string state { get; set; }
    }
}
