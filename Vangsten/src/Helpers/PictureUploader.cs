/*
 * Uploads one local picture. ProcessAsync loads the bitmap scaled to the given maximum width,
 * posts it to the URL and releases it, and deletes temporary camera files after a successful
 * upload. It returns the post's result string, or "ERROR" when no bitmap could be loaded or a Java
 * exception occurred; such an exception is also logged through ExceptionManager. setBitmap
 * disposes the old bitmap before replacing it, so an instance holds at most one bitmap.
 */
using System;
using Android.Content;
using Android.Graphics;
using VangstenApp.Domain.Managers;
using Vangsten.Providers;
using VangstenApp.Domain.Managers.Contracts;
using System.Threading.Tasks;
using Java.Lang;
using Global.Android.Helpers;

namespace Vangsten.Helpers
{
    public class PictureUploader : IPictureUploader
    {
        private Bitmap _picture;
        private EnvironmentProvider _environment;

        public PictureUploader(Context context)
        {
            _environment = new EnvironmentProvider(context);
        }

        public async Task<string> ProcessAsync(string localUri, string url, int maxWidth)
        {
            try
            {
                Load(localUri, maxWidth);
                
                var result = await UploadAsync(url);

                // The bitmap is released as soon as the upload finishes, so its memory is not held
                // until the next load.
                _picture?.Dispose();

                // picture from camera, but we cannot determine real picture size
                try
                {
                    // Deletion needs both an "OK" result and a path containing "tmpimg-"; a failed
                    // upload keeps the file. For example, ".../tmpimg-1.jpg" with "OK" is deleted,
                    // while any path without that marker is kept.
                    if (result == "OK" && localUri.Contains("tmpimg-"))
                    {
                        // so delete the saved pic, once uploaded, to retain storage
                        _environment.DeleteFile(localUri);
                    }
                }
                catch { }

                return result;
            }
            catch (Java.Lang.Exception ex)
            {
                // Only Java.Lang.Exception is caught here; other exception types propagate to the
                // caller. LogExceptionAsync is not awaited.
                new ExceptionManager(_environment).LogExceptionAsync(ex, $"local uri: {localUri}");
            }

            return "ERROR";
        }

        private void Load(string localUri, int maxWidth)
        {
            // BitmapHelper.SizedFromPath decodes the file and scales it against maxWidth.
            setBitmap(BitmapHelper.SizedFromPath(null, localUri, maxWidth));
        }

        private void setBitmap(Bitmap bmp)
        {
            // Disposing the previous bitmap first means two bitmaps are never held at once.
            _picture?.Dispose();
            _picture = bmp;
        }
        
        private async Task<string> UploadAsync(string url)
        {
            // A null bitmap means loading failed, so no request is sent.
            if (_picture == null) return "ERROR";

            return await Helper.HttpPostBitmapAsync(url, _picture);
        }
    }
}
