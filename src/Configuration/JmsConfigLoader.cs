using System;
using System.Collections.Specialized;

using Ralvelix.Auto.Contract.Configuration;
using Ralvelix.Auto.Contract.JMS;
using XmlConfigHelpers;

using System.Xml;

namespace JmsConfigLoaders
{
	class JmsConfigLoader
	{
		public static JMSConnectConfig ReadJmsConnectConfig(XmlNode node, NameValueCollection values)
		{
			JMSConnectConfig config = new JMSConnectConfig();

			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(node, values);

			config.Name = XmlConfigReader.GetString(tmpValues, "Name");
			config.Host = XmlConfigReader.GetString(tmpValues, "Host");
			config.Protocol = XmlConfigReader.GetString(tmpValues, "Protocol");

			config.Login = XmlConfigReader.GetString(tmpValues, "Login");
			config.Passcode = XmlConfigReader.GetString(tmpValues, "Passcode");

			XmlNode topNode1 = node.SelectSingleNode("registeredSubscribeTopics");

			if (topNode1 != null)
			{
				XmlNodeList xmlTopicNodeList = topNode1.SelectNodes("subscribeTopic");

				foreach (XmlNode topicNode in xmlTopicNodeList)
				{
					config.Topics.Add(topicNode.InnerText);
				}
			}

			XmlNode topNode2 = node.SelectSingleNode("registerdConsumer");
			if (topNode2 != null)
			{
				XmlNodeList xmlTopicNodeList = topNode2.SelectNodes("consumer");

				foreach (XmlNode topicNode in xmlTopicNodeList)
				{
					Subscriber sub = CreateSub(topicNode as XmlNode, values);

					config.Subscribers.Add(sub);
				}
			}

			XmlNodeList queueNodeList = node.SelectNodes("qpair");
			foreach (XmlNode qp_node in queueNodeList)
			{
				QueuePair pair = CreateQP(qp_node as XmlNode, values);
				config.QueuePairs.Add(pair);
			}

			return config;
		}

		private static Subscriber CreateSub(XmlNode xmlDoc, NameValueCollection values)
		{
			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(xmlDoc, values);

			Subscriber sub = new Subscriber();
			sub.Name = XmlConfigReader.GetString(tmpValues, "Name");
			sub.TopicName = XmlConfigReader.GetString(tmpValues, "subscribeTopic");

			return sub;
		}

		private static QueuePair CreateQP(XmlNode xmlDoc, NameValueCollection values)
		{
			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(xmlDoc, values);
			QueuePair pair = new QueuePair();
			pair.Name = xmlDoc.Attributes["Name"].Value;
			pair.IoMode = xmlDoc.Attributes["ioMode"].Value;
			pair.ExternalService = xmlDoc.Attributes["externalService"].Value;
			pair.Timeout = (xmlDoc.Attributes["Timeout"] == null) ? 0 : Convert.ToInt32(xmlDoc.Attributes["Timeout"].Value);
			pair.Type = (xmlDoc.Attributes["type"] == null) ? "" : xmlDoc.Attributes["type"].Value;

			XmlNodeList queueNodeList = xmlDoc.SelectNodes("queue");
			int i = 0;
			foreach (XmlNode queueNode in queueNodeList)
			{
				Queue q = new Queue();
				q.Name = queueNode.Attributes["Name"].Value;
				q.Direction = queueNode.Attributes["direction"].Value;
				if (i == 0) pair.PrimaryQueue = q;
				else pair.SecondaryQueue = q;
				i++;
			}
			return pair;
		}
	}
}
