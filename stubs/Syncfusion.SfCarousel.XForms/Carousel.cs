// Stand-in for Syncfusion.SfCarousel.XForms: a carousel holding its items and item template.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    public enum ViewMode { Default, Linear }

    /// <summary>
    /// Creates no item views from ItemsSource, unlike Syncfusion's SfCarousel.
    /// </summary>
    public class SfCarousel : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfCarousel));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate { get; set; }
        public double ItemHeight { get; set; }
        public double ItemSpacing { get; set; }
        public ViewMode ViewMode { get; set; }
    }
}
