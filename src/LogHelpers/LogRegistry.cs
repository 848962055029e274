/*
 * Keeps a process-wide cache of CustomLog instances keyed by names read from the resource table.
 * The static constructor checks the license and loads the three names. It then pre-creates the
 * default and aspent logs, while the framework log is created on its first GetFallbackLog call.
 * GetOrAddLog is the only other place that creates logs, and it returns the cached log for a known
 * name.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using LicenseKeys;
namespace LogHelpers
{
    [LicenseProvider(typeof(LicenseKeyProvider))]
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    internal static class LogRegistry
    {
        /// <summary>
        /// The pre-created logs take the value this property has during static construction. That
        /// is always its default, because assigning it first triggers the static constructor.
        /// </summary>
        public static Ralvelix.Auto.Framework.LogManager.EnumLogLevel LogLevel { get; set; }
        private static readonly Dictionary<string, Ralvelix.Auto.Framework.LogManager.CustomLog> m_logDic;
        private static string m_defaultLogName;
        private static string m_frameworkLogName;
        private static string m_aspentLogName;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static LogRegistry()
        {
            LicenseManager.Validate(typeof(LogRegistry));
            m_defaultLogName = ResourceStrings.StringResources.GetString(992);
            m_frameworkLogName = ResourceStrings.StringResources.GetString(1014);
            m_aspentLogName = ResourceStrings.StringResources.GetString(1034);
            m_logDic = new Dictionary<string, Ralvelix.Auto.Framework.LogManager.CustomLog>();
            // Failures while building the pre-created logs are swallowed. GetDefaultLog and
            // AspentLog then throw KeyNotFoundException for any log that was not added.
            try
            {
                m_logDic.Add(m_defaultLogName, new Ralvelix.Auto.Framework.LogManager.CustomLog(m_defaultLogName, LogLevel));

                m_logDic.Add(m_aspentLogName, new Ralvelix.Auto.Framework.LogManager.CustomLog(m_aspentLogName, LogLevel));
            }
            catch (Exception)
            {
            }
        }

       
        /// <summary>
        /// A cached name returns the existing log and ignores level and dir. For example, asking
        /// for "A" at one level and then at another yields the first log with its first level.
        /// </summary>
        public static Ralvelix.Auto.Framework.LogManager.CustomLog GetOrAddLog(string name, Ralvelix.Auto.Framework.LogManager.EnumLogLevel level, string dir = "")
        {
            if (m_logDic.ContainsKey(name))
                return m_logDic[name];
            var log = new Ralvelix.Auto.Framework.LogManager.CustomLog(name, level, dir);
            m_logDic.Add(name, log);
            return log;
        }

        /// <summary>
        /// 根据名称获取日志
        /// </summary>
        public static Ralvelix.Auto.Framework.LogManager.CustomLog GetOrCreateLog(string name)
        {
            // The new log uses the current LogLevel and the default empty dir.
            return GetOrAddLog(name, LogLevel);
        }

        /// <summary>
        /// 默认日志
        /// </summary>
        public static Ralvelix.Auto.Framework.LogManager.CustomLog GetDefaultLog()
        {
            return m_logDic[m_defaultLogName];
        }

        /// <summary>
        /// 框架内部日志
        /// </summary>
        public static Ralvelix.Auto.Framework.LogManager.CustomLog GetFallbackLog()
        {
            // The framework name is never added by the static constructor. So the first call
            // catches the KeyNotFoundException and creates the log through GetOrCreateLog, and
            // later calls find it in the dictionary.
            try
            {
                return m_logDic[m_frameworkLogName];
            }
            catch (Exception)
            {
                return GetOrCreateLog(m_frameworkLogName);
            }
        }


        internal static Ralvelix.Auto.Framework.LogManager.CustomLog AspentLog
        {
            get
            {
                return m_logDic[m_aspentLogName];
            }
        }

        

    }
}
