/*
 * Wraps one named log4net logger. The constructor builds a log file path under the application's
 * base directory and configures a logger with that name and path through log4net.LogManager. It
 * then keeps the resulting ILog. Every logging method forwards its arguments unchanged to that
 * ILog, so the constructor must finish before any of them is used. The static constructor runs
 * license validation once, before the first instance is created.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Text;
using LicenseKeys;
using log4net;

namespace Ralvelix.Auto.Framework.LogManager
{
    /// <summary>
    /// The attribute names the provider that LicenseManager.Validate consults for this type.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class CustomLog
    {
        /// <summary>
        /// Set only in the constructor and never replaced; every logging call goes through it.
        /// </summary>
        private readonly ILog m_log;

        /// <summary>
        /// The runtime runs this once per application domain, before first use of the type. If
        /// Validate throws, type initialization fails and every later use of CustomLog throws
        /// TypeInitializationException.
        /// </summary>
        static CustomLog()
        {
            LicenseManager.Validate(typeof(CustomLog));
        }

        public CustomLog(string name, EnumLogLevel level, string dir = "")
        {
            string assemblyPath = AppDomain.CurrentDomain.BaseDirectory;
            string path = assemblyPath;
            // A null or empty dir selects the first resource format, filled with the base
            // directory alone. Otherwise the second format receives the base directory and dir as
            // its two arguments.
            if (String.IsNullOrEmpty(dir))
                path = String.Format(ResourceStrings.StringResources.GetString(890), assemblyPath);
            else
                path = String.Format(ResourceStrings.StringResources.GetString(910), assemblyPath, dir);

            // The logger is configured under name and fetched by the same name on the next line,
            // so both calls must use one identical key.
            log4net.LogManager.ConfigureLogger(name, path, log4net.eLogFilter.All, log4net.eLogFilter.Verbose, log4net.eFileFomart.DateFile, null);
            m_log = log4net.LogManager.GetConfigureLogger(name);
            // Writes an entry carrying the logger name as soon as the logger is ready, so each
            // construction leaves a record in its file.
            m_log.Info(string.Format(ResourceStrings.StringResources.GetString(938), name));
        }

        /// <summary>
        /// 日志名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 日志等級
        /// </summary>
        public EnumLogLevel Level { get; set; }

        /// <summary>
        /// 记录信息
        /// </summary>
        public void Info(object message, Exception exception)
        {
            // The exception travels as a separate argument rather than being folded into the
            // message, leaving the logger to render it.
            m_log.Info(message, exception);
        }

        /// <summary>
        /// 记录信息
        /// </summary>
        public void Info(object message)
        {
            m_log.Info(message);
        }

        /// <summary>
        /// 记录信息
        /// </summary>
        public void InfoFormat(string format, params object[] args)
        {
            // Format and arguments are passed through untouched; any mismatch between placeholders
            // and args surfaces from the logger, not here.
            m_log.InfoFormat(format, args);
        }

        /// <summary>
        /// 记录调试信息
        /// </summary>
        public void Debug(object message, Exception exception)
        {
            m_log.Debug(message, exception);
        }

        /// <summary>
        /// 记录调试信息
        /// </summary>
        public void Debug(object message)
        {
            m_log.Debug(message);
        }

        /// <summary>
        /// 记录调试信息
        /// </summary>
        public void DebugFormat(string format, params object[] args)
        {
            m_log.DebugFormat(format, args);
        }


        /// <summary>
        /// 记录错误信息
        /// </summary>
        public void Error(object message, Exception exception)
        {
            m_log.Error(message, exception);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        public void Error(object message)
        {
            m_log.Error(message);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        public void ErrorFormat(string format, params object[] args)
        {
            m_log.ErrorFormat(format, args);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        public void Fatal(object message, Exception exception)
        {
            m_log.Fatal(message, exception);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        public void Fatal(object message)
        {
            m_log.Fatal(message);
        }

        /// <summary>
        /// 记录错误信息
        /// </summary>
        public void FatalFormat(string format, params object[] args)
        {
            m_log.FatalFormat(format, args);
        }

        /// <summary>
        /// 记录警告信息
        /// </summary>
        public void Warn(object message)
        {
            m_log.Warn(message);
        }

        /// <summary>
        /// 记录警告信息
        /// </summary>
        public void WarnFormat(string format, params object[] args)
        {
            m_log.WarnFormat(format, args);
        }

       
    }
}
