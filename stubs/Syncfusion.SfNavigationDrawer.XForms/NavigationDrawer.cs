// Stand-in for Syncfusion.SfNavigationDrawer.XForms: a drawer beside the page's content that
// ToggleDrawer opens and closes.
using Xamarin.Forms;

namespace Syncfusion.SfNavigationDrawer.XForms
{
    public class SfNavigationDrawer : Grid
    {
        View _contentView, _drawerHeaderView, _drawerContentView, _drawerFooterView;

        public bool IsOpen { get; set; }
        public double DrawerWidth { get; set; }
        public double DrawerHeaderHeight { get; set; }
        public double DrawerFooterHeight { get; set; }

        public View ContentView { get => _contentView; set => Replace(ref _contentView, value); }
        public View DrawerHeaderView { get => _drawerHeaderView; set => Replace(ref _drawerHeaderView, value); }
        public View DrawerContentView { get => _drawerContentView; set => Replace(ref _drawerContentView, value); }
        public View DrawerFooterView { get => _drawerFooterView; set => Replace(ref _drawerFooterView, value); }

        /// <summary>
        /// Only flips IsOpen; all views share the Grid's first cell and nothing slides or hides,
        /// unlike Syncfusion's drawer.
        /// </summary>
        public void ToggleDrawer() => IsOpen = !IsOpen;

        void Replace(ref View field, View value)
        {
            if (field != null) Children.Remove(field);
            field = value;
            if (value != null) Children.Add(value);
        }
    }
}
