// Stand-in for Syncfusion.SfPicker.XForms: a column picker whose SelectedItem change raises
// SelectionChanged with the old and new value.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    /// <summary>
    /// Draws no columns, header or footer, unlike Syncfusion's SfPicker; only SelectedItem and
    /// SelectionChanged act here.
    /// </summary>
    public class SfPicker : View
    {
        public class SelectionChangedEventArgs : EventArgs
        {
            public object OldValue { get; set; }
            public object NewValue { get; set; }
        }

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfPicker)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs { OldValue = o, NewValue = n }));

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public object ItemsSource { get; set; }
        public object ColumnHeaderText { get; set; }
        public string HeaderText { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color HeaderBackgroundColor { get; set; }
        public bool ShowFooter { get; set; }
        public bool ShowHeader { get; set; }
        public bool ShowColumnHeader { get; set; }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }
}
