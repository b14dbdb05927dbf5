// Stand-in for ZXing.Net.Mobile.Forms' ZXingScannerView (package not served here): the camera is the picture named by DEVICE_CAMERA_FILE, decoded with ZXing.Net.
using System;
using System.IO;
using StbImageSharp;
using Xamarin.Forms;
using ZXing.Common;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerView : View
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerView), false, propertyChanged: OnIsScanningChanged);

        public static readonly BindableProperty IsAnalyzingProperty =
            BindableProperty.Create(nameof(IsAnalyzing), typeof(bool), typeof(ZXingScannerView), true);

        public static readonly BindableProperty IsTorchOnProperty =
            BindableProperty.Create(nameof(IsTorchOn), typeof(bool), typeof(ZXingScannerView), false);

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; set; } = new MobileBarcodeScanningOptions();

        /// <summary>True while the camera runs; turning it on looks at the camera's picture once.</summary>
        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>False keeps the camera running but reports no result.</summary>
        public bool IsAnalyzing
        {
            get => (bool)GetValue(IsAnalyzingProperty);
            set => SetValue(IsAnalyzingProperty, value);
        }

        public bool IsTorchOn
        {
            get => (bool)GetValue(IsTorchOnProperty);
            set => SetValue(IsTorchOnProperty, value);
        }

        /// <summary>The picture file has one focus; nothing to do.</summary>
        public void AutoFocus()
        {
        }

        public void ToggleTorch()
        {
            IsTorchOn = !IsTorchOn;
        }

        private static void OnIsScanningChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
                ((ZXingScannerView)bindable).Scan();
        }

        private void Scan()
        {
            var file = Environment.GetEnvironmentVariable("DEVICE_CAMERA_FILE");
            // No picture, or no bar code in it: the camera sees nothing to report.
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return;
            var result = Decode(File.ReadAllBytes(file), Options);
            if (result != null && IsScanning && IsAnalyzing)
                OnScanResult?.Invoke(result);
        }

        /// <summary>Decodes a PNG or JPEG picture with the given options; null when no bar code is found.</summary>
        private static Result Decode(byte[] picture, MobileBarcodeScanningOptions options)
        {
            var image = ImageResult.FromMemory(picture, ColorComponents.RedGreenBlueAlpha);
            var reader = new BarcodeReaderGeneric
            {
                Options = new DecodingOptions
                {
                    TryHarder = options.TryHarder ?? false,
                    PureBarcode = options.PureBarcode ?? false,
                    UseCode39ExtendedMode = options.UseCode39ExtendedMode ?? false,
                    PossibleFormats = options.PossibleFormats
                }
            };
            var source = new RGBLuminanceSource(image.Data, image.Width, image.Height, RGBLuminanceSource.BitmapFormat.RGBA32);
            return reader.Decode(source);
        }
    }
}
