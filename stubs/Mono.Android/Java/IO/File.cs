// Stand-in for the Android platform API (Mono.Android): Java.IO.File, a path object over the real file system.
using System;
using System.IO;
using System.Linq;

namespace Java.IO
{
    public interface IFileFilter : Android.Runtime.IJavaObject
    {
        bool Accept(File pathname);
    }

    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            // Backslashes become slashes here; on Android a backslash is an ordinary name
            // character.
            string p = pathname.Replace('\\', '/');
            while (p.Contains("//")) p = p.Replace("//", "/");
            if (p.Length > 1 && p.EndsWith("/")) p = p.TrimEnd('/');
            Path = p;
        }

        public static string Separator => "/";

        public virtual string Path { get; }

        public virtual string Name => Path.Substring(Path.LastIndexOf('/') + 1);

        public virtual string Parent
        {
            get
            {
                int i = Path.LastIndexOf('/');
                if (i < 0 || Path == "/") return null;
                return i == 0 ? "/" : Path.Substring(0, i);
            }
        }

        public virtual File ParentFile => Parent == null ? null : new File(Parent);

        public virtual string AbsolutePath => System.IO.Path.IsPathRooted(Path) ? Path : System.IO.Path.Combine(Directory.GetCurrentDirectory(), Path);

        public virtual File AbsoluteFile => new File(AbsolutePath);

        public virtual bool IsDirectory => Directory.Exists(Path);

        public virtual bool IsFile => System.IO.File.Exists(Path);

        public virtual bool Exists() => IsDirectory || IsFile;

        public virtual long Length() => IsFile ? new FileInfo(Path).Length : 0;

        public virtual long LastModified() => Exists() ? new DateTimeOffset(System.IO.File.GetLastWriteTimeUtc(Path)).ToUnixTimeMilliseconds() : 0;

        public virtual File[] ListFiles()
        {
            if (!IsDirectory) return null;
            try { return Directory.GetFileSystemEntries(Path).Select(e => new File(e)).ToArray(); }
            catch (System.IO.IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }

        public virtual File[] ListFiles(IFileFilter filter) => ListFiles()?.Where(filter.Accept).ToArray();

        public virtual bool Mkdir()
        {
            if (Exists() || Parent != null && !Directory.Exists(AbsoluteFile.Parent)) return false;
            try { Directory.CreateDirectory(Path); return true; }
            catch (System.Exception) { return false; }
        }

        public virtual bool Delete() => OnFileOrDirectory(System.IO.File.Delete, d => Directory.Delete(d));

        public virtual bool RenameTo(File dest) => OnFileOrDirectory(f => System.IO.File.Move(f, dest.Path), d => Directory.Move(d, dest.Path));

        // The work for a file or for a directory on the path; false when there is neither or the work fails.
        bool OnFileOrDirectory(Action<string> file, Action<string> directory)
        {
            try
            {
                if (IsFile) file(Path);
                else if (IsDirectory) directory(Path);
                else return false;
                return true;
            }
            catch (System.Exception) { return false; }
        }

        public override string ToString() => Path;
    }
}
