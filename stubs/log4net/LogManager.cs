// Stand-in for the customised log4net that Ralvelix.Auto.Framework's CustomLog calls.
// It is not the Apache log4net API and no package registry serves it: this replacement holds
// only the members CustomLog calls, and writes each call as one line to a daily file.
using System;
using System.Collections.Generic;
using System.IO;

namespace log4net
{
    /// <summary>
    /// 日志过滤级别（此替身只有 All 与 Verbose，两者都放行所有级别）
    /// </summary>
    public enum eLogFilter
    {
        All,
        Verbose
    }

    /// <summary>
    /// 日志文件格式：DateFile 为每个日志每天一个文件
    /// </summary>
    public enum eFileFomart
    {
        DateFile
    }

    public interface ILog
    {
        void Debug(object message);
        void Debug(object message, Exception exception);
        void DebugFormat(string format, params object[] args);
        void Info(object message);
        void Info(object message, Exception exception);
        void InfoFormat(string format, params object[] args);
        void Warn(object message);
        void WarnFormat(string format, params object[] args);
        void Error(object message);
        void Error(object message, Exception exception);
        void ErrorFormat(string format, params object[] args);
        void Fatal(object message);
        void Fatal(object message, Exception exception);
        void FatalFormat(string format, params object[] args);
    }

    public static class LogManager
    {
        private static readonly Dictionary<string, ILog> loggers = new Dictionary<string, ILog>();

        /// <summary>
        /// 配置名为 name 的日志，写入 path 目录下按日期命名的文件
        /// </summary>
        public static void ConfigureLogger(string name, string path, eLogFilter fileFilter, eLogFilter consoleFilter, eFileFomart fileFormat, string layout)
        {
            lock (loggers)
            {
                loggers[name] = new DateFileLogger(name, path, layout);
            }
        }

        public static ILog GetConfigureLogger(string name)
        {
            lock (loggers)
            {
                return loggers[name];
            }
        }
    }

    internal class DateFileLogger : ILog
    {
        private const string DefaultLayout = "{0:yyyy-MM-dd HH:mm:ss,fff} [{1}] {2}{3}";
        private readonly string name;
        private readonly string path;
        private readonly string layout;

        public DateFileLogger(string name, string path, string layout)
        {
            this.name = name;
            this.path = path;
            this.layout = layout ?? DefaultLayout;
            Directory.CreateDirectory(path);
        }

        private void Write(string level, object message, Exception exception)
        {
            DateTime now = DateTime.Now;
            string file = Path.Combine(path, string.Format("{0}_{1:yyyyMMdd}.log", name, now));
            string line = string.Format(layout, now, level, message, exception == null ? "" : " " + exception) + Environment.NewLine;
            lock (this)
            {
                File.AppendAllText(file, line);
            }
        }

        public void Debug(object message) { Write("DEBUG", message, null); }
        public void Debug(object message, Exception exception) { Write("DEBUG", message, exception); }
        public void DebugFormat(string format, params object[] args) { Write("DEBUG", string.Format(format, args), null); }
        public void Info(object message) { Write("INFO", message, null); }
        public void Info(object message, Exception exception) { Write("INFO", message, exception); }
        public void InfoFormat(string format, params object[] args) { Write("INFO", string.Format(format, args), null); }
        public void Warn(object message) { Write("WARN", message, null); }
        public void WarnFormat(string format, params object[] args) { Write("WARN", string.Format(format, args), null); }
        public void Error(object message) { Write("ERROR", message, null); }
        public void Error(object message, Exception exception) { Write("ERROR", message, exception); }
        public void ErrorFormat(string format, params object[] args) { Write("ERROR", string.Format(format, args), null); }
        public void Fatal(object message) { Write("FATAL", message, null); }
        public void Fatal(object message, Exception exception) { Write("FATAL", message, exception); }
        public void FatalFormat(string format, params object[] args) { Write("FATAL", string.Format(format, args), null); }
    }
}
