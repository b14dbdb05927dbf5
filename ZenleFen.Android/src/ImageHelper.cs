/*
 * Decodes an image file and, when it is larger than 786 by 1024 pixels in both directions, scales
 * it down to fit that box. It then returns the image as JPEG bytes at the given quality.
 */
using System;

using Android.Graphics;
using System.IO;
using System.Threading.Tasks;
using System.Linq;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(ZenleFen.Android.ImageHelper))]
namespace ZenleFen.Android
{
	public class ImageHelper : IImageHelper
	{

		Bitmap _bitmap;
		Bitmap _resizedBitmap;

		public async Task<byte[]> ResizeImage(string path, int quality)
		{
			var options = new BitmapFactory.Options
			{
				InPreferredConfig = Bitmap.Config.Argb8888
			};
			_bitmap = await BitmapFactory.DecodeFileAsync(path, options);

			if (_bitmap != null && _bitmap.Width > 786 && _bitmap.Height > 1024)
			{
				 var ratio = (float)options.OutWidth / (float)options.OutHeight;
                // This equals 786/1024. A 3000x4000 photo has ratio 0.75, which is below it, so
                // the width becomes (int)(1024*0.75) = 768 and the height stays 1024. A 4000x3000
                // photo gives 786 by (int)(786/1.333) = 589.
                float bitmapRatio = 0.7675781f;
                int newWidth = 786;
                int newHeight = 1024;
                if (bitmapRatio > ratio)
                {
                    newWidth = (int)(1024 * ratio);
                }
                else
                {
                    newHeight = (int)(786 / ratio);
                }
                _resizedBitmap = Bitmap.CreateScaledBitmap(_bitmap, newWidth, newHeight, true);
                // The full-size original is released as soon as the scaled copy exists, and the
                // field then points at the copy for compression.
                _bitmap.Recycle();
                _bitmap = _resizedBitmap;
            }

			using (var stream = new MemoryStream())
			{
				// If decoding failed, the bitmap is null, nothing is written and an empty array is
				// returned.
				_bitmap?.Compress(Bitmap.CompressFormat.Jpeg, quality, stream);
				return stream.ToArray();
			}
		}
    }
}
