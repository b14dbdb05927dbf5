using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace LogHelper
{
    /// <summary>
    /// Logging contract. The CallerFilePath and CallerMemberName parameters are filled in by the
    /// compiler and should not be passed explicitly.
    /// </summary>
    public interface ILogHelper
    {
        /// <summary>
        /// boolean to indicate whether logging is enabled at application level
        /// </summary>
        bool IsLoggingEnabled { get; }

        /// <summary>
        ///  Max Log message level
        /// </summary>
        int MaxLogLevel { get; }

        /// <summary>
        /// get / set log file name
        /// </summary>
        string LogFileName { get; set; }

        /// <summary>
        /// Load Log into memory and initialize for use
        /// </summary>
        /// <returns>Asynchronous Task</returns>
        Task InitializeLog();

        /// <summary>
        /// logging entry to method, method name is automatically inferred
        /// </summary>
        /// <param name="msg">optional text to log</param>
        /// <param name="file">implicit field, no explicit parameter passing is required</param>
        /// <param name="method">implicit field, no explicit parameter passing is required</param>
        void LogEnter(string msg, [CallerFilePath] string file = null, [CallerMemberName] string method = null);
        
        /// <summary>
        /// logging exit to method, method name is automatically inferred
        /// </summary>
        /// <param name="msg">optional text to log</param>
        /// <param name="file">implicit field, no explicit parameter passing is required</param>
        /// <param name="method">implicit field, no explicit parameter passing is required</param>
        void LogExit(string msg, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        /// <summary>
        /// logging errors including author defined exceptions, method name is automatically inferred
        /// </summary>
        /// <param name="msg">optional text to log</param>
        /// <param name="file">implicit field, no explicit parameter passing is required</param>
        /// <param name="method">implicit field, no explicit parameter passing is required</param>
        void LogError(string msg, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        /// <summary>
        /// logging exceptions, method name is automatically inferred
        /// </summary>
        /// <param name="msg">optional text to log</param>
        /// <param name="e">Exception to log</param>
        /// <param name="file">implicit field, no explicit parameter passing is required</param>
        /// <param name="method">implicit field, no explicit parameter passing is required</param>
        void LogException(string msg, Exception e, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        /// <summary>
        /// logging various generic info messages, method name is automatically inferred
        /// </summary>
        /// <param name="level">Message Level will indicate significance of message</param>
        /// <param name="msg">optional text to log</param>
        /// <param name="file">implicit field, no explicit parameter passing is required</param>
        /// <param name="method">implicit field, no explicit parameter passing is required</param>
        void LogInfo(LogLevel level, string msg, [CallerFilePath] string file = null, [CallerMemberName] string method = null);

        /// <summary>
        /// logging execution timing
        /// </summary>
        /// <param name="msg">optional text to log</param>
        /// <param name="startTime">start time in milliseconds</param>
        /// <param name="file">implicit field, no explicit parameter passing is required</param>
        /// <param name="method">implicit field, no explicit parameter passing is required</param>
        void LogTiming(string msg, long startTime, [CallerFilePath] string file = null, [CallerMemberName] string method = null);
        
        /// <summary>
        /// Save log into file 
        /// </summary>
        /// <returns>Asynchronous Task</returns>
        Task ForceSaveLog();

        /// <summary>
        /// Clear in memory log and log file on local storage
        /// </summary>
        /// <returns>Asynchronous Task</returns>
        Task ClearLog();
        
        /// <summary>
        /// Display log
        /// </summary>
        /// <param name="displayAction">The action to perform on display</param>
        /// <returns>Asynchronous Task</returns>
        Task DisplayLog(Action<string, string> displayAction);
    }
}
