// Stand-in for FFImageLoading.Forms' CachedImage (package not served here): a Forms Image with the placeholder and cache settings ZenleFen sets.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty CacheDurationProperty =
            BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage));

        public static readonly BindableProperty RetryCountProperty =
            BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 3);

        public static readonly BindableProperty RetryDelayProperty =
            BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage), 250);

        /// <summary>Shown while Source loads.</summary>
        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        /// <summary>Shown when Source cannot be loaded.</summary>
        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        /// <summary>How long a loaded picture is kept; XAML gives it in days.</summary>
        [TypeConverter(typeof(DaysConverter))]
        public TimeSpan? CacheDuration
        {
            get => (TimeSpan?)GetValue(CacheDurationProperty);
            set => SetValue(CacheDurationProperty, value);
        }

        /// <summary>How often a failed load is tried again.</summary>
        public int RetryCount
        {
            get => (int)GetValue(RetryCountProperty);
            set => SetValue(RetryCountProperty, value);
        }

        /// <summary>Milliseconds between two tries.</summary>
        public int RetryDelay
        {
            get => (int)GetValue(RetryDelayProperty);
            set => SetValue(RetryDelayProperty, value);
        }

        public class DaysConverter : TypeConverter
        {
            public override object ConvertFromInvariantString(string value)
            {
                return TimeSpan.FromDays(double.Parse(value, CultureInfo.InvariantCulture));
            }
        }
    }
}
