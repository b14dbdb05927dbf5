using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// The outcome of scanning a driver's vehicles.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BarcodeScanResult
    {
        public bool HasBeenCanceled { get; set; }
        public bool HasPermission { get; set; }
        public bool NotValid { get; set; }
        public List<string> Results { get; set; }
    }
}
