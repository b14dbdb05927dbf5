/*
 * Returns the log file "Log.log" from a "Logging" folder under the platform's local storage. The
 * folder is opened if it already exists and created if not, and then the file is looked up inside
 * it.
 */
using System;
using PCLStorage;

namespace MailHelper
{
    public static class EmailHelper
    {
        private const string FOLDER_NAME = "Logging";
        private const string FILE_NAME = "Log";
        private const string FILE_EXTENSION = ".log";

        public async static System.Threading.Tasks.Task<IFile> GetFile()
        {
            IFolder rootFolder = FileSystem.Current.LocalStorage;
            IFolder folder = await rootFolder.CreateFolderAsync(FOLDER_NAME,CreationCollisionOption.OpenIfExists);
            IFile fileLog = await folder.GetFileAsync(FILE_NAME + FILE_EXTENSION);
            return fileLog;
        }
    }
}
