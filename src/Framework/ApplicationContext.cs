/*
 * Sets up a runtime context that loads named connections and scans plugins, then serves connection
 * lookups and instance resolution. The static constructor checks the license and fetches the
 * shared default log. Each new instance then builds a ConnectionRegistry (loading its connections)
 * and a WcfPluginLoader (scanning its watch path). Connection calls and the WCF-style getters go
 * to the registry, and generic resolution goes to the plugin loader. ResolveMessageDispatcher is
 * the one method that tries the registry first and then falls back to the loader.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Text;
using LicenseKeys;
using LogHelpers;
using ConnectionRegistries;
using Plugins.Loaders.Wcf;
using Autofac;
using Autofac.Core;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Framework.LogManager;

namespace Ralvelix.Auto.Framework
{
    /// <summary>
    /// This attribute pairs with the LicenseManager.Validate call in the static constructor, which
    /// looks up the license through the named provider.
    /// </summary>
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class ApplicationContext : IApplicationContext
    {
        /// <summary>
        /// Holds the name-keyed connections. It is set once in Initialization, and every connection
        /// method reads it.
        /// </summary>
        private ConnectionRegistry m_connectionRegistry;
        /// <summary>
        /// After ScanWatchPath it serves all the ResolveInstance*, ResolveMessageDispatcher and
        /// ResoloveInstance calls.
        /// </summary>
        private WcfPluginLoader m_moduleLoader;
        /// <summary>
        /// A single log shared by every instance, assigned only in the static constructor.
        /// </summary>
        private static CustomLog m_log;

        /// <summary>
        /// Validate throws when no valid license is granted. Because this is a static constructor,
        /// the failure shows up as a TypeInitializationException, and the type is then unusable for
        /// the rest of the process. It runs before any instance constructor, so m_log is ready
        /// before Initialization logs.
        /// </summary>
        static ApplicationContext()
        {
            LicenseManager.Validate(typeof(ApplicationContext));
            m_log = LogRegistry.GetDefaultLog();
        }

        public ApplicationContext()
        {
            Initialization();
        }

        /// <summary>
        /// Nothing here is caught, so an exception from LoadConnections or ScanWatchPath escapes
        /// the constructor and no instance is created.
        /// </summary>
        private void Initialization()
        {
            m_log.Info(ResourceStrings.StringResources.GetString(0));
            m_connectionRegistry = new ConnectionRegistry();
            m_connectionRegistry.LoadConnections();

            m_log.Info(ResourceStrings.StringResources.GetString(54));
            m_moduleLoader = new WcfPluginLoader();
            m_moduleLoader.ScanWatchPath();

            m_log.Info(ResourceStrings.StringResources.GetString(120));
        }

        /// <summary>
        /// A known name is opened and its registry entry returned. An unknown name, or an exception
        /// thrown by Open, is logged as an error and gives null, so callers must check for null.
        /// </summary>
        public IConnectionContext OpenConnection(string name)
        {
            if (m_connectionRegistry.GetConnections().ContainsKey(name))
            {
                try
                {
                    IConnectionContext context = m_connectionRegistry.GetConnections()[name];
                    context.Open();
                    m_log.Info(string.Format(ResourceStrings.StringResources.GetString(186), name));
                    return context;
                }
                catch (Exception ex)
                {
                    m_log.Error(string.Format(ResourceStrings.StringResources.GetString(286), name), ex);
                    return null;
                }
            }

            m_log.Error(string.Format(ResourceStrings.StringResources.GetString(344), name));
            return null;
        }

        /// <summary>
        /// Opens each registered key through OpenConnection. Failed opens come back null and are
        /// skipped, so the list can be shorter than the registry. An empty registry gives an empty
        /// list.
        /// </summary>
        public List<IConnectionContext> OpenAllConnectionContext()
        {
            m_log.Info(ResourceStrings.StringResources.GetString(536));
            List<IConnectionContext> connectionList = new List<IConnectionContext>();
            foreach (string key in m_connectionRegistry.GetConnections().Keys)
            {
                IConnectionContext cnt = OpenConnection(key);
                m_log.Info(string.Format(ResourceStrings.StringResources.GetString(186), key));
                if (cnt != null)
                    connectionList.Add(cnt);
            }
            m_log.Info(ResourceStrings.StringResources.GetString(596));
            return connectionList;
        }

        public IDbContext CreateDBContext()
        {

            m_log.Info(ResourceStrings.StringResources.GetString(670));
            return m_connectionRegistry.GetDbContext();
        }

        /// <summary>
        /// Unlike OpenConnection, this does not call Open. It scans the entries comparing keys with
        /// ordinal string equality, and gives null when the registry is null, empty or has no
        /// match.
        /// </summary>
        public IConnectionContext GetContext(string connId)
        {
            if ((m_connectionRegistry != null) && m_connectionRegistry.GetConnections().Count > 0)
            {
                foreach (KeyValuePair<string, IConnectionContext> i in m_connectionRegistry.GetConnections())
                {
                    if (i.Key == connId)
                        return i.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// The registry gets the first try. Only when it returns null does the loader's first
        /// registration for T get used.
        /// </summary>
        public T ResolveMessageDispatcher<T>() where T : IMessageDispatcher
        {
            T dispatcher = m_connectionRegistry.Resolve<T>();
            if (dispatcher == null)
            {
                dispatcher = m_moduleLoader.ResolveFirst<T>(new Parameter[0]);
            }
            return dispatcher;
        }

        /// <summary>
        /// The keyed overload skips the registry and asks only the plugin loader.
        /// </summary>
        public T ResolveMessageDispatcher<T>(string key) where T : IMessageDispatcher
        {
            return m_moduleLoader.ResolveKey<T>(key, new Parameter[0]);
        }

        public T ResolveInstanceByKey<T>(string key)
        {
            return m_moduleLoader.ResolveByName<T>(key, new Parameter[0]);
        }


        public T ResolveInstance<T>()
        {
            return m_moduleLoader.ResolveFirst<T>(new Parameter[0]);
        }


        public IList<T> ResolveInstanceList<T>()
        {
            return m_moduleLoader.ResolveAll<T>(new Parameter[0]);
        }

        /// <summary>
        /// 根据类型解析实例
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public object ResoloveInstance(Type type)
        {
            return m_moduleLoader.ResolveType(type, new Parameter[0]);
        }

        /// <summary>
        /// 获取一个WCF客户端实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetWCFClientInstance<T>(string endpointName)
        {
            // These WCF getters resolve through the connection registry, not the plugin loader.
            return m_connectionRegistry.Resolve<T>();
        }

        /// <summary>
        /// 获取一个WCF发布服务
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetWCFCPublishInstance<T>()
        {
            return m_connectionRegistry.Resolve<T>();
        }

        /// <summary>
        /// 订阅WCF服务
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="endpointName"></param>
        /// <returns></returns>
        public T SubscriberWCFService<T>(string endpointName, T instance)
        {
            return m_connectionRegistry.Resolve<T>();
        }

        /// <summary>
        /// 动态获取连接信息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public IConnectionContext AddConnection(String name, ConnectionConfig config)
        {
            // Only a registry result of exactly 1 leads to a lookup of the new context by name.
            // Any other code returns null.
            int reValue = m_connectionRegistry.AddConnection(name, config);
            if (reValue == 1)
            {
                return GetContext(name);
            }
            else
                return null;
        }

        /// <summary>
        /// 移除一个指定Name对应的connection对象
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public int RemoveConnection(string name)
        {
            // The registry's result code is passed back unchanged.
            return m_connectionRegistry.CloseConnectInfo(name);
        }

        /// <summary>
        /// 根据模糊key值获取对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T ResolveInstanceByFuzzyKey<T>(string key)
        {
            // Resolution goes to the loader's prefix-based name lookup.
            return m_moduleLoader.ResolveByPrefixedName<T>(key, new Parameter[0]);
        }
    }
}
