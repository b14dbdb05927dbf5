using System.ComponentModel;
using System.Globalization;
using ZenleFen.Resources;

namespace ZenleFen.Utils
{
    /// <summary>
    /// The texts of ResourceFile by key in the current culture, for the "Localized" app resource
    /// that pages bind with an indexer path such as [LoginText].
    /// </summary>
    public class LocalizedStrings : INotifyPropertyChanged
    {
        public static LocalizedStrings Instance { get; } = new LocalizedStrings();

        public event PropertyChangedEventHandler PropertyChanged;

        public string this[string key] => ResourceFile.ResourceManager.GetString(key, ResourceFile.Culture);

        /// <summary>
        /// Switches the texts to the given culture and refreshes every indexer binding.
        /// </summary>
        public void SetCulture(CultureInfo culture)
        {
            ResourceFile.Culture = culture;
            // Xamarin.Forms refreshes indexer bindings on "Item" (it ignores "Item[]").
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item"));
        }
    }
}
