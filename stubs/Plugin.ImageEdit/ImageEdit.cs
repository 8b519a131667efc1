// Stand-in for Plugin.ImageEdit: editable images decoded, rotated and encoded by SkiaSharp.
using System;
using System.Threading.Tasks;
using Plugin.ImageEdit.Abstractions;
using SkiaSharp;

namespace Plugin.ImageEdit.Abstractions
{
    public interface IEditableImage : IDisposable
    {
        IEditableImage Rotate(float degree);
        byte[] ToPng();
    }
}

namespace Plugin.ImageEdit
{
    public class CrossImageEdit
    {
        public static CrossImageEdit Current { get; } = new CrossImageEdit();

        public Task<IEditableImage> CreateImageAsync(byte[] imageArray)
            => Task.FromResult<IEditableImage>(new EditableImage(SKBitmap.Decode(imageArray)));

        class EditableImage : IEditableImage
        {
            SKBitmap _bitmap;

            public EditableImage(SKBitmap bitmap) { _bitmap = bitmap; }

            /// <summary>Turns the picture clockwise by a multiple of a quarter turn.</summary>
            public IEditableImage Rotate(float degree)
            {
                var quarter = (int)degree / 90 % 2 != 0;
                var rotated = new SKBitmap(quarter ? _bitmap.Height : _bitmap.Width, quarter ? _bitmap.Width : _bitmap.Height);
                using (var canvas = new SKCanvas(rotated))
                {
                    canvas.Translate(rotated.Width / 2f, rotated.Height / 2f);
                    canvas.RotateDegrees(degree);
                    canvas.DrawBitmap(_bitmap, -_bitmap.Width / 2f, -_bitmap.Height / 2f);
                }
                _bitmap.Dispose();
                _bitmap = rotated;
                return this;
            }

            public byte[] ToPng() => _bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();

            public void Dispose() => _bitmap.Dispose();
        }
    }
}
