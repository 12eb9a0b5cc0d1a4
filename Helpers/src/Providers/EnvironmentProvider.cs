/*
 * Gives the app one object for settings and files. Global values come from the manifest's
 * meta-data, and user values are read and saved in preferences, both through ContextHelper. Paths
 * are built under the app's files or cache folder and opened with System.IO. The two work
 * together: for example, CachePath("x.json") can be passed to GetFileStreamMaxAge to reuse a
 * cached file only while it is fresh.
 */
using System;
using System.IO;
using Global.Android.Helpers;

namespace Global.Android.Providers
{
    /// <summary>
    /// the app's environment on Android: global values are the manifest's meta-data, user values
    /// live in the default shared preferences, files in the app's files and cache folders.
    /// </summary>
    public class EnvironmentProvider
    {
        protected global::Android.Content.Context _context;
        protected ContextHelper _contextHelper;

        public EnvironmentProvider(global::Android.Content.Context context, string appName)
        {
            _context = context;
            _contextHelper = new ContextHelper(context);
        }

        public string GetGlobalValueString(string name, string defaultValue = null)
        {
            return _contextHelper.GetMetadataString(name, defaultValue);
        }

        public int GetGlobalValueInt(string name, int defaultValue = 0)
        {
            return _contextHelper.GetMetadataInt(name, defaultValue);
        }

        public string GetUserValueString(string name, string defaultValue = null)
        {
            return _contextHelper.GetString(name, defaultValue);
        }

        public int GetUserValueInt(string name, int defaultValue = 0)
        {
            return _contextHelper.GetInt(name, defaultValue);
        }

        public void SaveUserValueString(string name, string value)
        {
            _contextHelper.SaveString(name, value);
        }

        public void SaveUserValueInt(string name, int value)
        {
            _contextHelper.SaveInt(name, value);
        }

        public string UserPersonalPath(string file)
        {
            // The name is joined with a slash and not checked, so a name with subfolders points
            // into them.
            return $"{_context.FilesDir.AbsolutePath}/{file}";
        }

        public string CachePath(string file)
        {
            return $"{_context.CacheDir.AbsolutePath}/{file}";
        }

        public Stream GetFileStream(string path)
        {
            // Returns null instead of throwing when the file is missing, so callers must check the
            // result.
            return File.Exists(path) ? File.OpenRead(path) : null;
        }

        public Stream GetFileWriteStream(string path)
        {
            // OpenWrite keeps an existing file's bytes beyond what is written. GetFileCreateStream
            // truncates the file instead.
            return File.OpenWrite(path);
        }

        public Stream GetFileCreateStream(string path)
        {
            return File.Create(path);
        }

        public Stream GetFileStreamMaxAge(string path, int hours)
        {
            // A file counts as fresh when written within the last hours, in local time: with hours
            // 24 and now 12:00, a file written yesterday at 13:00 is opened, while one from
            // yesterday at 11:00 yields null.
            return File.Exists(path) && File.GetLastWriteTime(path) > DateTime.Now.AddHours(-hours) ? File.OpenRead(path) : null;
        }

        public void DeleteFile(string path)
        {
            // Any exception from File.Delete is swallowed, so the caller never learns whether the
            // file went away.
            try
            {
                File.Delete(path);
            }
            catch
            {
            }
        }

        public void SaveFileStream(string path, Stream content)
        {
            // File.Create truncates an existing file. content is copied from its current position
            // and is not disposed here.
            using (var file = File.Create(path))
            {
                content.CopyTo(file);
            }
        }

        public DateTime Now => DateTime.Now;

        public void Dispose()
        {
        }
    }
}
