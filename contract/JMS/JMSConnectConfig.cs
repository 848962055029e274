/*
 * Settings holder for a JMS connection: host, protocol, login and passcode, plus lists of topics,
 * topic subscribers and queue pairs, each list starting empty. The constructor sets ConnectionType
 * to JMS.
 */
using System.Collections.Generic;

namespace Ralvelix.Auto.Contract.JMS
{
    /// <summary>
    /// JMS 连接配置（jmscontract）
    /// </summary>
    public class JMSConnectConfig : ConnectionConfig
    {
        public JMSConnectConfig()
        {
            ConnectionType = EnumConnectionType.JMS;
        }

        public string Host { get; set; }
        public string Protocol { get; set; }
        public string Login { get; set; }
        public string Passcode { get; set; }
        public List<string> Topics { get; set; } = new List<string>();
        public List<Subscriber> Subscribers { get; set; } = new List<Subscriber>();
        public List<QueuePair> QueuePairs { get; set; } = new List<QueuePair>();
    }

    /// <summary>
    /// 订阅某主题的消费者
    /// </summary>
    public class Subscriber
    {
        public string Name { get; set; }
        /// <summary>
        /// TopicName is a plain string; nothing here checks that it appears in the Topics list.
        /// </summary>
        public string TopicName { get; set; }
    }

    /// <summary>
    /// 一对队列（qpair）
    /// </summary>
    public class QueuePair
    {
        public string Name { get; set; }
        public string IoMode { get; set; }
        public string ExternalService { get; set; }
        public int Timeout { get; set; }
        public string Type { get; set; }
        /// <summary>
        /// A pair holds a primary and a secondary Queue, both null until assigned, and Direction on
        /// each is a free string.
        /// </summary>
        public Queue PrimaryQueue { get; set; }
        public Queue SecondaryQueue { get; set; }
    }

    /// <summary>
    /// 队列名及方向
    /// </summary>
    public class Queue
    {
        public string Name { get; set; }
        public string Direction { get; set; }
    }
}
