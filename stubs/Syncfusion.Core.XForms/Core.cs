// Stand-in for Syncfusion.Core.XForms: SfBorder, SfTextInputLayout and SfAvatarView as plain
// Xamarin.Forms content views carrying the properties the app sets and binds.
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    /// <summary>
    /// CornerRadius, BorderColor and BorderWidth are only stored; nothing draws a border or rounds
    /// corners, unlike Syncfusion's SfBorder.
    /// </summary>
    public class SfBorder : ContentView
    {
        public Thickness CornerRadius { get; set; }
        public Color BorderColor { get; set; }
        public double BorderWidth { get; set; }
    }
}

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType { Filled, Outlined, None }

    public enum ViewPosition { Inside, Outside }

    /// <summary>A hint over its input view, with an optional view beside it.</summary>
    [ContentProperty(nameof(InputView))]
    public class SfTextInputLayout : ContentView
    {
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(SfTextInputLayout), false);

        View _inputView, _trailingView;

        public string Hint { get; set; }
        public ContainerType ContainerType { get; set; }
        public Color FocusedColor { get; set; }
        public Color UnfocusedColor { get; set; }
        public Color ErrorColor { get; set; }
        public bool EnablePasswordVisibilityToggle { get; set; }
        public double OutlineCornerRadius { get; set; }
        public ViewPosition TrailingViewPosition { get; set; }

        public bool HasError
        {
            get => (bool)GetValue(HasErrorProperty);
            set => SetValue(HasErrorProperty, value);
        }

        public View InputView
        {
            get => _inputView;
            set { _inputView = value; Arrange(); }
        }

        public View TrailingView
        {
            get => _trailingView;
            set { _trailingView = value; Arrange(); }
        }

        /// <summary>
        /// Places only the input and trailing views in a row; Hint, the outline, ErrorColor for
        /// HasError and the password toggle are never shown, unlike Syncfusion's layout.
        /// </summary>
        void Arrange()
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            if (_inputView != null) row.Children.Add(_inputView);
            if (_trailingView != null) row.Children.Add(_trailingView);
            Content = row;
        }
    }
}

namespace Syncfusion.XForms.AvatarView
{
    public enum ContentType { Default, Initials, CustomImage, AvatarCharacter, Custom }

    public enum AvatarColorMode { Default, LightBackground, DarkBackground }

    /// <summary>Shows ImageSource as its picture.</summary>
    public class SfAvatarView : ContentView
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView),
            propertyChanged: (b, o, n) => ((Image)((SfAvatarView)b).Content).Source = (ImageSource)n);

        public SfAvatarView() { Content = new Image(); }

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ContentType ContentType { get; set; }
        public AvatarColorMode AvatarColorMode { get; set; }
        public Thickness CornerRadius { get; set; }
        public Color InitialsColor { get; set; }
        public Color BorderColor { get; set; }
        public double BorderWidth { get; set; }
    }
}
