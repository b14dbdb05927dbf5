// Stand-in for ZXing.Net.Mobile's scanning options (package not served here): how the scanner decodes, as BarCodeScanPage sets it.
using System.Collections.Generic;
using ZXing;

namespace ZXing.Mobile
{
    public delegate CameraResolution CameraResolutionSelectorDelegate(List<CameraResolution> availableResolutions);

    public class MobileBarcodeScanningOptions
    {
        public bool? TryHarder { get; set; }

        public bool? PureBarcode { get; set; }

        public bool? UseCode39ExtendedMode { get; set; }

        /// <summary>The formats looked for; null or empty means all.</summary>
        public List<BarcodeFormat> PossibleFormats { get; set; }

        /// <summary>Picks the camera resolution among those the camera offers.</summary>
        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }

    public class CameraResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }
}
