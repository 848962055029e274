/*
 * Turns a named connection config from ConnectionConfigStore into a live IConnectionContext
 * resolved from the plugin loader. The public BuildConnection looks up the config. The private
 * overload then resolves an implementation keyed by connection type, injects the config name and
 * attaches a ConnectionConfigure. Failures are logged and returned as null rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autofac.Core;
using Ralvelix.Auto.Contract;
using Ralvelix.Auto.Framework;
using Ralvelix.Auto.Framework.ConnectionManager;
using ConnectionStore;
using LogHelpers;
using Plugins.Loaders.Context;

namespace ConnectionFactories
{
    /// <summary>
    /// A simple factory class for centralized connection creation.
    /// </summary>
    internal class ConnectionFactory : IConnectionFactory
    {
        private readonly ContextPluginLoader container;

        public ConnectionFactory(ContextPluginLoader loader)
        {
            container = loader;
        }

        /// <summary>
        /// Builds a connection.
        /// </summary>
        /// <param name="name">Connection config name</param>
        public IConnectionContext BuildConnection(String name)
        {
            // An unknown name gives null here, and the overload then throws NullReferenceException
            // when it reads config.ConnectionType.
            var config = ConnectionConfigStore.FindConfig(name) as ConnectionConfig;
            return BuildConnection(config);
        }

        private IConnectionContext BuildConnection(ConnectionConfig config)
        {
            // Fills any constructor parameter of type string with the config name, so the resolved
            // connection is built with that name.
            Parameter nameParameter = new ResolvedParameter((pi, ctx) => pi.ParameterType == typeof(string),
                                                  (pi, ctx) => config.Name);

            // The key is the enum member's name, e.g. a DB connection type resolves the component
            // registered as "DB". A null result is treated as no match.
            IConnectionContext conn = this.container.ResolveByName<IConnectionContext>(config.ConnectionType.ToString(), new Parameter[] { nameParameter });
            if (conn == null)
            {
                String ConnectionName = String.Format("ConnectionName:{0};connectionType:{1}", config.Name, config.ConnectionType);
                LogRegistry.GetDefaultLog().Error(String.Format("创建数据库连接时未创建库连接=[{0}]", ConnectionName));
                return null;
            }
            else
            {
                try
                {
                    var conf = new ConnectionConfigure();
                    conf.ConnConfiguration = config;
                    // JMS and DB configs get no Parameters. Other types get a map of their public
                    // instance members declared on the concrete config class; DeclaredOnly
                    // excludes inherited members.
                    if (!(config.ConnectionType == EnumConnectionType.JMS || config.ConnectionType == EnumConnectionType.DB))
                    {
                        Dictionary<string, object> parameters = new Dictionary<string, object>();
                        config.AsDictionary(ref parameters, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                        conf.Parameters = parameters;
                    }
                    (conn as IConnectionContextExtensions).SetConnectionConfigure(conf);
                    return conn;
                }
                catch (Exception e)
                {
                    LogRegistry.GetDefaultLog().Error(String.Format("创建数据库连接时连库失败=[{0}]", config.Name, config.ConnectionType), e);
                    return null;
                }

            }
        }
    }
}
