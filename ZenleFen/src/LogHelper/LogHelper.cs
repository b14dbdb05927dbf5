/*
 * Buffers formatted log lines in memory and appends them to Logging/Log.log in the app's local
 * storage through PCLStorage. Every public Log* call goes through LogLine, which builds a LogItem,
 * adds it to the shared _log list under _lockObject and then calls SaveLog. SaveLog drains the
 * list, writes the batch through SaveInternal and starts a 3-second timer whose tick saves again
 * if new items have arrived. File writes are serialized by a per-name SemaphoreSlim from
 * GetSemaphore, and SaveInternal also clears the file about every seven days, using flags kept in
 * ZenleFen.Helpers.Settings.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PCLStorage;
using System.Runtime.CompilerServices;

namespace LogHelper
{
    // This class provides simple logging.
    // This class is designed to be thread safe and log files are sequentialized with use of semaphores.
    // Keep Log messages to a couple of lines, preferably a single line. 

    internal class LogHelper
    {
        /// <summary>
        /// Pending items not yet written; every read and write of this list happens inside
        /// lock(_lockObject).
        /// </summary>
        private readonly List<LogItem> _log;
        /// <summary>
        /// Set by SaveInternal to the Log.log file it last opened; only assigned while that method
        /// holds the "Log.log" semaphore.
        /// </summary>
        private IFile file;

        /// <summary>
        /// One semaphore per file name, created on first request by GetSemaphore and never removed.
        /// </summary>
        private readonly Dictionary<string, SemaphoreSlim> _semaphores =
            new Dictionary<string, SemaphoreSlim>();

        private readonly object _lockObject = new object();

        private class LogItem
        {
            // tags displayed in log files
            public const string EXCEPTION_STRING = "(!!EXC!!)";
            public const string ERROR_STRING = "(!!ERR!!)";
            public const string SUMMARY_STRING = "( ISum  )";
            public const string EXPANDED_STRING = "( IExp  )";
            public const string VERBOSE_STRING = "( IVerb )";
            public const string ENTER_STRING = "( ----> )";
            public const string EXIT_STRING = "( <---- )";
            public const string TIMING_STRING = "( TIME  )";
            public const string UNKNOWN_STRING = "(       )";
            private const string NEW_LINE = "\r\n";

            public string Id;
            public string Module;
            public string Msg;
            public string Timestamp;

            public override string ToString()
            {
                // Example: Module "default.log", Timestamp "02:05:07.123", Id "( ----> )" and Msg
                // "m" give "default.log::02:05:07.123\t- ( ----> )\tm\r\n", one line per item in
                // the file.
                var id = Module + "::" + Timestamp + "\t- " + Id + "\t" + Msg + NEW_LINE;
                return id;
            }
        }

        public LogHelper()
        {
            // Only sets the Module prefix of each line; the file written is always
            // Logging/Log.log.
            LogFileName = "default.log";
            _log = new List<LogItem>();
            // Not awaited, so construction returns before the folder and file setup has finished.
            InitializeLog();
        }

        /// <summary>
        /// Always true, so every IsLoggingEnabled check in this class passes.
        /// </summary>
        public bool IsLoggingEnabled => true;

        public int MaxLogLevel => 10;

        public string LogFileName { get; set; }

        public async Task InitializeLog()
        {
            // Setup the save paths etc
            if (IsLoggingEnabled)
            {
                await Task.Run(async () =>
                {
                    // The returned task is kept in a local and never awaited, so
                    // GetDeveloperSettingsFolder runs in the background and any exception it
                    // throws is not observed here.
                    var file = GetDeveloperSettingsFolder();
                }).ConfigureAwait(false);
            }
        }

        #region Public Apis

        public void LogEnter(string msg, [CallerFilePath] string file = null, [CallerMemberName] String method = null)
        {
            LogLine(LogLevel.Enter, msg, file, method);
        }

        public void LogExit(string msg, [CallerFilePath] string file = null, [CallerMemberName] String method = null)
        {
            LogLine(LogLevel.Exit, msg, file, method);
        }

        public void LogError(string msg, [CallerFilePath] string file = null, [CallerMemberName] String method = null)
        {
            LogLine(LogLevel.Error, msg, file, method);
        }

        public async void LogException(string msg, Exception e, [CallerFilePath] string file = null,
            [CallerMemberName] String method = null)
        {
            LogLine(LogLevel.Exception,
                msg + " : " + (e != null ? e.Message + " e.HResult:" + e.HResult.ToString("X") : "(null exception passed in)"), file,
                method);

            // Writes the buffer right after the exception line is queued. Because this method is
            // async void, callers cannot await that write.
            await ForceSaveLog().ConfigureAwait(false);
        }
        public void LogTiming(string msg, Int64 startTime, [CallerFilePath] string file = null, [CallerMemberName] String method = null)
        {
            // startTime must be in DateTime ticks (100 ns units), for example from
            // DateTime.Now.Ticks. A difference of 10,000,000 ticks is logged as "1000 ms 1 s".
            var ticks = DateTime.Now.Ticks - startTime;
            var ts = new TimeSpan(ticks);
            LogLine(LogLevel.Timing, msg + " " + ts.TotalMilliseconds.ToString() + " ms " + ts.TotalSeconds.ToString() +" s", file,
                method);
        }

        public void LogInfo(LogLevel level, string msg, [CallerFilePath] string file = null,
            [CallerMemberName] String method = null)
        {
            LogLine(level, msg, file, method);
        }

        public async Task ForceSaveLog()
        {
            await SaveLog();
        }

        public async Task ClearLog()
        {
            // Passes "Log.log" as the folder argument. The semaphore taken inside is keyed by
            // LogFileName ("default.log" by default), not by the "Log.log" key that SaveInternal
            // uses.
            await ClearLogInternal(LogFileName, "Log.log");
        }

        #endregion

        #region Internal APIs

        private async Task ClearLogInternal(string logFileName, string folder)
        {
            // An empty name or folder returns without taking the semaphore.
            if (String.IsNullOrEmpty(logFileName) || string.IsNullOrEmpty(folder))
                return;
            var semaphore = GetSemaphore(logFileName);
            await semaphore.WaitAsync().ConfigureAwait(false);

            await Task.Run(async () =>
            {
                try
                {
                    var logFilePath = Path.Combine(folder, logFileName);
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Released in finally so a failure while the path is built cannot leave the
                    // semaphore held.
                    semaphore.Release();
                }
            });
        }

        private void StartTimer()
        {
            // Fire-and-forget. The task is not awaited, and it checks the buffer only once, 3
            // seconds after the save that started it.
            Task.Run(async () =>
            {
                await Task.Delay(3000);
                OnLoopTick();
            });
        }

        /// <summary>
        /// Checks the count under the lock but saves outside it, so LogLine can keep adding items
        /// while the write runs.
        /// </summary>
        private void OnLoopTick()
        {
            var needsToSave = false;
            lock (_lockObject)
            {
                if (_log.Count > 0)
                {
                    needsToSave = true;
                }
            }
            if (needsToSave)
            {
                Task.Run(() => FlushLog());
            }
        }

        private SemaphoreSlim GetSemaphore(string filename)
        {
            // Locks the dictionary itself so that two threads asking for the same name get the
            // same semaphore.
            lock (_semaphores)
            {
                if (_semaphores.ContainsKey(filename))
                    return _semaphores[filename];

                // An initial count of 1 lets only one writer hold a given file name at a time.
                var semaphore = new SemaphoreSlim(1);
                _semaphores.Add(filename, semaphore);
                return semaphore;
            }
        }

        private async Task SaveLog()
        {
            if (!IsLoggingEnabled)
                return;

            var sb = new StringBuilder();
            IList<LogItem> localCopyOfLog = new List<LogItem>();
            // Copying and clearing under one lock means each item reaches exactly one batch. Items
            // logged during the write wait for the next save. A batch whose write fails is already
            // removed and is not put back.
            lock (_lockObject)
            {
                localCopyOfLog = _log.ToList();
                _log.Clear();
            }


            foreach (var item in localCopyOfLog)
            {
                sb.Append(item);
            }
            if (sb.Length > 0)
                await SaveInternal(sb);
            // Runs even when nothing was written, so each SaveLog call schedules another check for
            // late items.
            StartTimer();
        }

        private async Task SaveInternal(StringBuilder sb)
        {
            var logFileName = "Log.log";
            var semaphore = GetSemaphore(logFileName);
            await semaphore.WaitAsync().ConfigureAwait(false);

            await Task.Run(async () =>
            {
                var logFilePath = string.Empty;
                try
                {
                    if (sb.Length > 0)
                    {
                        try
                        {


                            var rootFolder = FileSystem.Current.LocalStorage;
                            var folder = await rootFolder.CreateFolderAsync("Logging", CreationCollisionOption.OpenIfExists);
                            // Opens Log.log without creating it, so the write depends on the file
                            // already existing, for example after GetDeveloperSettingsFolder has
                            // created it. Any exception here is swallowed by the catch below, and
                            // the batch is lost.
                            file = await folder.GetFileAsync("Log.log");

                            using (var stream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                            {
                                {
                                    // Seeking to the end makes each batch append to the file
                                    // instead of overwriting earlier text.
                                    stream.Seek(0, SeekOrigin.End);
                                    var toSave = sb.ToString();
                                    var info = Encoding.UTF8.GetBytes(toSave);
                                    stream.Write(info, 0, info.Length);
                                }
                            }

                            // The first save after the flag is set records the start date and arms
                            // the one-time clear.
                            if(ZenleFen.Helpers.Settings.IsSavedForFirstTime)
                            {
                                ZenleFen.Helpers.Settings.FileDateCreation = DateTime.Now;
                                ZenleFen.Helpers.Settings.IsSavedForFirstTime = false;
                                ZenleFen.Helpers.Settings.DeleteJustOnce = true;
                            }
                            // Trace: the start date is recorded on day 0. On a save on day 7 or
                            // later, days >= 7 and DeleteJustOnce is true, so the file is cleared
                            // and the flags are reset. The next save then records a new start date
                            // and re-arms the clear.
                            var days = (DateTime.Now - ZenleFen.Helpers.Settings.FileDateCreation).Days;
                            if (days >= 7)
                            {
                                if (ZenleFen.Helpers.Settings.DeleteJustOnce)
                                {
                                    // WriteAllTextAsync replaces the whole file, including the
                                    // batch just appended, with this single header line.
                                    await file.WriteAllTextAsync(string.Format("Log file has been cleared {0} \n ======================== \n", DateTime.Now));
                                    ZenleFen.Helpers.Settings.IsSavedForFirstTime = true;
                                    ZenleFen.Helpers.Settings.DeleteJustOnce = false;
                                }
                                
                            }
                        }
                        catch (Exception e)
                        {
                            // ignored
                        }
                    }
                }
                catch (UnauthorizedAccessException e)
                {
                }
                catch (Exception e)
                {
                }
                finally
                {
                    // Released in finally so a failed write does not block later saves on the same
                    // file.
                    semaphore.Release();
                }
            }).ConfigureAwait(false);
        }

        /// <summary>
        /// Maps each level to its fixed-width tag. Any value not listed gets the blank
        /// UNKNOWN_STRING tag.
        /// </summary>
        private String EnumToString(LogLevel id)
        {
            switch (id)
            {
                case LogLevel.Enter:
                    return LogItem.ENTER_STRING;
                case LogLevel.Error:
                    return LogItem.ERROR_STRING;
                case LogLevel.Exception:
                    return LogItem.EXCEPTION_STRING;
                case LogLevel.Exit:
                    return LogItem.EXIT_STRING;
                case LogLevel.ExpandedInfo:
                    return LogItem.EXPANDED_STRING;
                case LogLevel.SummaryInfo:
                    return LogItem.SUMMARY_STRING;
                case LogLevel.VerboseInfo:
                    return LogItem.VERBOSE_STRING;
                case LogLevel.Timing:
                    return LogItem.TIMING_STRING;
                default:
                    return LogItem.UNKNOWN_STRING;
            }
        }

        private async void LogLine(LogLevel id, string msg, string file,
            String method)
        {
            if (!IsLoggingEnabled)
                return;

            // Levels whose hash code is above 10 are dropped. For an int-backed enum the hash code
            // is its numeric value.
            if (MaxLogLevel < id.GetHashCode()) return;

            var indent = "\t";
            var li = new LogItem()
            {
                Timestamp = DateTime.Now.ToString("hh:mm:ss.fff"),
                Module = LogFileName,
                Id = EnumToString(id),
                Msg = "|Log.log:" + method + "|" +
                            "\tTID:" + "1" + indent + msg,
            };

            // Only exception lines get the caller's file path appended.
            if (id == LogLevel.Exception && !String.IsNullOrEmpty(file))
                li.Msg = li.Msg + "(file: " + file + ")";

            var readyToSave = false;
            lock (_lockObject)
            {
                if (IsLoggingEnabled)
                    _log.Add(li);
                // Right after an add the count is at least 1, so every accepted line triggers a
                // save. A concurrent SaveLog may already have drained the list, and then this save
                // writes nothing but still starts a timer.
                if (_log.Count > 0)
                {
                    readyToSave = true;
                }
            }

            if (readyToSave)
            {
                await SaveLog().ConfigureAwait(false);
            }
        }

        #endregion Internal Apis

        private string GetBaseName()
        {
            // Returns the fixed log file name.
            return ("Log.log");
        }

        public async Task<IFile> GetDeveloperSettingsFolder()
        {
            var rootFolder = FileSystem.Current.LocalStorage;
            // Checks for an item literally named "LogFileName", not the value of the LogFileName
            // property.
            var isAvailable = await Task.Run(() => rootFolder.CheckExistsAsync("LogFileName"));
            if (isAvailable != ExistenceCheckResult.FolderExists) // folder doesn't exist
            {
                // When that check does not find a folder, this branch creates or opens
                // Logging/Log.log, so later calls are safe when the file already exists.
                var folder = await rootFolder.CreateFolderAsync("Logging", CreationCollisionOption.OpenIfExists);
                return (await folder.CreateFileAsync("Log.log", CreationCollisionOption.OpenIfExists));
            }
            else
            {
                var folder = await rootFolder.GetFolderAsync("Logging");
                // This branch looks up the file named by LogFileName, which can differ from the
                // Log.log file that SaveInternal writes.
                return (await folder.GetFileAsync(LogFileName));
            }
        }

        /// <summary>
        /// Called from OnLoopTick. Going through ForceSaveLog and SaveLog means each flush also
        /// starts the next timer.
        /// </summary>
        private async Task FlushLog()
        {
            // flush out anything that came in since the last save
            await ForceSaveLog().ConfigureAwait(false);
        }
    }
}
