/*
 * Fetches an image by URL through a disk cache named by the MD5 hash of the URL plus ".img". A
 * cached copy still within GetFileStreamMaxAge's limit of 24 is returned without any request.
 * Otherwise the image is downloaded with the configured timeout, copied into memory, saved to the
 * cache and returned as a rewound MemoryStream. Any exception, a null response or an empty
 * download yields null.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using VangstenApp.Domain.Contracts;
using VangstenApp.Domain.Urls;
using xBrainLab.Security.Cryptography;

namespace VangstenApp.Domain.Threading
{
    /// <summary>
    /// downloads images (user pictures, icons) once and keeps them in the cache folder for a day.
    /// </summary>
    public class CachedImageDownloader
    {
        private readonly int _timeoutMs;
        private readonly IVangstenAppEnvironmentProvider _environment;

        public CachedImageDownloader(int timeoutMs, IVangstenAppEnvironmentProvider environment)
        {
            _timeoutMs = timeoutMs;
            _environment = environment;
        }

        public async Task<Stream> GetImageStream(string url)
        {
            try
            {
                var path = _environment.CachePath(MD5.GetHashString(url) + ".img");
                var cached = _environment.GetFileStreamMaxAge(path, 24);
                if (cached != null) return cached;

                using (var stream = await new Requester(_environment).GetStreamResultAsync(url, _timeoutMs, "GET"))
                {
                    if (stream == null) return null;
                    // The bytes are copied into a MemoryStream because the network stream is
                    // disposed when the using block ends; the caller gets, and must dispose, the
                    // memory stream.
                    var memory = new MemoryStream();
                    await stream.CopyToAsync(memory);
                    if (memory.Length == 0) return null;

                    // Rewound before saving so the whole image is written, and again afterwards in
                    // case saving moved the position, so the caller reads from the start.
                    memory.Position = 0;
                    _environment.SaveFileStream(path, memory);
                    memory.Position = 0;
                    return memory;
                }
            }
            catch { }
            return null;
        }
    }
}
