// Stand-in for Syncfusion.SfListView.XForms: a list that holds its items and item template and
// raises ItemTapped with the tapped item.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode { None, Single, Multiple }

    public class ItemTappedEventArgs : EventArgs
    {
        public object ItemData { get; set; }
    }

    public class SfListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView));

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate { get; set; }
        public double ItemSize { get; set; }
        public Thickness ItemSpacing { get; set; }
        public Thickness Padding { get; set; }
        public SelectionMode SelectionMode { get; set; }
        public Color SelectionBackgroundColor { get; set; }

        /// <summary>
        /// This class never raises ItemTapped nor draws items; Syncfusion's SfListView raises it on
        /// an item tap.
        /// </summary>
        public event EventHandler<ItemTappedEventArgs> ItemTapped;
    }
}
