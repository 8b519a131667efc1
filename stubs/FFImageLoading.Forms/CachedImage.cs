// Stand-in for FFImageLoading.Forms: CachedImage as a plain Xamarin.Forms Image.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }
        public bool FadeAnimationForCachedImages { get; set; }
    }
}
