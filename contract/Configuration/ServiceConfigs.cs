/*
 * Settings holders for service connections (database, message queue, RV and WCF), plus small
 * records for resource files and DB statements. Each connection class derives from
 * ConnectionConfig and sets its EnumConnectionType in the constructor. RVConfig nests RVSubject
 * objects, and each RVSubject holds Field entries. ResourceConfig and DBStatement are not
 * connection configs and carry no type.
 */
using System.Collections.Generic;

namespace Ralvelix.Auto.Contract.Configuration
{
    /// <summary>
    /// 数据库连接配置（dbconfig）
    /// </summary>
    public class DBConfig : ConnectionConfig
    {
        public DBConfig()
        {
            ConnectionType = EnumConnectionType.DB;
        }

        public string ConnectionString { get; set; }
        public string ProviderName { get; set; }
        public string SQLMapConfigPath { get; set; }
    }

    /// <summary>
    /// 消息队列连接配置（mqconfig）
    /// </summary>
    public class MQueueConfig : ConnectionConfig
    {
        public MQueueConfig()
        {
            ConnectionType = EnumConnectionType.MQ;
        }

        public string QueuesConfig { get; set; }
        /// <summary>
        /// QueuesConfig and ConnectionConfig are both plain strings; this property shares its name
        /// with the base class ConnectionConfig but is unrelated to it.
        /// </summary>
        public string ConnectionConfig { get; set; }
    }

    /// <summary>
    /// RV 连接配置（rvconfig）
    /// </summary>
    public class RVConfig : ConnectionConfig
    {
        public RVConfig()
        {
            ConnectionType = EnumConnectionType.RV;
        }

        public string LogLevel { get; set; }
        public string LogPath { get; set; }
        public string Service { get; set; }
        public string Network { get; set; }
        public string Daemon { get; set; }
        public string MessageFormat { get; set; }
        /// <summary>
        /// Target and listen subjects are kept in two separate lists. Each starts empty, so it can
        /// be enumerated without a null check unless it is replaced with null.
        /// </summary>
        public List<RVSubject> TargetSubjectList { get; set; } = new List<RVSubject>();
        public List<RVSubject> ListenSubjectList { get; set; } = new List<RVSubject>();
    }

    /// <summary>
    /// RV 主题及其字段
    /// </summary>
    public class RVSubject
    {
        public string Subject { get; set; }
        /// <summary>
        /// Timeout is held as a string, unlike the int timeouts elsewhere, so any numeric use must
        /// convert it where it is read.
        /// </summary>
        public string Timeout { get; set; }
        public List<Field> FieldNameList { get; set; } = new List<Field>();
    }

    /// <summary>
    /// RV 主题的字段名及格式
    /// </summary>
    public class Field
    {
        /// <summary>
        /// Field has only this two-argument constructor, so every instance is made with both a name
        /// and a format passed, though either may be null.
        /// </summary>
        public Field(string name, string format)
        {
            Name = name;
            Format = format;
        }

        public string Name { get; set; }
        public string Format { get; set; }
    }

    /// <summary>
    /// WCF 连接配置（wcfconfig）
    /// </summary>
    public class WcfConfig : ConnectionConfig
    {
        public WcfConfig()
        {
            ConnectionType = EnumConnectionType.WCF;
        }

        public string ConnectionMode { get; set; }
        public string HostName { get; set; }
        public int HostPort { get; set; }
        public string Binding { get; set; }
        public string Contract { get; set; }
        public string EndpointConfigurationName { get; set; }
        public string ExtensionServicePath { get; set; }
    }

    /// <summary>
    /// drivers.* 与 dbstatements 中的一条 config：资源文件及其名称
    /// </summary>
    public class ResourceConfig
    {
        public string Resource { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// DB 语句文件中的一条 dbstatement
    /// </summary>
    public class DBStatement
    {
        public string Name { get; set; }
        public string MessageName { get; set; }
        public string Operation { get; set; }
        public string Entity { get; set; }
    }
}
