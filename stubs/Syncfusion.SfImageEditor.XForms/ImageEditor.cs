// Stand-in for Syncfusion.SfImageEditor.XForms: an image editor that raises ImageSaving with the
// picture and ToolbarItemSelected for its header toolbar items.
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfImageEditor.XForms
{
    public class HeaderToolbarItem
    {
        public string Text { get; set; }
    }

    public class ToolbarItemSelectedEventArgs : EventArgs
    {
        public HeaderToolbarItem ToolbarItem { get; set; }
    }

    public class ImageSavingEventArgs : EventArgs
    {
        public Stream Stream { get; set; }
    }

    public class ToolbarSettings
    {
        public List<HeaderToolbarItem> ToolbarItems { get; } = new List<HeaderToolbarItem>();

        public event EventHandler<ToolbarItemSelectedEventArgs> ToolbarItemSelected;
    }

    public class SfImageEditor : View
    {
        public ToolbarSettings ToolbarSettings { get; } = new ToolbarSettings();

        public event EventHandler<ImageSavingEventArgs> ImageSaving;
    }
}
