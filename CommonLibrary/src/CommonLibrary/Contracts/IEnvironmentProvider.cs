/*
 * Platform services the shared code relies on. It reads named settings with defaults at global and
 * user level and saves them per user. It resolves file paths and opens read, write and create
 * streams, and can delete files. It also gives the current time, the platform name and, through
 * ILogger, debug logging.
 */
using System;
using System.IO;
using Global;

namespace Global.Contracts
{
    public interface IEnvironmentProvider : ILogger, IDisposable
    {
        string GetGlobalValueString(string name, string defaultValue);

        int GetGlobalValueInt(string name, int defaultValue);

        string GetUserValueString(string name, string defaultValue);

        int GetUserValueInt(string name, int defaultValue);

        void SaveUserValueString(string name, string value);

        void SaveUserValueInt(string name, int value);

        string UserPersonalPath(string file);

        string CachePath(string file);

        Stream GetFileStream(string path);

        Stream GetFileWriteStream(string path);

        Stream GetFileCreateStream(string path);

        Stream GetFileStreamMaxAge(string path, int hours);

        void DeleteFile(string path);

        void SaveFileStream(string path, Stream content);

        DateTime Now { get; }

        string AppPlatform { get; }
    }
}
