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
    [LicenseProvider(typeof(LicenseKeyProvider))]
    public class ApplicationContext : IApplicationContext
    {
        private ConnectionRegistry m_databaseObject;
        private WcfPluginLoader m_messageDispathcer;
        private static CustomLog ml;

        static ApplicationContext()
        {
            LicenseManager.Validate(typeof(ApplicationContext));
            ml = LogRegistry.GetDefaultLog();
        }

        public ApplicationContext()
        {
            Initialization();
        }

        private void Initialization()
        {
            ml.Info(ResourceStrings.StringResources.GetString(0));
            m_databaseObject = new ConnectionRegistry();
            m_databaseObject.LoadConnections();

            ml.Info(ResourceStrings.StringResources.GetString(54));
            m_messageDispathcer = new WcfPluginLoader();
            m_messageDispathcer.ScanWatchPath();

            ml.Info(ResourceStrings.StringResources.GetString(120));
        }

        public IConnectionContext OpenConnection(string name)
        {
            if (m_databaseObject.GetConnections().ContainsKey(name))
            {
                try
                {
                    IConnectionContext context = m_databaseObject.GetConnections()[name];
                    context.Open();
                    ml.Info(string.Format(ResourceStrings.StringResources.GetString(186), name));
                    return context;
                }
                catch (Exception ex)
                {
                    ml.Error(string.Format(ResourceStrings.StringResources.GetString(286), name), ex);
                    return null;
                }
            }

            ml.Error(string.Format(ResourceStrings.StringResources.GetString(344), name));
            return null;
        }

        public List<IConnectionContext> OpenAllConnectionContext()
        {
            ml.Info(ResourceStrings.StringResources.GetString(536));
            List<IConnectionContext> connectionList = new List<IConnectionContext>();
            foreach (string key in m_databaseObject.GetConnections().Keys)
            {
                IConnectionContext cnt = OpenConnection(key);
                ml.Info(string.Format(ResourceStrings.StringResources.GetString(186), key));
                if (cnt != null)
                    connectionList.Add(cnt);
            }
            ml.Info(ResourceStrings.StringResources.GetString(596));
            return connectionList;
        }

        public IDbContext CreateDBContext()
        {

            ml.Info(ResourceStrings.StringResources.GetString(670));
            return m_databaseObject.GetDbContext();
        }

        public IConnectionContext GetContext(string connId)
        {
            if ((m_databaseObject != null) && m_databaseObject.GetConnections().Count > 0)
            {
                foreach (KeyValuePair<string, IConnectionContext> i in m_databaseObject.GetConnections())
                {
                    if (i.Key == connId)
                        return i.Value;
                }
            }
            return null;
        }

        public T ResolveMessageDispatcher<T>() where T : IMessageDispatcher
        {
            T m_dispatcher = m_databaseObject.Resolve<T>();
            if (m_dispatcher == null)
            {
                m_dispatcher = m_messageDispathcer.ResolveFirst<T>(new Parameter[0]);
            }
            return m_dispatcher;
        }

        public T ResolveMessageDispatcher<T>(string key) where T : IMessageDispatcher
        {
            T m_dispatcher = m_messageDispathcer.ResolveKey<T>(key, new Parameter[0]);
            return m_dispatcher;
        }

        public T ResolveInstanceByKey<T>(string key)
        {
            return m_messageDispathcer.ResolveByName<T>(key, new Parameter[0]);
        }


        public T ResolveInstance<T>()
        {
            return m_messageDispathcer.ResolveFirst<T>(new Parameter[0]);
        }


        public IList<T> ResolveInstanceList<T>()
        {
            return m_messageDispathcer.ResolveAll<T>(new Parameter[0]);
        }

        /// <summary>
        /// 根据类型解析实例
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns></returns>
        public object ResoloveInstance(Type type)
        {
            return m_messageDispathcer.ResolveType(type, new Parameter[0]);
        }

        /// <summary>
        /// 获取一个WCF客户端实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetWCFClientInstance<T>(string endpointName)
        {
            T wcfObject = m_databaseObject.Resolve<T>();
            return wcfObject;
        }

        /// <summary>
        /// 获取一个WCF发布服务
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetWCFCPublishInstance<T>()
        {
            T wcfObject = m_databaseObject.Resolve<T>();
            return wcfObject;
        }

        /// <summary>
        /// 订阅WCF服务
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="endpointName"></param>
        /// <returns></returns>
        public T SubscriberWCFService<T>(string endpointName, T instance)
        {
            T wcfObject = m_databaseObject.Resolve<T>();

            return wcfObject;
        }

        /// <summary>
        /// 动态获取连接信息
        /// </summary>
        /// <param name="name"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        public IConnectionContext AddConnection(String name, ConnectionConfig config)
        {
            int reValue = m_databaseObject.AddConnection(name, config);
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
            return m_databaseObject.CloseConnectInfo(name);
        }

        /// <summary>
        /// 根据模糊key值获取对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public T ResolveInstanceByFuzzyKey<T>(string key)
        {
            return m_messageDispathcer.ResolveByPrefixedName<T>(key, new Parameter[0]);
        }
    }
}
