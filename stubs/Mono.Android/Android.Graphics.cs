// Stand-in for Android.Graphics in Mono.Android (Android is the host, absent here): colours, bitmaps that keep their size and encoded picture, drawables that keep their settings.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Android.Content.Res;
using Android.Views;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) { ToArgb = argb; }
        public Color(int r, int g, int b, int a = 255) { ToArgb = a << 24 | r << 16 | g << 8 | b; }

        public int ToArgb { get; }
        public byte A => (byte)(ToArgb >> 24);
        public byte R => (byte)(ToArgb >> 16);
        public byte G => (byte)(ToArgb >> 8);
        public byte B => (byte)ToArgb;

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color Transparent => new Color(0);
        public static Color White => new Color(-1);

        // "#RRGGBB" or "#AARRGGBB".
        public static Color ParseColor(string colorString)
        {
            // Accepts only the hex forms; Android's parseColor also takes colour names such as
            // "red" or "gray".
            if (colorString == null || colorString[0] != '#' || (colorString.Length != 7 && colorString.Length != 9))
                throw new ArgumentException("Unknown color: " + colorString);
            var value = uint.Parse(colorString.Substring(1), NumberStyles.HexNumber);
            return new Color((int)(colorString.Length == 7 ? value | 0xFF000000 : value));
        }

        public static implicit operator int(Color color) => color.ToArgb;
        public override string ToString() => $"#{(uint)ToArgb:X8}";
    }

    [Flags]
    public enum PaintFlags
    {
        UnderlineText = 8,
    }

    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
    }

    public class Point : Java.Lang.Object
    {
        public Point(int x, int y) { X = x; Y = y; }
        public int X;
        public int Y;
    }

    // A font: the asset it is made from and its style (the assets are not read here).
    public class Typeface : Java.Lang.Object
    {
        Typeface(string asset, TypefaceStyle style) { Asset = asset; Style = style; }
        public string Asset { get; }
        public TypefaceStyle Style { get; }
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface(path, TypefaceStyle.Normal);
        public static Typeface Create(Typeface family, TypefaceStyle style) => new Typeface(family?.Asset, style);
    }

    public class Paint : Java.Lang.Object
    {
        public virtual Color Color { get; set; }
        public Style PaintStyle { get; private set; } = Style.Fill;
        public virtual void SetStyle(Style style) => PaintStyle = style;

        public sealed class Style : Java.Lang.Object
        {
            public static Style Fill { get; } = new Style();
            public static Style Stroke { get; } = new Style();
        }
    }

    // A bitmap has a size and, when it came from a picture file, that file's encoded bytes; no
    // pixels are decoded here, so scaling keeps the picture and changes the size only.
    public class Bitmap : Java.Lang.Object
    {
        internal byte[] Encoded;
        internal Bitmap(int width, int height, byte[] encoded) { Width = width; Height = height; Encoded = encoded; }

        public int Width { get; }
        public int Height { get; }
        public bool IsRecycled { get; private set; }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, null);
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.Encoded);
        /// <summary>
        /// Only sets IsRecycled; on Android recycling frees the pixels, and most later uses of the
        /// bitmap throw.
        /// </summary>
        public void Recycle() => IsRecycled = true;

        /// <summary>
        /// Ignores format and quality and writes the stored file bytes as they are, so a JPEG asked
        /// for as Png stays JPEG; a bitmap from CreateBitmap has no bytes and gives false, where
        /// Android would encode its pixels.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (Encoded == null) return false;
            stream.Write(Encoded, 0, Encoded.Length);
            return true;
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Jpeg { get; } = new CompressFormat();
            public static CompressFormat Png { get; } = new CompressFormat();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        // Reads the picture's size from its PNG or JPEG header; null if the file is not a picture.
        public static async Task<Bitmap> DecodeFileAsync(string pathName, Options opts)
        {
            if (!File.Exists(pathName)) return null;
            var bytes = await Task.Run(() => File.ReadAllBytes(pathName));
            var (width, height) = Size(bytes);
            if (width <= 0) return null;
            if (opts != null) { opts.OutWidth = width; opts.OutHeight = height; }
            return new Bitmap(width, height, bytes);
        }

        static (int, int) Size(byte[] b)
        {
            int Be(int i, int n) { var v = 0; for (var k = 0; k < n; k++) v = v << 8 | b[i + k]; return v; }
            // Only PNG and JPEG headers are recognised, so other files give (0, 0) and
            // DecodeFileAsync returns null; Android also decodes GIF, BMP and WebP.
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
                return (Be(16, 4), Be(20, 4));
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                for (var i = 2; i + 9 < b.Length;)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    var marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return (Be(i + 7, 2), Be(i + 5, 2));
                    i += 2 + Be(i + 2, 2);
                }
            }
            return (0, 0);
        }

        public class Options : Java.Lang.Object
        {
            public Bitmap.Config InPreferredConfig { get; set; }
            public int OutHeight { get; set; }
            public int OutWidth { get; set; }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; }
    }

    public class BitmapDrawable : Drawable
    {
        /// <summary>
        /// Ignores res; Android uses its display density to set the drawable's target density.
        /// </summary>
        public BitmapDrawable(Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public virtual GravityFlags Gravity { get; set; }
    }

    public class GradientDrawable : Drawable
    {
        public int Color { get; private set; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }
        public virtual void SetColor(int argb) => Color = argb;
        public virtual void SetCornerRadius(float radius) => CornerRadius = radius;
        public virtual void SetStroke(int width, Color color) { StrokeWidth = width; StrokeColor = color; }
    }

    public class ShapeDrawable : Drawable
    {
        public virtual Paint Paint { get; } = new Paint();
        public int[] Padding { get; private set; } = new int[4];
        public virtual void SetPadding(int left, int top, int right, int bottom) => Padding = new[] { left, top, right, bottom };
    }

    public class LayerDrawable : Drawable
    {
        public LayerDrawable(Drawable[] layers) { Layers = layers; Insets = new int[layers.Length][]; }
        public Drawable[] Layers { get; }
        public int[][] Insets { get; }
        public virtual void SetLayerInset(int index, int l, int t, int r, int b) => Insets[index] = new[] { l, t, r, b };
    }
}
