// Stands in for Java.Lang / Java.IO / Java.Util of Mono.Android: the Java object base (with the boxed-value
// conversions Xamarin offers), Throwable/Exception, ICharSequence, File and FileDescriptor.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        internal object Value;

        public Object() { }

        public static implicit operator Object(string value) => new Object { Value = value };
        public static implicit operator Object(int value) => new Object { Value = value };
        public static explicit operator string(Object value) => value == null ? null : (string)value.Value;
        // as Xamarin's Convert.ToInt32: no value is 0
        public static explicit operator int(Object value) => value == null ? 0 : (int)value.Value;

        internal static Object Box(object value) => value == null ? null : value as Object ?? new Object { Value = value };

        public void Dispose() { Dispose(true); }

        protected virtual void Dispose(bool disposing) { }

        public override string ToString() => Value != null ? Value.ToString() : base.ToString();
    }

    public class Throwable : System.Exception
    {
        public Throwable(string message = null) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception(string message = null) : base(message) { }
    }

    public interface ICharSequence
    {
        string ToString();
    }
}

namespace Java.IO
{
    public class FileDescriptor : Java.Lang.Object
    {
        internal string Path;
    }

    public class File : Java.Lang.Object
    {
        /// <summary>
        /// Making the object also creates a directory at the path, which java.io.File never does.
        /// </summary>
        internal File(string path) { AbsolutePath = path; System.IO.Directory.CreateDirectory(path); }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public override string ToString() => AbsolutePath;
    }
}

namespace Java.Util
{
    // Helpers imports the namespace without using anything from it
    internal static class Placeholder { }
}
