/*
 * Builds a JMSConnectConfig from one XML node. Scalar settings come from the collection that
 * ReadChildElements builds, while topics, subscribers and queue pairs are read by walking child
 * elements directly. CreateSub and CreateQP each turn one child element into a Subscriber or a
 * QueuePair, and both receive the same values collection as the top-level call.
 */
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

			// The registeredSubscribeTopics wrapper is optional; when it is present, the inner
			// text of each subscribeTopic child is added to Topics.
			XmlNode topicsNode = node.SelectSingleNode("registeredSubscribeTopics");

			if (topicsNode != null)
			{
				XmlNodeList xmlTopicNodeList = topicsNode.SelectNodes("subscribeTopic");

				foreach (XmlNode topicNode in xmlTopicNodeList)
				{
					config.Topics.Add(topicNode.InnerText);
				}
			}

			// Consumers sit under an element spelled registerdConsumer; when that wrapper is
			// missing, Subscribers is left unchanged.
			XmlNode consumersNode = node.SelectSingleNode("registerdConsumer");
			if (consumersNode != null)
			{
				XmlNodeList xmlTopicNodeList = consumersNode.SelectNodes("consumer");

				foreach (XmlNode topicNode in xmlTopicNodeList)
				{
					Subscriber sub = CreateSub(topicNode, values);

					config.Subscribers.Add(sub);
				}
			}

			// qpair elements are read as direct children of the node, with no wrapper, so zero
			// matches adds no pairs.
			XmlNodeList queueNodeList = node.SelectNodes("qpair");
			foreach (XmlNode queuePairNode in queueNodeList)
			{
				QueuePair pair = CreateQP(queuePairNode, values);
				config.QueuePairs.Add(pair);
			}

			return config;
		}

		private static Subscriber CreateSub(XmlNode node, NameValueCollection values)
		{
			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(node, values);

			Subscriber sub = new Subscriber();
			sub.Name = XmlConfigReader.GetString(tmpValues, "Name");
			// The subscriber's topic comes from its own subscribeTopic value, not from the Topics
			// list.
			sub.TopicName = XmlConfigReader.GetString(tmpValues, "subscribeTopic");

			return sub;
		}

		private static QueuePair CreateQP(XmlNode node, NameValueCollection values)
		{
			NameValueCollection tmpValues = XmlConfigReader.ReadChildElements(node, values);
			QueuePair pair = new QueuePair();
			// The Name, ioMode and externalService attributes must be present; Timeout and type
			// are optional and become 0 and an empty string when absent.
			pair.Name = node.Attributes["Name"].Value;
			pair.IoMode = node.Attributes["ioMode"].Value;
			pair.ExternalService = node.Attributes["externalService"].Value;
			pair.Timeout = (node.Attributes["Timeout"] == null) ? 0 : Convert.ToInt32(node.Attributes["Timeout"].Value);
			pair.Type = (node.Attributes["type"] == null) ? "" : node.Attributes["type"].Value;

			XmlNodeList queueNodeList = node.SelectNodes("queue");
			int i = 0;
			foreach (XmlNode queueNode in queueNodeList)
			{
				Queue q = new Queue();
				q.Name = queueNode.Attributes["Name"].Value;
				q.Direction = queueNode.Attributes["direction"].Value;
				// The first queue becomes PrimaryQueue and each later one overwrites
				// SecondaryQueue, so with three queues the third ends up as secondary.
				if (i == 0) pair.PrimaryQueue = q;
				else pair.SecondaryQueue = q;
				i++;
			}
			return pair;
		}
	}
}
