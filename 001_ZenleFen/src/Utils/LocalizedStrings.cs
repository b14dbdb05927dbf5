using System.ComponentModel;
using System.Globalization;
using ZenleFen.Resources;

namespace ZenleFen.Utils
{
    /// <summary>
    /// The app's texts by resource key, for bindings such as {Binding [Key], Source={StaticResource
    /// Localized}}. SetCulture switches the language of every bound text at once.
    /// </summary>
    public class LocalizedStrings : INotifyPropertyChanged
    {
        public static LocalizedStrings Instance { get; } = new LocalizedStrings();

        public event PropertyChangedEventHandler PropertyChanged;

        public string this[string key] => ResourceFile.ResourceManager.GetString(key, ResourceFile.Culture);

        public void SetCulture(CultureInfo culture)
        {
            ResourceFile.Culture = culture;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
        }
    }
}
