/*
 * Traces entry into and exit from a scope, and writes free-form and HTTP lines to one shared log.
 * Constructing a Logging writes a "(->)" line with the caller's type, method and arguments.
 * Dispose writes the matching "(<-)" line with the elapsed time, so instances are meant to be
 * wrapped in a using block. Depth of nesting is kept in a static IndentHelper shared by all
 * instances. Every line is formatted here and then goes through WriteLine to the lazily created
 * LogHelper, and optionally to the TraceWriteLine delegate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MailHelper;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace LogHelper
{
    class Logging : IDisposable
    {
        /// <summary>
        /// Polled by WaitForSettingsProcessed; the LogToFile setter clears it.
        /// </summary>
        static bool _isBusyProcessingSettings = false;
        static bool _logToFile = false;
        /// <summary>
        /// Maps an integer key to the current nesting depth. Scopes and most Write methods use key
        /// 1, so they share one depth counter.
        /// </summary>
        static readonly IndentHelper Indent = new IndentHelper(new Dictionary<int, int>());
        /// <summary>
        /// Format template built in Init, with {0} for the direction marker. Dispose appends {1}
        /// for the elapsed time and formats it again.
        /// </summary>
        string _line = "";
        static LogHelper _logHelperSingleton;
        /// <summary>
        /// _ind is the depth before this scope was entered; _tid is the IndentHelper key that Init
        /// and Dispose use.
        /// </summary>
        int _ind, _tid;
        DateTime _entryTime;

        public static LogHelper LogHelperSingleton
        {
            get
            {
                // LogFileName is set only when the helper is created, so later changes to
                // LogFilename do not rename the file.
                var helperSingleton = _logHelperSingleton;
                if (helperSingleton == null)
                {
                    helperSingleton = new LogHelper();
                    helperSingleton.LogFileName = LogFilename + ".log";
                    _logHelperSingleton = helperSingleton;
                }
                return helperSingleton;
            }
        }
        static string FormatLogHeader()
        {
            var head = "\t";
            return head;
        }

        /// <summary>
        /// Builds one tab per level, so 2 gives "\t\t"; zero or a negative value gives an empty
        /// string.
        /// </summary>
        static string FormatIndent(int ind)
        {
            var r = "";
            while (ind-- > 0)
                r += "\t";
            return r;
        }

        static void WriteLine(string line)
        {
            // Every line goes to the helper whatever LogToFile says; only the trace copy depends
            // on LogToOutputWindow and on the delegate being set.
            LogHelperSingleton.LogInfo(LogLevel.Timing, line);
            if (LogToOutputWindow)
            {
                if (TraceWriteLine != null)
                    TraceWriteLine(line);
            }
        }

        public static bool LogToFile
        {
            get { return _logToFile; }
            set
            {
                _logToFile = value;
                // Setting true always clears the busy flag; setting false clears it only when the
                // helper reports logging enabled.
                if (LogHelperSingleton.IsLoggingEnabled || (value == true))
                {
                    _isBusyProcessingSettings = false;
                }
            }
        }

        public static string LogBasePath => "Log.log";
        public static string LogFullPath => Path.Combine(LogBasePath, LogFilename + ".log");
        public static string LogFilename { get; set; } = "default";
        /// <summary>
        /// These initialisers read LogHelperSingleton, which creates it once LogFilename is
        /// "default".
        /// </summary>
        public static bool LogHttpContent { get; set; } = LogHelperSingleton.IsLoggingEnabled;
        public static bool LogToOutputWindow { get; set; } = LogHelperSingleton.IsLoggingEnabled;
        public static Action<string> TraceWriteLine { get; set; }

        public static void Write(string format, params object[] args)
        {
            if (LogToFile || LogToOutputWindow)
            {
                // Indents by key 1, the same depth the open scopes raised. Inside one scope this
                // gives "\t" + "\t" + "  " + the formatted text.
                var line = FormatLogHeader() + FormatIndent(Indent[1]) + "  " + string.Format(format, args);
                WriteLine(line);
            }
        }

        public static void WriteHttpRequest(string method, string location)
        {
            if (LogToFile || LogToOutputWindow)
            {
                // Keys the indent by the current managed thread id; the first read for a new id
                // adds it with depth 0.
                var line = FormatLogHeader() + FormatIndent(Indent[Environment.CurrentManagedThreadId]) + "  HTTP " + method + " " + location;
                WriteLine(line);
            }
        }

        public static void WriteHttpResponse(string status, string headers)
        {
            if (LogToFile || LogToOutputWindow)
            {
                var line = FormatLogHeader() + FormatIndent(Indent[1]) + "  Status code = " + status;
                if (LogHttpContent)
                    line += headers;
                WriteLine(line);
            }
        }

        public static void WriteHttpContent(string content)
        {
            if ((LogToFile || LogToOutputWindow) && LogHttpContent)
            {
                var line = FormatLogHeader() + FormatIndent(Indent[1]) + "  " + content;
                WriteLine(line);
            }
        }

        public static void WriteException(Exception e)
        {
            Write("(##) {0}: {1}\n     {2}", e.GetType().Name, e.Message, e.StackTrace);
            if (LogToFile)
            {
                // The flush is started but not awaited, so this method returns before the save
                // completes.
                Flush().ConfigureAwait(false);
            }
        }

        public static async Task ClearLogFile()
        {
            await LogHelperSingleton.ClearLog().ConfigureAwait(false);
        }

        public static async Task WaitForSettingsProcessed(int maxWait = 1000)
        {
            var delay = 50;
            // With the default of 1000 the flag is polled at most 20 times, 50 ms apart; any
            // maxWait below 50 gives zero loops.
            var loops = maxWait / delay;
            while (_isBusyProcessingSettings && loops-- > 0)
            {
                await Task.Delay(delay);
            }
        }

        public static async Task Flush()
        {
            await LogHelperSingleton.ForceSaveLog();
        }

        void Init(object caller, string method, string format, params object[] args)
        {
            if (LogToFile || LogToOutputWindow)
            {
                _entryTime = DateTime.Now;
                _tid = 1;
                // Post-increment: this scope records the old depth and nested scopes get one more.
                // For example, an outer scope takes 0 and leaves Indent[1] at 1, and an inner
                // scope then takes 1.
                _ind = Indent[_tid]++;
                _line = "{0}\t";
                _line += FormatIndent(_ind);
                if (caller != null)
                    _line += (caller.GetType().FullName + ".");
                // The caller's arguments are formatted immediately and their braces escaped, so
                // braces coming from them cannot collide with the later {0} and {1}.
                _line += method + "\t" + string.Format(format, args).Replace("{", "{{").Replace("}", "}}");
                // An outer scope in method Run of type A.B with no arguments writes
                // "\t(->)\tA.B.Run\t".
                WriteLine(FormatLogHeader() + string.Format(_line, "(->)"));
            }
        }

        /// <summary>
        /// When method is omitted, the compiler fills it with the calling member's name.
        /// </summary>
        public Logging(object caller, string format, [CallerMemberName]string method = null, params object[] args)
        {
            Init(caller, method, format, args);
        }
        public Logging(object caller, [CallerMemberName]string method = null)
        {
            Init(caller, method, "");
        }

        public void Dispose()
        {
            // Init and Dispose each test the flags at their own time, so the increment and
            // decrement pair up only if the flags do not change while the scope is open.
            if (LogToFile || LogToOutputWindow)
            {
                var tm = DateTime.Now - _entryTime;
                Indent[_tid]--;
                if (_tid != 1)
                    Indent[1] = Indent[_tid];
                // The TimeSpan is shown as minutes, seconds and milliseconds, so 1.5 s prints
                // "00:01.500" and any hours are not shown.
                _line += "  elapsed: {1:mm':'ss'.'fff}";
                WriteLine(FormatLogHeader() + string.Format(_line, "(<-)", tm));
            }
            GC.SuppressFinalize(this);
        }

        class IndentHelper
        {
            readonly Dictionary<int, int> _ind;

            public IndentHelper(Dictionary<int, int> ind)
            {
                _ind = ind;
            }

            public int this[int id]
            {
                get
                {
                    // Adding a missing key as 0 lets ++ and -- work on keys never seen before; a
                    // decrement without a matching increment can go below zero.
                    if (!_ind.ContainsKey(id))
                        _ind.Add(id, 0);
                    return _ind[id];
                }
                set
                {
                    _ind[id] = value;
                }
            }
        }
    }
}
