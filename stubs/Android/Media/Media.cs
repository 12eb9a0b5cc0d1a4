// Stands in for Android.Media of Mono.Android: audio attributes, and ExifInterface reading a JPEG's orientation tag.
using System.IO;

namespace Android.Media
{
    public enum AudioUsageKind { Notification = 5 }

    public sealed class AudioAttributes : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            public AudioAttributes Build() => new AudioAttributes();
            public Builder SetUsage(AudioUsageKind usage) => this;
        }
    }

    public class ExifInterface : Java.Lang.Object
    {
        readonly int _orientation;

        // the Orientation tag (0x0112) of the JPEG's Exif IFD0
        public ExifInterface(string filename)
        {
            var b = File.ReadAllBytes(filename);
            for (var i = 2; i + 4 < b.Length && b[i] == 0xff; i += 2 + Graphics.BitmapFactory.Int(b, i + 2, 2))
            {
                if (b[i + 1] != 0xe1 || b[i + 4] != 'E' || b[i + 5] != 'x') continue;
                var t = i + 10;
                var le = b[t] == 'I';
                int Read(int at, int n) { var v = 0; for (var k = 0; k < n; k++) v |= b[at + k] << (8 * (le ? k : n - 1 - k)); return v; }
                var ifd = t + Read(t + 4, 4);
                for (var e = 0; e < Read(ifd, 2); e++)
                    if (Read(ifd + 2 + e * 12, 2) == 0x0112) _orientation = Read(ifd + 2 + e * 12 + 8, 2);
                break;
            }
        }

        /// <summary>
        /// Every tag but Orientation gives defaultValue here, where Android reads that tag from the
        /// file.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => tag == "Orientation" && _orientation > 0 ? _orientation : defaultValue;
    }
}
