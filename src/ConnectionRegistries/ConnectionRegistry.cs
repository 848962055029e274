/*
 * Keeps the live connections by name and handles adding, loading and closing them. Adding and
 * loading build connections through ConnectionFactory from configs held in ConnectionConfigStore.
 * Closing removes the connection from both the live map and the store. Add and close report
 * outcomes as integer codes instead of throwing, and the same plugin loader also serves resolution
 * of other services.
 */
using Autofac.Core;
using System;
using System.Collections.Generic;
using Ralvelix.Auto.Contract;
using ConnectionFactories;
using ConnectionStore;
using Plugins.Loaders.Context;

namespace ConnectionRegistries
{
    /// <summary>
    /// Class ConnectionRegistry.
    /// </summary>
    internal class ConnectionRegistry
    {
        private ContextPluginLoader container;

        private IDictionary<string, IConnectionContext> connectionsDics;

        /// <summary>
        /// The loader's watch path is scanned once here, before any factory or Resolve call uses
        /// the loader.
        /// </summary>
        public ConnectionRegistry()
        {
            connectionsDics = new Dictionary<string, IConnectionContext>();
            container = new ContextPluginLoader();
            container.ScanWatchPath();
        }

        /// <summary>
        /// Close  the  specific name  connection.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>result（0:name not exist 1:closed 2:close failed 3:error）</returns>
        public int CloseConnectInfo(String name)
        {
            var connection = this.FindConnection(name);
            if (connection != null)
            {
                try
                {
                    if (connection.Close())
                    {
                        // Removing the config as well lets the same name be added again later. A
                        // Close that fails or throws leaves both the connection and its config in
                        // place.
                        this.connectionsDics.Remove(name);
                        ConnectionConfigStore.TryRemoveConfig(name);
                        return 1;
                    }
                    else
                    {
                        return 2;
                    }
                }
                catch
                {
                    return 3;
                }
            }
            return 0;
        }

        /// <returns>result（0:name exist 1:sucess 2:fail 3:error）</returns>
        public int AddConnection(String name, ConnectionConfig config)
        {
            var conn = this.FindConnection(name);
            if (conn != null)
            {
                return 0;
            }
            else
            {
                try
                {
                    var factory = new ConnectionFactory(container);
                    // The config must be stored before building because BuildConnection looks it
                    // up by name. If the store already holds this name, TryAddConfig keeps the old
                    // config and that one is built instead. A config added here stays in the store
                    // when the build returns null.
                    ConnectionConfigStore.TryAddConfig(name, config);
                    var nconn = factory.BuildConnection(name);
                    if (nconn != null)
                    {
                        // The map is keyed by the connection's own Name, while lookups use the
                        // caller's name, so the two must agree for FindConnection to find it. A
                        // Name already in the map makes Add throw, which returns 3.
                        this.connectionsDics.Add(nconn.Name, nconn);
                        return 1;
                    }
                    else
                    {
                        return 2;
                    }

                }
                catch
                {
                    return 3;
                }
            }
        }

        public void LoadConnections()
        {
            var factory = new ConnectionFactory(container);
            // Configs whose build returns null are skipped. A Name already in the map makes Add
            // throw ArgumentException, so calling this twice, or after AddConnection, stops the
            // loop.
            foreach (var item in ConnectionConfigStore.Connections)
            {
                var name = item.Value.Name;
                var conn = factory.BuildConnection(name);
                if (conn != null)
                {
                    this.connectionsDics.Add(conn.Name, conn);
                }
            }
        }

        public IDictionary<string, IConnectionContext> GetConnections()
        {
            // Returns the live dictionary itself, so any change a caller makes alters the
            // registry.
            return this.connectionsDics;
        }

        public bool ContainsConnection(String name)
        {
            if (this.GetConnections().ContainsKey(name))
                return true;
            return false;
        }

        public IConnectionContext FindConnection(String name)
        {
            if (this.ContainsConnection(name))
                return this.GetConnections()[name];
            return null;
        }

        public IDbContext GetDbContext()
        {
            if (null != this.container)
            {
                return this.container.ResolveFirst<IDbContext>(new Parameter[0]);
            }
            return null;
        }

        public T Resolve<T>()
        {
            if (null != container)
            {
                return container.ResolveFirst<T>(new Parameter[0]);
            }
            return default(T);
        }
    }
}
