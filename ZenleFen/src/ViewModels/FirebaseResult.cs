using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// The notice for this app version: its kind and text.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FirebaseResult
    {
        public string Message { get; set; }
        public string Type { get; set; }
    }
}
