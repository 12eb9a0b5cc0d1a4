/*
 * The phone's environment for the domain tests keeps its settings in one in-memory dictionary and
 * its files in a temporary folder made per instance. User and global values share the dictionary,
 * and integers are kept as strings. The user id, key and login state are derived from values that
 * a login writes. Two instances act as two phones that share no values or files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using VangstenApp.Domain.Contracts;

namespace Vangsten.Tests
{
    // The phone's environment for the domain tests: values in memory, files in a fresh folder.
    public class TestEnvironment : IVangstenAppEnvironmentProvider
    {
        /// <summary>
        /// Global values are read under "global:" + name, so they cannot clash with user values of
        /// the same name. No method here writes globals, so they must be put into Values directly.
        /// </summary>
        public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        /// <summary>
        /// Each instance creates its own folder, and the personal and cache paths both point into
        /// it.
        /// </summary>
        public readonly string Folder = Directory.CreateTempSubdirectory("vangsten-").FullName;

        public string GetGlobalValueString(string name, string defaultValue) => Values.TryGetValue("global:" + name, out var v) ? v : defaultValue;
        /// <summary>
        /// A missing or non-numeric value gives the default; "12" gives 12, "x" gives defaultValue.
        /// </summary>
        public int GetGlobalValueInt(string name, int defaultValue) => int.TryParse(GetGlobalValueString(name, null), out var v) ? v : defaultValue;
        public string GetUserValueString(string name, string defaultValue) => Values.TryGetValue(name, out var v) ? v : defaultValue;
        public int GetUserValueInt(string name, int defaultValue) => int.TryParse(GetUserValueString(name, null), out var v) ? v : defaultValue;
        public void SaveUserValueString(string name, string value) => Values[name] = value;
        public void SaveUserValueInt(string name, int value) => Values[name] = value.ToString();
        public string UserPersonalPath(string file) => Path.Combine(Folder, file);
        public string CachePath(string file) => Path.Combine(Folder, file);
        public Stream GetFileStream(string path) => File.Exists(path) ? File.OpenRead(path) : null;
        public Stream GetFileWriteStream(string path) => File.OpenWrite(path);
        public Stream GetFileCreateStream(string path) => File.Create(path);
        /// <summary>
        /// A file is returned only if it was written within the last `hours` hours: with hours 24,
        /// a file written 25 hours ago gives null.
        /// </summary>
        public Stream GetFileStreamMaxAge(string path, int hours) => File.Exists(path) && File.GetLastWriteTime(path) > DateTime.Now.AddHours(-hours) ? File.OpenRead(path) : null;
        public void DeleteFile(string path) => File.Delete(path);
        public void SaveFileStream(string path, Stream content) { using (var f = File.Create(path)) content.CopyTo(f); }
        public DateTime Now => DateTime.Now;
        public string AppPlatform => "Android";
        public void Debug(string info, params object[] parameters) { }
        public void Dispose() { }
        public string AppToken => GetGlobalValueString("api_apptoken", "");
        public string UserKey => GetUserValueString("api_key", "");
        /// <summary>
        /// UserId stays 0 and Authenticated stays false until a login or SaveAccount stores user_id
        /// and api_key.
        /// </summary>
        public int UserId => GetUserValueInt("user_id", 0);
        public bool Authenticated => !string.IsNullOrEmpty(UserKey);
        /// <summary>
        /// The connection always counts as present; offline mode is switched only through
        /// IsOffline.
        /// </summary>
        public bool IsConnected => true;
        public bool IsOffline { get; set; }
        public bool UsePosition => false;
        public DateTime GetAppInstallDate() => DateTime.MinValue;
    }
}
