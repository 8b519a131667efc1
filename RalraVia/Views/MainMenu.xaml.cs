using RalraVia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    ///<summary>
    /// The view that contains the menu
    ///</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainMenu : ContentView
    {
        ///<summary>
        /// This is passes the menu's data context
        ///</summary>
        public static readonly BindableProperty MenuProperty =
            BindableProperty.Create(
                 propertyName: nameof(Menu),
                 returnType: typeof(MainMenuViewModel),
                 declaringType: typeof(MainMenu),
                 defaultValue: default(MainMenuViewModel),
                 defaultBindingMode: BindingMode.TwoWay,
                 propertyChanged: MenuPropertyChanged);

        ///<summary>
        /// This is passes the menu's data context
        ///</summary>
        public MainMenuViewModel Menu { get => (MainMenuViewModel)GetValue(MenuProperty); set => SetValue(MenuProperty, value); }

        ///<summary>
        /// This implement menuProperty changes
        ///</summary>
        private static void MenuPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // A null value leaves the previous binding context in place, so the menu keeps its
            // last view model.
            if (newValue != null)
            {
                var viewMenu = bindable as MainMenu;
                // IsUser, IsSenior and CommandLogout in the XAML bind against this context; the
                // other buttons navigate through Prism without it.
                if (viewMenu != null)
                    viewMenu.BindingContext = newValue as MainMenuViewModel;
            }
        }

        ///<summary>
        /// This is the constructor for the MainMenu page
        ///</summary>
        public MainMenu()
        {
            InitializeComponent();
        }
    }
}
