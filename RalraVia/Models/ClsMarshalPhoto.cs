/*
 * Pairs a CPR with photo bytes; image opens a fresh MemoryStream over img for each load, so img
 * must be set first.
 */
using FFImageLoading.Forms;
using System.IO;
using Syncfusion.SfImageEditor.XForms;
using Xamarin.Forms;

namespace RalraVia.Models
{
    public class ClsMarshalPhoto
    {


        public string CPR { get; set; }

        public byte[] img { get; set; }
        public ImageSource image
        {
            get
            {
                return ImageSource.FromStream(() => new MemoryStream(img));
            }
        }

    }
}
