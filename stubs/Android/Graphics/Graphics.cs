// Stands in for Android.Graphics of Mono.Android: bitmaps keep their encoded bytes and pixel size (read from
// the PNG/JPEG header); nothing is rendered: decoding with bounds and sample size, cropping, rotating and
// scaling give the new size and keep the bytes; Compress writes the kept bytes. Canvas copies a drawn bitmap.
using System;
using System.IO;
using Android.Runtime;

namespace Android.Graphics
{
    public struct Color
    {
        public byte A, R, G, B;

        public static Color Black => new Color { A = 255 };

        public static Color ParseColor(string colorString)
        {
            var v = Convert.ToUInt32(colorString.TrimStart('#'), 16);
            // Only hex strings are read, and #RRGGBB gets full alpha; color names that Android
            // accepts, such as red, throw a FormatException here.
            if (colorString.Length == 7) v |= 0xff000000;
            return new Color { A = (byte)(v >> 24), R = (byte)(v >> 16), G = (byte)(v >> 8), B = (byte)v };
        }
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1 }

    public class Typeface : Java.Lang.Object { }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal byte[] Bytes;

        internal Bitmap(byte[] bytes, int width, int height) { Bytes = bytes; Width = width; Height = height; }

        public int Width { get; }
        public int Height { get; }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            // Format and quality are ignored, so asking for Png still writes the original JPEG
            // bytes.
            if (Bytes == null) return false;
            stream.Write(Bytes, 0, Bytes.Length);
            return true;
        }

        public void Recycle() { }

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height) => new Bitmap(source.Bytes, width, height);

        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter) =>
            m != null && m.Degrees % 180 != 0 ? new Bitmap(source.Bytes, height, width) : new Bitmap(source.Bytes, width, height);

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(null, width, height);

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Jpeg { get; } = new CompressFormat();
            public static CompressFormat Png { get; } = new CompressFormat();
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeFile(string pathName) => DecodeFile(pathName, null);

        public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : null;

        public static Bitmap DecodeFileDescriptor(Java.IO.FileDescriptor fd, Rect outPadding, Options opts) => DecodeFile(fd.Path, opts);

        public static Bitmap DecodeStream(Stream stream)
        {
            var ms = new MemoryStream();
            stream.CopyTo(ms);
            return Decode(ms.ToArray(), null);
        }

        static Bitmap Decode(byte[] b, Options opts)
        {
            int w = 0, h = 0;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = Int(b, 16, 4);
                h = Int(b, 20, 4);
            }
            else if (b.Length > 4 && b[0] == 0xff && b[1] == 0xd8)
            {
                for (var i = 2; i + 9 < b.Length && b[i] == 0xff; i += 2 + Int(b, i + 2, 2))
                    if (b[i + 1] >= 0xc0 && b[i + 1] <= 0xcf && b[i + 1] != 0xc4 && b[i + 1] != 0xc8 && b[i + 1] != 0xcc)
                    {
                        h = Int(b, i + 5, 2);
                        w = Int(b, i + 7, 2);
                        break;
                    }
            }
            if (opts != null)
            {
                opts.OutWidth = w;
                opts.OutHeight = h;
                if (opts.InJustDecodeBounds) return null;
            }
            if (w == 0 || h == 0) return null;
            // Any sample size divides directly: 3 on 300x200 gives 100x66, where Android rounds it
            // down to 2 and gives 150x100.
            var s = Math.Max(1, opts?.InSampleSize ?? 1);
            return new Bitmap(b, w / s, h / s);
        }

        internal static int Int(byte[] b, int at, int n)
        {
            var v = 0;
            for (var i = 0; i < n; i++) v = (v << 8) | b[at + i];
            return v;
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutHeight { get; set; }
            public int OutWidth { get; set; }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly Bitmap _bitmap;

        public Canvas(Bitmap bitmap) { _bitmap = bitmap; }
        public void DrawARGB(int a, int r, int g, int b) { }
        public void DrawRoundRect(RectF rect, float rx, float ry, Paint paint) { }
        public void DrawBitmap(Bitmap bitmap, Rect src, Rect dst, Paint paint) { if (_bitmap.Bytes == null) _bitmap.Bytes = bitmap.Bytes; }
    }

    public class Matrix : Java.Lang.Object
    {
        internal float Degrees;

        public bool PreRotate(float degrees) { Degrees += degrees; return true; }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public Color Color { get; set; }
        public Xfermode SetXfermode(Xfermode xfermode) => xfermode;
    }

    public class Xfermode : Java.Lang.Object { }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static Mode SrcIn { get; } = new Mode();
        }
    }

    public class PorterDuffXfermode : Xfermode
    {
        public PorterDuffXfermode(PorterDuff.Mode mode) { }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public Rect(int left, int top, int right, int bottom) { }
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(Rect r) { }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        internal string Name;
    }
}
