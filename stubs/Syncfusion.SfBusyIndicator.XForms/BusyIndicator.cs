// Stand-in for Syncfusion.SfBusyIndicator.XForms: a busy indicator that only holds its settings.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationTypes { ECG, DoubleCircle }

    /// <summary>
    /// Draws nothing; Syncfusion's SfBusyIndicator shows an animation while IsBusy.
    /// </summary>
    public class SfBusyIndicator : View
    {
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfBusyIndicator), false);

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public AnimationTypes AnimationType { get; set; }
        public string Title { get; set; }
        public Color TextColor { get; set; }
        public double TextSize { get; set; }
    }
}
