/*
 * Host-facing service interface for opening, adding and removing connections and resolving
 * components, with CommonContexts holding one shared instance in a static property. That property
 * defaults to null and has a public setter, so anything that reads it before assignment gets null.
 */
using System;
using System.Collections.Generic;

namespace Ralvelix.Auto.Contract
{
    /// <summary>
    /// 宿主通过它打开连接、解析组件
    /// </summary>
    public interface IApplicationContext
    {
        IConnectionContext OpenConnection(string name);

        List<IConnectionContext> OpenAllConnectionContext();

        IDbContext CreateDBContext();

        IConnectionContext GetContext(string connId);

        /// <summary>
        /// Both overloads constrain T to IMessageDispatcher, so only dispatcher types compile as
        /// type arguments.
        /// </summary>
        T ResolveMessageDispatcher<T>() where T : IMessageDispatcher;

        T ResolveMessageDispatcher<T>(string key) where T : IMessageDispatcher;

        T ResolveInstanceByKey<T>(string key);

        T ResolveInstance<T>();

        IList<T> ResolveInstanceList<T>();

        object ResoloveInstance(Type type);

        T GetWCFClientInstance<T>(string endpointName);

        T GetWCFCPublishInstance<T>();

        T SubscriberWCFService<T>(string endpointName, T instance);

        IConnectionContext AddConnection(String name, ConnectionConfig config);

        int RemoveConnection(string name);

        T ResolveInstanceByFuzzyKey<T>(string key);
    }

    /// <summary>
    /// 框架初始化后的全局上下文
    /// </summary>
    public static class CommonContexts
    {
        public static IApplicationContext ApplicationContext { get; set; }
    }
}
