// Stand-in for PCLStorage, which is not served here: the app's local storage is the ZenleFen folder under the user's local application data.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();
    }

    sealed class LocalFileSystem : IFileSystem
    {
        public IFolder LocalStorage
        {
            get
            {
                var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZenleFen");
                Directory.CreateDirectory(path);
                return new LocalFolder(path);
            }
        }
    }

    sealed class LocalFolder : IFolder
    {
        readonly string path;

        public LocalFolder(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Here and in the methods below, the token is ignored and an empty name gives this folder
        /// itself; PCLStorage throws on a null or empty name and honours cancellation.
        /// </summary>
        public Task<IFolder> CreateFolderAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var folder = Path.Combine(path, desiredName);
            Directory.CreateDirectory(folder);
            return Task.FromResult<IFolder>(new LocalFolder(folder));
        }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var file = Path.Combine(path, desiredName);
            if (!File.Exists(file))
                File.Create(file).Dispose();
            return Task.FromResult<IFile>(new LocalFile(file));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
        {
            var file = Path.Combine(path, name);
            if (!File.Exists(file))
                throw new FileNotFoundException("No file " + name + " in " + path, file);
            return Task.FromResult<IFile>(new LocalFile(file));
        }

        public Task<IFolder> GetFolderAsync(string name, CancellationToken cancellationToken = default)
        {
            var folder = Path.Combine(path, name);
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException("No folder " + name + " in " + path);
            return Task.FromResult<IFolder>(new LocalFolder(folder));
        }

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
        {
            var item = Path.Combine(path, name);
            return Task.FromResult(File.Exists(item) ? ExistenceCheckResult.FileExists
                : Directory.Exists(item) ? ExistenceCheckResult.FolderExists
                : ExistenceCheckResult.NotFound);
        }
    }

    sealed class LocalFile : IFile
    {
        readonly string path;

        public LocalFile(string path)
        {
            this.path = path;
        }

        public string Path => path;

        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default)
            => Task.FromResult<Stream>(new FileStream(path, FileMode.Open, System.IO.FileAccess.ReadWrite));
    }
}
