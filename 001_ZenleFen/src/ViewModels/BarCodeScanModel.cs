using Xamarin.Forms;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Settings of the barcode scan page: its title, layout and which flow opened it, and what was scanned.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BarCodeScanModel : ObservableBase
    {
        double _fontSize;
        public double FontSize { get => _fontSize; set => SetProperty(ref _fontSize, value); }
        string _barCodeScanTitle;
        public string BarCodeScanTitle { get => _barCodeScanTitle; set => SetProperty(ref _barCodeScanTitle, value); }
        FontAttributes _fontAttr;
        public FontAttributes FontAttr { get => _fontAttr; set => SetProperty(ref _fontAttr, value); }
        bool _hasBeenClosed;
        public bool HasBeenClosed { get => _hasBeenClosed; set => SetProperty(ref _hasBeenClosed, value); }
        TextAlignment _horizontalTextAlignment;
        public TextAlignment HorizontalTextAlignment { get => _horizontalTextAlignment; set => SetProperty(ref _horizontalTextAlignment, value); }
        bool _isFromDriverScan;
        public bool IsFromDriverScan { get => _isFromDriverScan; set => SetProperty(ref _isFromDriverScan, value); }
        bool _isFromFuelReceipts;
        public bool IsFromFuelReceipts { get => _isFromFuelReceipts; set => SetProperty(ref _isFromFuelReceipts, value); }
        string _vehicle;
        public string Vehicle { get => _vehicle; set => SetProperty(ref _vehicle, value); }
        TextAlignment _verticalTextAlignment;
        public TextAlignment VerticalTextAlignment { get => _verticalTextAlignment; set => SetProperty(ref _verticalTextAlignment, value); }
    }
}
