/*
 * Holds bindable state for the barcode scan page: the title text and how it is laid out (font
 * size, attributes, horizontal and vertical alignment), flags for the flow that opened the scan,
 * whether the page has been closed, and the scanned vehicle string. Every setter stores the value
 * and then calls RaisePropertyChanged with no argument, even when the new value equals the old
 * one.
 */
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
        public double FontSize { get => _fontSize; set { _fontSize = value; RaisePropertyChanged(); } }
        string _barCodeScanTitle;
        public string BarCodeScanTitle { get => _barCodeScanTitle; set { _barCodeScanTitle = value; RaisePropertyChanged(); } }
        FontAttributes _fontAttr;
        public FontAttributes FontAttr { get => _fontAttr; set { _fontAttr = value; RaisePropertyChanged(); } }
        bool _hasBeenClosed;
        public bool HasBeenClosed { get => _hasBeenClosed; set { _hasBeenClosed = value; RaisePropertyChanged(); } }
        TextAlignment _horizontalTextAlignment;
        public TextAlignment HorizontalTextAlignment { get => _horizontalTextAlignment; set { _horizontalTextAlignment = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsFromDriverScan and IsFromFuelReceipts are independent booleans, both false by default,
        /// and nothing here stops both from being true at once.
        /// </summary>
        bool _isFromDriverScan;
        public bool IsFromDriverScan { get => _isFromDriverScan; set { _isFromDriverScan = value; RaisePropertyChanged(); } }
        bool _isFromFuelReceipts;
        public bool IsFromFuelReceipts { get => _isFromFuelReceipts; set { _isFromFuelReceipts = value; RaisePropertyChanged(); } }
        string _vehicle;
        public string Vehicle { get => _vehicle; set { _vehicle = value; RaisePropertyChanged(); } }
        TextAlignment _verticalTextAlignment;
        public TextAlignment VerticalTextAlignment { get => _verticalTextAlignment; set { _verticalTextAlignment = value; RaisePropertyChanged(); } }
    }
}
