// Stand-in for the Java.* part of Mono.Android (Android is the host, absent here): only the members ZenleFen.Android uses.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IJavaObject
    {
        public IntPtr Handle { get; protected set; }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public void PrintStackTrace() => Console.Error.WriteLine(this);
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }

    // A descriptor of an open file; here it names the file's path.
    public class FileDescriptor : Java.Lang.Object
    {
        internal string Path;
        internal FileDescriptor(string path) { Path = path; }
    }

    public abstract class InputStream : Java.Lang.Object
    {
        // Java semantics: the number of bytes read, or -1 at the end of the stream.
        public abstract int Read(byte[] b);
        public virtual void Close() { }
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        public abstract void Write(byte[] b, int off, int len);
        public virtual void Close() { }
    }

    public class FileInputStream : InputStream
    {
        readonly System.IO.Stream stream;
        public FileInputStream(string name)
        {
            if (!System.IO.File.Exists(name)) throw new FileNotFoundException(name + " (No such file or directory)");
            stream = System.IO.File.OpenRead(name);
        }
        public override int Read(byte[] b) { var n = stream.Read(b, 0, b.Length); return n == 0 ? -1 : n; }
        public override void Close() => stream.Dispose();
    }

    public class FileOutputStream : OutputStream
    {
        readonly System.IO.Stream stream;
        public FileOutputStream(FileDescriptor fdObj) { stream = System.IO.File.Create(fdObj.Path); }
        public override void Write(byte[] b, int off, int len) => stream.Write(b, off, len);
        public override void Close() => stream.Dispose();
    }
}

namespace Java.Util
{
    // ZenleFen.Android imports this namespace but uses none of its types.
    public class Locale : Java.Lang.Object
    {
    }
}
