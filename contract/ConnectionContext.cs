/*
 * Core connection contract. A config names a connection and its EnumConnectionType,
 * ConnectionConfigure pairs a config with a parameter dictionary, and a driver implements
 * IConnectionContext for Open and Close and IConnectionContextExtensions to receive that pair.
 */
using System.Collections.Generic;

namespace Ralvelix.Auto.Contract
{
    /// <summary>
    /// 连接类型
    /// </summary>
    public enum EnumConnectionType
    {
        /// <summary>
        /// Members take the default values 0 upward in order, with HSMS as 0, so inserting a member
        /// in the middle renumbers every later one.
        /// </summary>
        HSMS,
        SECS,
        PLC,
        CCLINKIE,
        EIP,
        DB,
        MQ,
        RV,
        WCF,
        JMS,
        PCIM
    }

    /// <summary>
    /// 连接配置的基类，每个配置类在构造函数中设定自己的连接类型
    /// </summary>
    public class ConnectionConfig
    {
        public string Name { get; set; }

        public EnumConnectionType ConnectionType { get; set; }
    }

    /// <summary>
    /// 交给驱动插件的连接配置：配置对象及其属性字典
    /// </summary>
    public class ConnectionConfigure
    {
        public ConnectionConfig ConnConfiguration { get; set; }

        public Dictionary<string, object> Parameters { get; set; }
    }

    /// <summary>
    /// 驱动插件实现的连接
    /// </summary>
    public interface IConnectionContext
    {
        string Name { get; }

        void Open();

        bool Close();
    }

    /// <summary>
    /// 框架创建连接后交给连接的配置
    /// </summary>
    public interface IConnectionContextExtensions
    {
        void SetConnectionConfigure(ConnectionConfigure configure);
    }
}
