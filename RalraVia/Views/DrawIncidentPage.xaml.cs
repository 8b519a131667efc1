/*
 * Lets the user edit an image inside a popup and passes the result to the rest of the app through
 * the Prism event aggregator. The constructor adds a Cancel item to the editor toolbar, and
 * selecting it closes the popup. On save, the saved stream is read into bytes, rotated 90 degrees,
 * encoded as PNG and published as an IncidentRepImageEvent, and then the popup closes.
 */
using RalraVia.Events;
using Plugin.ImageEdit;
using Prism.Events;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.SfImageEditor.XForms;
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalraVia.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DrawIncidentPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private IEventAggregator _aggregator;

        public DrawIncidentPage(IEventAggregator aggregator)
        {
            try
            {
                InitializeComponent();

                this._aggregator = aggregator;

                //cancel button
                this.imageEditor.ToolbarSettings.ToolbarItems.Add(new HeaderToolbarItem() { Text = "Cancel" });
                imageEditor.ToolbarSettings.ToolbarItemSelected += ToolbarSettings_Cancel;
            }
            catch (Exception ex)
            {
            }
        }

        private async void ToolbarSettings_Cancel(object sender, ToolbarItemSelectedEventArgs e)
        {
            // The handler runs for every toolbar item selected, so the item's text decides whether
            // the popup closes.
            if (e.ToolbarItem.Text == "Cancel")
            {
                await Navigation.PopPopupAsync();
            }
        }

        private async void ImageEditor_ImageSaving(object sender, ImageSavingEventArgs args)
        {
            try
            {
                byte[] bytes = ReadFully(args.Stream);

                using (var crossImage = await CrossImageEdit.Current.CreateImageAsync(bytes))
                {
                    var rotated = crossImage.Rotate(90);
                    // Subscribers receive the PNG bytes without holding a reference to this page.
                    _aggregator.GetEvent<IncidentRepImageEvent>().Publish(rotated.ToPng());
                    await Navigation.PopPopupAsync();
                }
            }
            catch (Exception exp)
            {

            }
        }

        public static byte[] ReadFully(Stream input)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    input.CopyTo(ms);
                    return ms.ToArray();
                }
            }
            catch (Exception)
            {

            }
            // Reached only when the copy throws, so the caller gets null instead of an exception.
            return null;
        }
    }
}
