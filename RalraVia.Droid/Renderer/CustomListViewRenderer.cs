/*
 * Android renderer that ExportRenderer registers for CustomListView; it turns off the native
 * list's scrollbars, selection highlight and footer dividers once the control exists.
 */
using Android.OS;
using Android.Runtime;
using Android.Widget;
using RalraVia.Droid.Renderer;
using RalraVia.Renderers;
using Syncfusion.ListView.XForms;
using Syncfusion.ListView.XForms.Android;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AListView = Android.Widget.ListView;

[assembly: ExportRenderer(typeof(CustomListView), typeof(CustomListViewRenderer))]
namespace RalraVia.Droid.Renderer
{
    public class CustomListViewRenderer : ListViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<SfListView> e)
        {
            // The base call must run first because it creates Control; the check below skips setup
            // when no native view or new element exists.
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                //Get the native List view control.
                AListView listView = Control as AListView;

                //Removes vertical scrollbar for the native list view.
                listView.VerticalScrollBarEnabled = false;

                //Removes horizontal scrollbar for the native list view.
                listView.HorizontalScrollBarEnabled = false;
                // A transparent selector hides the native pressed and selected highlight drawn
                // behind rows.
                listView.SetSelector(Android.Resource.Color.Transparent);
                listView.FooterDividersEnabled = false;
            }
        }
    }


}
